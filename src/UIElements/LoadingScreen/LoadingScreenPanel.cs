/*
 * Drives the loading screen while level assets are downloaded, then opens the map scene. Start
 * waits for the downloader's check for differences. If there are none, the download runs straight
 * away. If there are, Android or iOS devices outside a local network first see a warning panel
 * instead of the progress panel. During the download a slider eases toward the reported progress,
 * the status text follows it, and background textures cycle with fades.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Utils;
using AssetBundleControl.LocalDownloads;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UIElements.LoadingScreen
{
	public class LoadingScreenPanel : MonoBehaviour
	{
		[SerializeField] private string mapSceneName;

		[SerializeField] private GameObject progressPanel;
		[SerializeField] private GameObject warnPanel;

		[SerializeField] private TextMeshProUGUI workingText;

		[SerializeField] private Slider slider;

		[SerializeField] private RawImage loadingScreen;

		[SerializeField] private List<Texture2D> loadingTextures;

		private float sliderTargetValue;

		private void Update()
		{
			// Each frame closes 4 × deltaTime of the remaining gap, which is about 7% at 60 frames
			// per second.
			slider.value = Mathf.Lerp(slider.value, sliderTargetValue, 4 * Time.deltaTime);
		}

		private void Start()
		{
			const string notFoundInstanceString = "Not found an instance of AssetDownloadManager";

			var downloader = AssetDownloadManager.Instance;
			if (downloader == null)
			{
				Debug.LogError(notFoundInstanceString);
				return;
			}

			// A null DifferencesExist means the check has not finished yet, so the same choice is
			// made later from the event.
			if (downloader.DifferencesExist.HasValue)
			{
				if (!downloader.DifferencesExist.Value)
				{
					DisableWarnAndDownload();
				}
				else
				{
					CheckConnectivityAndStartDownload();
				}
			}
			else
			{
				downloader.OnDifferencesExist += (_, result) =>
				{
					if (!result)
					{
						DisableWarnAndDownload();
					}
					else
					{
						CheckConnectivityAndStartDownload();
					}
				};
			}
		}

		private void CheckConnectivityAndStartDownload()
		{
			if (Application.platform is RuntimePlatform.Android or RuntimePlatform.IPhonePlayer)
			{
				// Any reachability other than local network, such as carrier data or none at all,
				// gets the warning.
				if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
				{
					warnPanel.SetActive(true);
					progressPanel.SetActive(false);
					return;
				}
			}

			DisableWarnAndDownload();
		}

		public void DisableWarnAndDownload()
		{
			warnPanel.SetActive(false);
			progressPanel.SetActive(true);
			StartDownload();
		}

		public void StartDownload()
		{
			var downloader = AssetDownloadManager.Instance;
			if (downloader == null)
			{
				const string notFoundInstanceString = "Not found an instance of AssetDownloadManager";
				Debug.LogError(notFoundInstanceString);
				return;
			}

			workingText.SetText("Loading...");

			slider.minValue = 0f;
			slider.maxValue = 1f;

			slider.value = 0f;

			// Handlers are attached before the download starts so that reports raised once it
			// begins are caught.
			downloader.OnProgressReport += (_, value) =>
			{
				sliderTargetValue = value;
				// Only progress strictly between 0 and 1 counts as downloading: 0.5 shows the
				// downloading text, while 0 or 1 shows Loading.
				if (value is > 0 and < 1)
				{
					workingText.SetText("Downloading levels...");
				}
				else
				{
					workingText.SetText("Loading...");
				}
			};
			downloader.OnDownloadResult += (_, result) =>
			{
				if (!result)
				{
					workingText.SetText("Could not establish connection. Try again later.");
				}
				else
				{
					SceneManager.LoadScene(mapSceneName);
				}
			};

			downloader.StartDownload();
			StartCoroutine(ChangeTextureRoutine());
		}

		private IEnumerator ChangeTextureRoutine()
		{
			if (loadingTextures.Count == 0 || loadingScreen == null)
			{
				Debug.LogError("Textures or target material not set!");
				yield break; // Exit coroutine if textures or material are missing
			}

			while (true)
			{
				foreach (var texture in loadingTextures)
				{
					// Each step fades out over 2 s and swaps the texture on completion, then fades
					// back in over 2 s after a 2 s delay. The next step begins 7 s after this one.
					loadingScreen.Alpha(2.0f, 1.0f, 0.0f)
						.setOnComplete(() => { loadingScreen.texture = texture; });

					loadingScreen.Alpha(2.0f, 0.0f, 1.0f)
						.setDelay(2.0f);

					// Wait for texture replacement interval
					yield return new WaitForSeconds(7f);
				}
			}
		}
	}
}
