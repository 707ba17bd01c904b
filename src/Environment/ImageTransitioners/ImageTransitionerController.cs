/*
 * Start runs as one coroutine for the whole run. For each current level it waits for the frame
 * source to load, then shows each frame on the RawImage and raises OnFrameUpdated. After the last
 * frame it asks a forward picker, looping or not, for the next level and sets that level on the
 * LevelManager. A null next level raises OnRunOver and ends the coroutine; a null current level
 * ends it without the event.
 */
using System;
using System.Collections;
using Environment.ImageSources;
using LevelManagement;
using LevelManagement.LevelPicker;
using UnityEngine;
using UnityEngine.UI;

namespace Environment.ImageTransitioners
{
    /// <summary>
    /// Plays the current level's frames at a fixed rate; after a level's last frame the picker
    /// chooses the next level, and with none left the run is over.
    /// </summary>
    public class ImageTransitionerController : MonoBehaviour
    {
        [Header("Frames per second")]
        [SerializeField] [Range(1, 60)] private float frameRate = 24f;

        [Header("Image")]
        [SerializeField] private RawImage image;

        [Header("Level picker")]
        [Tooltip("Wraps to the first level after the last instead of ending the run")]
        [SerializeField] private bool loopLevels;

        public event EventHandler<Frame> OnFrameUpdated;
        public event EventHandler OnRunOver;

        private IEnumerator Start()
        {
            var levelManager = LevelManager.Instance;
            while (levelManager.CurrentLevel != null)
            {
                var frames = levelManager.CurrentLevel.FrameAssets;
                yield return frames.Load();
                // Each frame lasts 1/frameRate seconds: at 24 it is about 0.042 s, so 240 frames
                // take 10 s.
                for (int i = 0; i < frames.GetNumberOFItems(); i++)
                {
                    Frame frame = frames.GetItem(i);
                    image.texture = frame.Background;
                    OnFrameUpdated?.Invoke(this, frame);
                    // Scaled time, so a pause holds the frame.
                    yield return new WaitForSeconds(1f / frameRate);
                }

                // A new picker is built each time from the level list and the level just played.
                ILevelPicker picker = loopLevels
                    ? new ForwardLoopLevelPicker(levelManager.Levels, levelManager.CurrentLevel)
                    : new ForwardLevelPicker(levelManager.Levels, levelManager.CurrentLevel);
                Level next = picker.GetNextLevel();
                if (next == null)
                {
                    OnRunOver?.Invoke(this, EventArgs.Empty);
                    yield break;
                }

                levelManager.SetNextLevel(next);
            }
        }
    }
}
