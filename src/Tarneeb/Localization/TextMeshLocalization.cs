using System;
using ArabicSupport;
using Tarneeb.Data;
using Tarneeb.Enums;
using TMPro;
using UnityEngine;

namespace Tarneeb.Localization
{
    /// <summary>
    /// Label on a TextMeshPro: shows the TextData text of a key, formatted with a value ({0}) or
    /// with the texts of sub keys and followed by a suffix, or shows a plain string. A keyed text
    /// is shown again in the new language when LanguageManager raises NewLanguage; a plain string
    /// stays. Arabic letters are joined and put in display order by ArabicFixer.
    /// </summary>
    public class TextMeshLocalization : MonoBehaviour
    {
        /// <summary>
        /// The key shown; a fixed label gets it from the scene. None while a plain string is shown.
        /// </summary>
        [SerializeField]
        private TextKeys key = TextKeys.None;

        private object _value;
        private TextKeys[] _subKeys;
        private string _suffix = string.Empty;
        private TextMeshPro _textMesh;

        /// <summary>
        /// Subscribed only while enabled, so an enabled label also shows its key again here in case
        /// the language changed while it was hidden.
        /// </summary>
        void OnEnable()
        {
            if (LanguageManager.instance != null)
            {
                LanguageManager.instance.NewLanguage += ShowText;
            }
            ShowText();
        }

        void OnDisable()
        {
            if (LanguageManager.instance != null)
            {
                LanguageManager.instance.NewLanguage -= ShowText;
            }
        }

        /// <summary>
        /// The TextMeshPro on the same object (added if the object has none).
        /// </summary>
        public TextMeshPro GetTextMesh()
        {
            if (_textMesh == null)
            {
                _textMesh = GetComponent<TextMeshPro>();
                if (_textMesh == null)
                {
                    _textMesh = gameObject.AddComponent<TextMeshPro>();
                }
            }
            return _textMesh;
        }

        /// <summary>
        /// The value fills {0}, e.g. CT8 "Need {0} more" with 180 gives "Need 180 more"; without
        /// one {0} is left empty, e.g. st0 "Buy {0}" gives "Buy ". The suffix is added after, e.g.
        /// "0.99" and "$".
        /// </summary>
        public void SetText(TextKeys textKey, object value = null, string suffix = "")
        {
            key = textKey;
            _value = value;
            _subKeys = null;
            _suffix = suffix;
            ShowText();
        }

        /// <summary>
        /// The texts of the sub keys fill {0}, {1}..., e.g. set1 with set9 gives "Sound: On".
        /// </summary>
        public void SetText(TextKeys textKey, TextKeys[] subKeys)
        {
            key = textKey;
            _value = null;
            _subKeys = subKeys;
            _suffix = string.Empty;
            ShowText();
        }

        /// <summary>
        /// Shows the value as text (names, numbers, an enum's name). fix runs the Arabic fix; callers
        /// pass false for numbers, where it would change nothing.
        /// </summary>
        public void SetString(object text, bool fix = true)
        {
            key = TextKeys.None;
            string value = Convert.ToString(text);
            GetTextMesh().text = fix ? ArabicFixer.Fix(value) : value;
        }

        private void ShowText()
        {
            if (key == TextKeys.None)
            {
                return;
            }

            string text = TextData.Instance.GetText(key);
            if (_subKeys != null)
            {
                text = string.Format(text, Array.ConvertAll(_subKeys, subKey => (object)TextData.Instance.GetText(subKey)));
            }
            else
            {
                text = string.Format(text, _value ?? string.Empty);
            }

            GetTextMesh().text = ArabicFixer.Fix(text + _suffix);
        }
    }
}
