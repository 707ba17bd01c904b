/*
 * Background of a level-name panel that follows a boolean signal. Start makes the image fully
 * transparent. Execute first hands the value to the base handler, then fades the background to
 * half alpha for true or to zero for false, over 0.25 seconds each time.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    public class LevelNameBackgroundReactive : MonoBaseHandlerBool
    {
        [SerializeField] private Image background;

        protected override void Start()
        {
            base.Start();

            Color color = background.color;
            color.a = 0;
            background.color = color;
        }

        public override void Execute(bool value)
        {
            base.Execute(value);

            if (value)
            {
                SetFocus();
            }
            else
            {
                LoseFocus();
            }
        }

        private void SetFocus()
        {
            Color finalColor;

            finalColor = background.color;
            finalColor.a = 0.5f;

            // Starting from the current color, not from a fixed alpha, lets a fade begin wherever
            // an earlier fade left the image.
            LeanTween.value(gameObject, (Color c) =>
            {
                background.color = c;
            }, background.color, finalColor, 0.25f);
        }

        private void LoseFocus()
        {
            Color finalColor;

            finalColor = background.color;
            finalColor.a = 0f;

            LeanTween.value(gameObject, (Color c) =>
            {
                background.color = c;
            }, background.color, finalColor, 0.25f);
        }
    }
}
