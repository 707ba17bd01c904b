/*
 * Shows a level's name on pointer focus: Enable subscribes SetPanel to every button's focus event,
 * or removes that subscription.
 */
using LevelManagement;
using TMPro;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
	public class OnPointerEnterButtonController : BaseButtonController<OnReactPointerEnterLevelButton>
	{
		[Header("Panel")] [SerializeField] private LevelNamePanelReactive levelPanel;

		[Header("Text")] [SerializeField] private TextMeshProUGUI text;

		private void AddListeners(bool value)
		{
			foreach (var button in LevelButtons)
			{
				if (value)
				{
					button.OnButtonFocused += SetPanel;
				}
				else
				{
					button.OnButtonFocused -= SetPanel;
				}
			}
		}

		private void SetPanel(object sender, bool status)
		{
			// When focus is lost, the text is left as it is and the panel is only told the false
			// status.
			if (status)
			{
				// The sender is taken as the focused button so that its level can be read.
				var level = (sender as BaseLevelButton).Level;
				text.SetText(level.LevelName);
			}

			levelPanel.Execute(status);
		}

		public override void Enable(bool value) => AddListeners(value);
	}
}
