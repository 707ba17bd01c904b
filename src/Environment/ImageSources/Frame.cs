using UnityEngine;

namespace Environment.ImageSources
{
    /// <summary>
    /// One picture of the filmed track.
    /// </summary>
    public class Frame
    {
        public Frame(Texture2D background)
        {
            Background = background;
        }

        public Texture2D Background { get; }
    }
}
