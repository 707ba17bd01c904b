/*
 * Level button that writes the level's LevelName into a TextMeshPro label when Start passes the
 * level to SetButton.
 */
using TMPro;
using UnityEngine;

namespace UIElements.Menu_Scene.Buttons
{
    public class SimpleLevelButtonWithText : BaseLevelButton
    {
        [SerializeField] private TextMeshProUGUI levelText;

        protected TextMeshProUGUI LevelText => levelText;

        protected override void SetButton(LevelManagement.Level level)
        {
            base.SetButton(level);
            levelText.text = level.LevelName;
        }
    }
}
