/*
 * Level-name text that follows a boolean signal. Start hides the label by setting its alpha to
 * zero. Execute passes the value to the base handler, then fades the text to fully opaque for true
 * or fully transparent for false, over 0.25 seconds.
 */
using Abstraction.ChainOfResponsability;
using TMPro;
using UnityEngine;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    public class LevelNameTextReactive : MonoBaseHandlerBool
    {
        [SerializeField] private TextMeshProUGUI levelText;

        protected override void Start()
        {
            base.Start();

            Color color = levelText.color;
            color.a = 0;
            levelText.color = color;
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

            finalColor = levelText.color;
            // The text goes to alpha 1, while LevelNameBackgroundReactive stops its background at
            // 0.5.
            finalColor.a = 1f;

            LeanTween.value(gameObject, (Color c) =>
            {
                levelText.color = c;
            }, levelText.color, finalColor, 0.25f);
        }

        private void LoseFocus()
        {
            Color finalColor;

            finalColor = levelText.color;
            finalColor.a = 0f;

            // Fading out keeps the text's RGB and changes only its alpha.
            LeanTween.value(gameObject, (Color c) =>
            {
                levelText.color = c;
            }, levelText.color, finalColor, 0.25f);
        }
    }
}
