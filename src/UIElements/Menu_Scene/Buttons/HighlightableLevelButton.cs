/*
 * Adds a one-shot flash to a level button: Highlight tweens the highlight image's alpha from 0 up
 * to 1 and back down, spending half of duration on each leg.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    public class HighlightableLevelButton : BaseLevelButton
    {
        [Header("Image")]
        [SerializeField] private Image highlightImage;

        public Image HighlightImage => highlightImage;

        public virtual void Highlight(float duration)
        {
            Color initialColor;
            Color finalColor;

            // Set initial color
            initialColor = highlightImage.color;
            initialColor.a = 1;
            // Set final color
            finalColor = highlightImage.color;
            finalColor.a = 0;

            // With duration 2, alpha rises from 0 to 1 in 1 second, and the single ping-pong loop
            // plays it back to 0 in another second.
            LeanTween.value(gameObject, (Color color) =>
            {
                highlightImage.color = color;
            }, finalColor, initialColor, duration / 2)
            .setLoopPingPong(1);
        }
    }
}
