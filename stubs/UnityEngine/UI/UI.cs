// Engine stand-in: the UI package's graphics and controls; values are kept and events fire, nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private Color colorValue = Color.white;

        public virtual Color color { get => colorValue; set => colorValue = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        // Only an interactable control on an active, enabled object takes input.
        protected bool Usable => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new();

        /// <summary>
        /// The event data is ignored here; Unity's Button and Toggle react only to a left-button
        /// click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new();

        // Listeners hear only real changes.
        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float valueField, minValueField, maxValueField = 1f;

        public SliderEvent onValueChanged { get; set; } = new();
        public float minValue { get => minValueField; set { minValueField = value; this.value = valueField; } }
        public float maxValue { get => maxValueField; set { maxValueField = value; this.value = valueField; } }

        // Kept within [minValue, maxValue]; listeners hear only real changes.
        public float value
        {
            get => valueField;
            set
            {
                var v = Mathf.Clamp(value, minValueField, maxValueField);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
