/*
 * Shows an intro title canvas on Start and hides it after introDuration seconds. A coroutine waits
 * introDuration minus fadeDuration, then fades the background, the title text and the logo to
 * transparent over fadeDuration. When the text tween completes, it deactivates the canvas. With
 * the defaults of 5 and 1.5, the fade starts at 3.5 seconds and the canvas turns off at about 5
 * seconds.
 */
using Assets.Scripts.Utils;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.IntroPanel
{
    public class BaseIntroPanel : MonoBehaviour
    {
        [Header("Title Canvas")]
        [SerializeField] private GameObject canvas;

        [Header("Background image")]
        [SerializeField] private Image background;

        [Header("Logo")]
        [SerializeField] private Image logo;

        [Header("Title text")]
        [SerializeField] private TextMeshProUGUI titleText;

        [Header("Intro duration")]
        [SerializeField, Range(0, 10)] private float introDuration = 5;
        [Header("Fade duration")]
        [SerializeField, Range(0, 3)] private float fadeDuration = 1.5f;

        private void Start()
        {
            SetActive(true);
            StartCoroutine(WaitCoroutine());
        }

        private void SetActive(bool value)
        {
            canvas.SetActive(value);
        }

        private IEnumerator WaitCoroutine()
        {
            // The inspector ranges allow fadeDuration to exceed introDuration: with introDuration
            // 1 and fadeDuration 2 the wait is -1 seconds, so the fade starts with no delay.
            yield return new WaitForSeconds(introDuration-fadeDuration);

            PlayAnimation();
        }

        private void PlayAnimation()
        {
            // Set alphas with transparent color
            Color bgColor = background.color;
            bgColor.a = 0;
            Color textColor = titleText.color;
            textColor.a = 0;

            // Set Background animation
            LeanTween.value(background.gameObject, (Color color) =>
            {
                background.color = color;
            }, background.color, bgColor, fadeDuration);

            // Set text animation
            LeanTween.value(titleText.gameObject, (Color color) =>
            {
                titleText.color = color;
            }, titleText.color, textColor, fadeDuration)
                .setOnComplete(() =>
                {
                    // Only the text tween deactivates the canvas; all three tweens use
                    // fadeDuration, so they finish together.
                    SetActive(false);
                }); // Callback that deactivates the canvas

            // Set logo animation
            logo.Alpha(    duration: fadeDuration,
                              from: 1,
                                to: 0);
        }
    }
}
