using System;
using UnityEngine;

namespace Tarneeb.Utils
{
    /// <summary>
    /// Text input field. It keeps the entered text and raises TextChanged each time the text
    /// changes, clearing included.
    /// </summary>
    public class EnterTextFix : MonoBehaviour
    {
        public event Action<string> TextChanged;

        private string text = string.Empty;

        public string GetText()
        {
            return text;
        }

        public void ClearText()
        {
            SetText(string.Empty);
        }

        /// <summary>
        /// Typed text arrives here. The same text again raises nothing.
        /// </summary>
        private void SetText(string newText)
        {
            if (newText == text)
                return;
            text = newText;
            ActionHelper.CallAction(TextChanged, text);
        }
    }
}
