/*
 * Background of a highlighted level-name panel. Start makes the image transparent, and Execute,
 * given a duration, flashes it from alpha 0 up to 0.5 and back to 0 within that duration.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    public class LevelNameBackgroundHighlight : MonoBaseHandlerFloat
    {
        [Header("Background image")]
        [SerializeField] private Image backgroundImage;

        protected override void Start()
        {
            base.Start();
            SetInitialBackgroundColor();
        }

        private void SetInitialBackgroundColor()
        {
            Color color = backgroundImage.color;
            color.a = 0;
            backgroundImage.color = color;
        }

        public override void Execute(float duration)
        {
            base.Execute(duration);

            Color initialColor;
            Color finalColor;

            // Set initial color
            initialColor = backgroundImage.color;
            initialColor.a = 0;
            // Set final color
            finalColor = backgroundImage.color;
            finalColor.a = 0.5f;

            // Each leg takes duration / 2: for duration 1, the image reaches alpha 0.5 after 0.5
            // seconds and is back at 0 after 1 second.
            LeanTween.value(gameObject, (Color c) =>
            {
                backgroundImage.color = c;
            }, initialColor, finalColor, duration / 2)
            .setLoopPingPong(1);
        }
    }
}
