/*
 * Fades a list of UI graphics in or out with tweens, firing inspector events when they finish.
 * Fade-in runs from transparent up to each graphic's current alpha, so that alpha acts as the
 * target. Fade-out runs to zero and then restores the saved color, so a later fade-in finds the
 * original alpha again. Each play first cancels any tweens still running on the graphics, so two
 * fades never fight over the same alpha.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIElements.General.Animation
{
	public class FadeAnimation : MonoBehaviour
	{
		[SerializeField] private GameObject parent;

		[SerializeField]
		private List<Graphic> graphs;

		[Header("Parameters")] [SerializeField] [Range(0, 10)] private float fadeInDuration = 1f;

		[SerializeField] [Range(0, 10)] private float fadeInDurationDelay = 0f;

		[SerializeField] [Range(0, 10)] private float fadeOutDuration = 1f;
		[SerializeField] [Range(0, 10)] private float fadeOutDurationDelay = 0f;

		[SerializeField] private bool playOnEnable = true;
		[SerializeField] private bool disableOnFadeOut = true;

		[Header("Events")] [SerializeField] private UnityEvent onFadeInEvent;

		[SerializeField] private UnityEvent onFadeOutEvent;

		public void OnEnable()
		{
			if (playOnEnable)
			{
				PlayFadeIn();
			}
		}

		// Public methods to trigger animations
		public void PlayFadeIn()
		{
			ClearAnimations();

			foreach (var graph in graphs)
			{
				// The completion callback is set per graphic, so onFadeInEvent fires once for each
				// graphic in the list.
				graph.Alpha(fadeInDuration, 0, graph.color.a)
					.setDelay(fadeInDurationDelay)
					.setOnComplete(() => { onFadeInEvent?.Invoke(); });
			}
		}

		public void PlayFadeOut()
		{
			ClearAnimations();

			foreach (var graph in graphs)
			{
				var colorCopy = graph.color;
				graph.Alpha(fadeOutDuration, colorCopy.a, 0f)
					.setDelay(fadeOutDurationDelay)
					.setOnComplete(() =>
					{
						graph.color = colorCopy;
						// Only the first graphic to finish deactivates the object; later ones see
						// it already inactive and skip this step.
						if (disableOnFadeOut && gameObject.activeSelf)
						{
							gameObject.SetActive(false);
						}

						onFadeOutEvent?.Invoke();
					});
			}
		}

		private void ClearAnimations()
		{
			foreach (var graph in graphs)
			{
				if (LeanTween.isTweening(graph.gameObject))
				{
					LeanTween.cancel(graph.gameObject);
				}
			}
		}
	}
}
