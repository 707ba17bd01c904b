// Engine stand-in: the TextMeshPro package's text graphic and input field; text is kept, nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string textValue = "";

        public string text { get => textValue; set => textValue = value ?? ""; }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        private string textValue = "";

        public OnChangeEvent onValueChanged { get; set; } = new();

        // Listeners hear only real changes.
        public string text
        {
            get => textValue;
            set
            {
                value ??= "";
                if (value == textValue) return;
                textValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
