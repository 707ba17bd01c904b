/*
 * Highlights level buttons one after another in a coroutine, for touch input. After an initial
 * wait, each round picks the next button, in order or at random. It highlights that button and
 * shows its level name in the panel for highlightDuration, then waits that long plus
 * waitBetweenHighlights. Enable starts the loop only when it is not running and stops it only when
 * it is.
 */
using System.Collections;
using TMPro;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
	public class HighlightableButtonController : BaseButtonController<HighlightableLevelButton>

	{
		[Header("Initial wait time before animation")] [SerializeField] [Range(0, 10)]
		private float initialWaitTime = 3;

		[Header("Wait between highlights")] [SerializeField] [Range(0, 5)]
		private float waitBetweenHighlights;

		[Header("Highlight duration")] [SerializeField] [Range(0, 10)]
		private float highlightDuration = 5;

		[Header("Level Name Panel")] [SerializeField]
		private LevelNamePanelHightlight levelNamePanel;

		[Header("Level name text")] [SerializeField]
		private TextMeshProUGUI levelNameText;

		[Header("Randomize")] [SerializeField] private bool randomize;


		protected LevelNamePanelHightlight LevelNamePanel => levelNamePanel;

		protected TextMeshProUGUI LevelNameText => levelNameText;

		private Coroutine animationCoroutine;

		private bool IsAnimating => animationCoroutine != null;


		private IEnumerator HightlightCoroutine()
		{
			// The waits are built once, so later inspector changes apply only on the next start.
			var initialWaitTimeAsWaitForSeconds = new WaitForSeconds(initialWaitTime);
			var totalWaitTimeAsWaitForSeconds = new WaitForSeconds(highlightDuration + waitBetweenHighlights);

			yield return initialWaitTimeAsWaitForSeconds;

			var currentIndex = -1;

			while (true)
			{
				currentIndex = GetNextIndex(currentIndex);
				var button = LevelButtons[currentIndex];

				button.Highlight(highlightDuration);
				LevelNamePanel.Execute(highlightDuration);
				LevelNameText.SetText(button.Level.LevelName);

				yield return totalWaitTimeAsWaitForSeconds;
			}
		}

		private int GetNextIndex(int currentIndex)
		{
			var maxSize = LevelButtons.Length;
			if (!randomize)
			{
				// With 4 buttons the order is 0, 1, 2, 3, then back to 0; the starting value of -1
				// gives 0.
				var newIndex = currentIndex + 1;

				if (newIndex < maxSize)
				{
					return newIndex;
				}

				return 0;
			}
			else
			{
				// A single button must return early: once 0 is current, Random.Range(0, 1) keeps
				// returning 0 and the loop below would never end.
				if (maxSize == 1)
				{
					return 0;
				}

				int newIndex;
				do
				{
					// Drawing again while equal keeps the same button from being highlighted twice
					// in a row.
					newIndex = Random.Range(0, maxSize);
				} while (newIndex == currentIndex);

				return newIndex;
			}
		}

		public override void Enable(bool value)
		{
			if (value && !IsAnimating)
			{
				animationCoroutine = StartCoroutine(HightlightCoroutine());
			}
			else if (!value && IsAnimating)
			{
				StopCoroutine(animationCoroutine);
				// Clearing the handle lets a later Enable(true) start fresh, including the initial
				// wait.
				animationCoroutine = null;
			}
		}
	}
}
