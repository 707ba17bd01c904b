/*
 * Covers small UI and utility components one at a time on a freshly reset engine host: the intro
 * panel, fade animation, close button, debug elements, frame debug text, audio managers, the
 * Task-to-coroutine helper and the update checkers. Each test builds components with the Ui
 * helpers, so serialized fields are set before Awake. It then advances frames with Step or
 * RunUntil and checks colours, active flags, logs, played clips and callback results. FoundChecker
 * is a local checker that reports an update after one span, which shows which platform's checker
 * the updates manager picked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using Assets.Scripts.Audio;
using Assets.Scripts.Audio.Effects;
using Assets.Scripts.Updaters;
using Assets.Scripts.Utils;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using ProjectDebug;
using TMPro;
using UIElements.General.Animation;
using UIElements.General.Common;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.IntroPanel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Updaters;
using Xunit;
using static Tests.Menus.Ui;
using static UnityEngine.EngineHost;

namespace Tests.Menus
{
    public class SmallUiTests
    {
        public SmallUiTests() => EngineHost.Reset();

        [Fact]
        public void IntroShowsItsCanvasThenFadesAndHidesIt()
        {
            // The canvas starts inactive; the intro panel activates it itself.
            var canvas = new GameObject();
            canvas.SetActive(false);
            var (background, logo, title) = (New<Image>(), New<Image>(), New<TextMeshProUGUI>());
            New<BaseIntroPanel>(("canvas", canvas), ("background", background), ("logo", logo), ("titleText", title));
            var graphics = new Graphic[] { background, logo, title };
            // By step 255 the canvas is shown and all three graphics are partway through their
            // fade, with alpha between 0.4 and 0.6.
            Step(255);
            Assert.True(canvas.activeSelf);
            Assert.All(graphics, g => Assert.InRange(g.color.a, 0.4f, 0.6f));
            // Fifty more steps finish the fade: every alpha reaches zero and the canvas is hidden
            // again.
            Step(50);
            Assert.False(canvas.activeSelf);
            Assert.All(graphics, g => Assert.Equal(0f, g.color.a));
        }

        [Fact]
        public void FadeInOnEnableAndOutOnRequest()
        {
            var (image, text) = (New<Image>(), New<TextMeshProUGUI>());
            // A non-default alpha shows that the fade keeps each graphic's own target alpha and
            // restores its colour after fading out.
            image.color = new Color(1, 0, 0, 0.8f);
            var (faded, fadedOut, ins, outs) = (new UnityEvent(), new UnityEvent(), 0, 0);
            faded.AddListener(() => ins++);
            fadedOut.AddListener(() => outs++);
            var fade = New<FadeAnimation>(("graphs", new List<Graphic> { image, text }), ("onFadeInEvent", faded), ("onFadeOutEvent", fadedOut));
            // Creating the enabled component sets the alpha to zero at once.
            Assert.Equal(0f, image.color.a);
            Step(62);
            // After 62 steps the image is back at its 0.8, the text is at 1, and the fade-in event
            // has fired twice with two graphics listed.
            Assert.Equal((0.8f, 1f, 2), (image.color.a, text.color.a, ins));

            fade.PlayFadeOut();
            Step(40);
            // Midway through the fade-out, both graphics are below half alpha and the object is
            // still active.
            Assert.True(image.color.a < 0.5f && text.color.a < 0.5f && fade.gameObject.activeSelf);
            Step(25);
            // When the fade-out ends, the object is deactivated and the image's colour is back to
            // red at 0.8.
            Assert.Equal((false, new Color(1, 0, 0, 0.8f), 2), (fade.gameObject.activeSelf, image.color, outs));
        }

        [Fact]
        public void CloseButtonQuitsAndDebugElementsStayOnlyInDebug()
        {
            // CloseGame asks the host to quit, which shows up in QuitRequested.
            New<CloseButton>().CloseGame();
            Assert.True(QuitRequested);

            // In a non-debug build, a default DebugElement destroys itself, while one with
            // destroyIfNotDebugging turned off is only deactivated.
            var elements = new[] { New<DebugElement>(), New<DebugElement>(("destroyIfNotDebugging", false)) };
            Step();
            // Comparing with null uses Unity's overloaded equality, which is true for a destroyed
            // object.
            Assert.True(elements[0] == null && elements[1] != null && !elements[1].gameObject.activeSelf);
            // In a debug build, a new element survives and stays enabled.
            IsDebugBuild = true;
            var element = New<DebugElement>();
            Step();
            Assert.True(element != null && element.enabled);
        }

        [Fact]
        public void FrameDebugTextShowsTheFrameName()
        {
            new GameServer.Server(StreamingAssetsPath).Dispose(); // writes the placeholder bundles
            New<AuxAssetLoader>();
            New<AssetBundleLoaderFactory>();
            var level = Levels("A")[0];
            // The level's frames come from an asset bundle source that points at the level1 bundle
            // in streaming assets.
            SetField(level, "frameAssets", ScriptableObject.CreateInstance<AssetBundleFrameSource>());
            SetField(level.FrameAssets, "assetBundleSubpath", "level1");
            SetField(level.FrameAssets, "assetLoadType", AssetLoadType.StreamingAssets);
            Managers(level).SetNextLevel(level);
            var transitioner = New<ImageTransitionerController>(("image", New<RawImage>()));
            var text = New<TextMeshProUGUI>();
            New<CurrentFrameDebugText>(("text", text), ("imageTransitioner", transitioner));
            // RunUntil steps the host until the text names frame level1_002; the assertion fails
            // if that never happens.
            Assert.True(RunUntil(() => text.text == "Frame: level1_002"));
        }

        [Fact]
        public void MusicPlaysWhileEnabledAndEffectsAtTheirVolume()
        {
            var music = New<AudioSource>();
            music.clip = new AudioClip("theme");
            // The first AudioManager starts the music as soon as it is created.
            var manager = New<AudioManager>(("audioSource", music));
            Assert.True(music.isPlaying);
            // A second manager with the same source logs the duplicate-instance message and
            // disables itself, and the music keeps playing.
            Assert.False(New<AudioManager>(("audioSource", music)).enabled);
            Assert.True(Logged("More than one instance") && music.isPlaying);
            // Disabling the first manager stops the music.
            manager.enabled = false;
            Assert.False(music.isPlaying);

            var effects = New<AudioEffectsManager>(("globalEffectsVolume", 0.5f));
            // The effects manager plays through an AudioSource on a child, found with
            // GetComponentInChildren.
            var source = effects.GetComponentInChildren<AudioSource>();
            var clip = new AudioClip("jump");
            // The call with volume 2 is recorded at 0.5, the null clip only logs, and the call
            // after the global volume is set to zero records nothing, so Played holds exactly one
            // entry.
            effects.PlaySoundEffect(clip, 2f);
            effects.PlaySoundEffect(null);
            Assert.True(Logged("clip nulo"));
            effects.SetGlobalEffectsVolume(0);
            effects.PlaySoundEffect(clip);
            Assert.Equal(new[] { (clip, 0.5f) }, source.Played);
        }

        [Fact]
        public void CoroutinesWaitOnTasksAndGetTheirResult()
        {
            // A CloseButton serves only as a MonoBehaviour to run the coroutines.
            var runner = New<CloseButton>();
            var gate = new ManualResetEventSlim();
            // The gated task is made to be running before any coroutine starts, so its 7 can
            // arrive only after gate.Set.
            var running = Task.Factory.StartNew(() => { gate.Wait(); return 7; }, TaskCreationOptions.LongRunning);
            SpinWait.SpinUntil(() => running.Status == TaskStatus.Running);
            var results = new List<int>();
            // This task is created without being started, so RunTask has to start it; its 42 is
            // the first result.
            runner.StartCoroutine(new Task<int>(() => 42, TaskCreationOptions.LongRunning).RunTask(results.Add));
            runner.StartCoroutine(running.RunTask(results.Add));
            Assert.True(RunUntil(() => results.Count == 1));
            gate.Set();
            Assert.True(RunUntil(() => results.Count == 2));
            runner.StartCoroutine(Task.FromResult(3).RunTask(results.Add)); // already done: only awaited
            Assert.True(RunUntil(() => results.Count == 3));
            // Results arrive in completion order: the ungated task, then the gated one, then the
            // finished one.
            Assert.Equal(new[] { 42, 7, 3 }, results);
        }

        // Finds an update after its first span.
        private class FoundChecker : BaseMonoUpdateChecker
        {
            /// <summary>
            /// Counts UpdateGame calls, so the test can tell whether the update button reached this
            /// checker.
            /// </summary>
            public int Launched;

            public override IEnumerator UpdateGame()
            {
                Launched++;
                yield break;
            }

            protected override IEnumerator CheckForUpdatesCoroutine()
            {
                // Waits one span, then reports an update.
                yield return new WaitForSeconds(CheckForUpdatesSpan);
                HasUpdates = true;
            }
        }

        [Fact]
        public void UpdateButtonFollowsTheCheckerOfThisPlatform()
        {
            // Each platform gets a fresh world; checkers are registered for Windows and iPhone
            // only, and none for Android.
            foreach (var platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.IPhonePlayer, RuntimePlatform.Android })
            {
                EngineHost.Reset();
                Platform = platform;
                var found = New<FoundChecker>(("checkForUpdatesSpan", 1f));
                var ios = New<IOSUpdateChecker>(("checkForUpdatesSpan", 1f));
                New<UpdatesManager>(("checkers", new List<UpdatesManager.PlatformChecker> {
                    new() { platform = RuntimePlatform.WindowsPlayer, checker = found }, new() { platform = RuntimePlatform.IPhonePlayer, checker = ios } }));
                var shown = new GameObject();
                var button = New<UpdateButton>(("button", shown));
                // The button's object stays hidden until an update is found.
                Assert.False(shown.activeSelf);
                // After 200 steps only the Windows case, served by FoundChecker, shows the button
                // and reports updates; the iOS checker reports none here.
                Step(200);
                var windows = platform == RuntimePlatform.WindowsPlayer;
                Assert.Equal(windows, shown.activeSelf);
                Assert.Equal(windows, UpdatesManager.Instance.HasUpdates);
                // LaunchUpdate is not called on Android, which has no checker; on iPhone the call
                // leaves Launched at zero.
                if (platform != RuntimePlatform.Android) button.LaunchUpdate();
                Assert.Equal(windows ? 1 : 0, found.Launched);
            }
        }
    }
}
