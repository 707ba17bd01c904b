/*
 * Level-name text that flashes on request. Start hides it by setting its alpha to zero, SetText
 * replaces the string, and Execute fades the text from transparent to opaque and back within the
 * given duration. SetText does not touch the color, so new text stays invisible until Execute
 * fades it in.
 */
using Abstraction.ChainOfResponsability;
using TMPro;
using UnityEngine;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    public class LevelNameTextHighlight : MonoBaseHandlerFloat
    {
        [Header("Level name text")]
        [SerializeField] private TextMeshProUGUI levelNameText;

        protected override void Start()
        {
            base.Start();
            SetInitialTextColor();
        }

        private void SetInitialTextColor()
        {
            Color color = levelNameText.color;
            color.a = 0;
            levelNameText.color = color;
        }

        public void SetText(string text) 
        {
            levelNameText.text = text;
        }

        public override void Execute(float duration)
        {
            base.Execute(duration);

            Color initialColor;
            Color finalColor;

            // Set initial color
            initialColor = levelNameText.color;
            initialColor.a = 0;
            // Set final color
            finalColor = levelNameText.color;
            finalColor.a = 1;

            // For duration 3, alpha rises from 0 to 1 over 1.5 seconds and falls back to 0 over
            // the next 1.5 seconds.
            LeanTween.value(gameObject, (Color c) =>
            {
                levelNameText.color = c;
            }, initialColor, finalColor, duration / 2)
            .setLoopPingPong(1);
        }
    }
}
