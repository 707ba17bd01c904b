/*
 * Shows the update button whenever the updates manager reports updates. It reads the current state
 * on enable and follows later reports only while enabled. LaunchUpdate passes the request on to
 * the manager.
 */
using TMPro;
using Updaters;
using UnityEngine;

namespace UIElements.Menu_Scene.Buttons
{
	public class UpdateButton : MonoBehaviour
	{
		[SerializeField][Header("UpdateButton")] private GameObject button;

		[SerializeField][Header("Text")] private TextMeshProUGUI text;

		private void OnEnable()
		{
			ShowButton(UpdatesManager.Instance.HasUpdates);

			UpdatesManager.Instance.UpdatesFound += OnUpdatesFound;
		}

		private void OnDisable()
		{
			UpdatesManager.Instance.UpdatesFound -= OnUpdatesFound;
		}

		private void OnUpdatesFound(object _, bool val)
		{
			ShowButton(val);
		}

		private void ShowButton(bool val)
		{
			button.SetActive(val);
		}

		public void LaunchUpdate()
		{
			UpdatesManager.Instance.LaunchUpdate();
		}
	}
}
