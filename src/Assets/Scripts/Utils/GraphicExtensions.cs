using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Tweens for UI graphics, run on the graphic's own object so they can be cancelled there.
    /// </summary>
    public static class GraphicExtensions
    {
        /// <summary>
        /// Fades the alpha from one value to another, keeping the RGB; the graphic shows the
        /// start value at once. With ignoreTimeScale the fade also runs while the game is paused.
        /// </summary>
        public static LTDescr Alpha(this Graphic graphic, float duration, float from, float to,
            bool ignoreTimeScale = false)
        {
            SetAlpha(graphic, from);
            return LeanTween.value(graphic.gameObject, (float alpha) => SetAlpha(graphic, alpha), from, to, duration)
                .setIgnoreTimeScale(ignoreTimeScale);
        }

        private static void SetAlpha(Graphic graphic, float alpha)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
