/*
 * Makes a level button react to the pointer. Entering fades the highlight image to half alpha and
 * exiting fades it to zero, each over 0.25 seconds, and both raise OnButtonFocused with true or
 * false. In the editor, OnValidate copies the highlight image and the level from a
 * HighlightableLevelButton on the same GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    public class OnReactPointerEnterLevelButton : BaseLevelButton, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Base Level Button Behaviour", order = 0)]
        [SerializeField] private HighlightableLevelButton baseButton;
        
        [Header("Image")]
        [SerializeField] private Image highlightImage;

        /// <summary>
        /// Raised with true on pointer enter and false on pointer exit, after the fade has started.
        /// </summary>
        public event EventHandler<bool> OnButtonFocused;

        protected override void OnValidate()
        {
            baseButton = GetComponent<HighlightableLevelButton>(); 
            highlightImage = baseButton.HighlightImage;
            // Level is copied before base.OnValidate, so the base null check tests the copied
            // value.
            Level = baseButton.Level;
            base.OnValidate();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            SetFocus();
            OnButtonFocused?.Invoke(this, true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            LoseFocus();
            OnButtonFocused?.Invoke(this, false);
        }

        private void SetFocus()
        {
            Color finalColor;

            finalColor = highlightImage.color;
            finalColor.a = 0.5f;

            // The tween starts from the current color, so a fade that interrupts another one
            // continues from whatever alpha the image has reached.
            LeanTween.value(gameObject, (Color c) =>
            {
                highlightImage.color = c;
            }, highlightImage.color, finalColor, 0.25f);
        }

        private void LoseFocus()
        {
            Color finalColor;

            finalColor = highlightImage.color;
            finalColor.a = 0f;

            LeanTween.value(gameObject, (Color c) =>
            {
                highlightImage.color = c;
            }, highlightImage.color, finalColor, 0.25f);
        }
    }
}
