/*
 * Shows one level at a time from a level database and lets the user step through the levels and
 * start the chosen one. Setting SelectedLevelIndex looks up the level at that index, and setting
 * SelectedLevel fills the texts and images and fades them in. Each setter returns early on an
 * unchanged value, so the display refreshes only on a real change. Next and Prev wrap around the
 * ends of the list. GoToLevel switches to the Discovery mode before asking the level manager to
 * load the selection.
 */
using Assets.Scripts.Utils;
using LevelManagement;
using LevelManagement.LevelStory;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.LevelPicker

{
	public class LevelPanel : MonoBehaviour
	{
		private int SelectedLevelIndex
		{
			get => selectedLevelIndex;
			set
			{
				if (selectedLevelIndex == value)
				{
					return;
				}

				selectedLevelIndex = value;
				// Callers must keep value inside Levels: Next and Prev wrap it, and Start sets it
				// to 0.
				SelectedLevel = levelData.Levels[value];
			}
		}

		private Level SelectedLevel
		{
			get => selectedLevel;
			set
			{
				if (selectedLevel == value)
				{
					return;
				}

				selectedLevel = value;
				SetLevelInfo(value);
			}
		}

		[SerializeField]
		[Header("Level Info Database")]
		private LevelStoryDataDB levelData;

		[SerializeField] [Header("Selected Level Index")]
		private int selectedLevelIndex;


		[SerializeField]
		[Header("Selected Level")]
		private Level selectedLevel;

		[SerializeField]
		[Header("Level category text")]
		private TextMeshProUGUI categoryText;

		[SerializeField]
		[Header("Level Name Text")]
		private TextMeshProUGUI levelName;

		[Header("Level Location Text")] [SerializeField]
		private TextMeshProUGUI locationText;

		[SerializeField]
		[Header("Level Description Text")]
		private TextMeshProUGUI levelDescription;

		[SerializeField]
		[Header("Extra Icon")]
		private Image extraIcon;

		[SerializeField]
		[Header("Background Texture")]
		private RawImage textureBackground;

		public void Start()
		{
			// Reset to -1 and null first, because a serialized 0 or first level would equal the
			// ones assigned next and skip the first display.
			selectedLevel = null;
			selectedLevelIndex = -1; // Esto es para que cuando se seleccione el primero , si en editor esta el valor de la clase en 0 motrara el indice 0 la descripcion
			SelectedLevelIndex = 0;
		}

		public void Next()
		{
			var levels = levelData.Levels;
			var newIndex = SelectedLevelIndex + 1;
			// With 3 levels, index 2 becomes 3, which is past the last index 2, so it wraps to 0.
			if (newIndex > levels.Count - 1)
			{
				newIndex = 0;
			}

			// Running tweens are cancelled before SetLevelInfo starts the new level's fades.
			LeanTween.cancelAll(gameObject);
			SelectedLevelIndex = newIndex;
		}

		public void Prev()
		{
			var levels = levelData.Levels;
			var newIndex = SelectedLevelIndex - 1;
			if (newIndex < 0)
			{
				// From index 0, the value -1 wraps to the last level, which is index 2 of 3.
				newIndex = levels.Count - 1;
			}

			LeanTween.cancelAll(gameObject);
			SelectedLevelIndex = newIndex;
		}

		public void SetLevelInfo(Level level)
		{
			LevelDescriptionInfo levelInfo = levelData.GetLevelInfo(level);

			categoryText.SetText(levelInfo.category);
			levelName.SetText(levelInfo.levelName);
			locationText.SetText(levelInfo.location);
			levelDescription.SetText(levelInfo.description);

			var levelImage = levelInfo.levelImage;
			// Without an image, the previous background texture stays visible.
			if (levelImage != null)
			{
				textureBackground.texture = levelImage;
			}

			var levelExtraIcon = levelInfo.extraIcon;
			if (levelExtraIcon != null)
			{
				extraIcon.enabled = true;
				extraIcon.sprite = levelExtraIcon;
			}
			else
			{
				extraIcon.enabled = false;
				extraIcon.sprite = null;
			}

			categoryText.Alpha(1, 0, 1);
			levelName.Alpha(1, 0, 1);
			locationText.Alpha(1, 0, 1);
			levelDescription.Alpha(1, 0, 1);

			textureBackground.Alpha(1, 0, 1);

			// Only a shown icon fades in, since a missing one was disabled above.
			if (extraIcon.sprite != null)
			{
				extraIcon.Alpha(1, 0, 1);
			}
		}

		public void GoToLevel()
		{
			// Both managers are checked before anything changes, so a missing one leaves the game
			// mode untouched.
			if (LevelManager.Instance == null)
			{
				Debug.LogError($"{name} - No instance of LevelManager found");
				return;
			}

			if (GameModeManager.Instance == null)
			{
				Debug.LogError($"{name} - No instance of GameModeManager found");
				return;
			}

			GameModeManager.Instance.SetGameMode(GameMode.Discovery);
			LevelManager.Instance.GoToLevel(SelectedLevel);
		}

		public void ExitPanel()
		{
			gameObject.SetActive(false);
		}
	}
}
