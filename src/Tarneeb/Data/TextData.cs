/*
 * Holds display strings by TextKeys in one shared instance. SetNewText replaces them all from one
 * raw text, and GetText returns an empty string for any key that was not loaded.
 */
using Tarneeb.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using TMPro;
using ArabicSupport;
using Tarneeb.Enums;

namespace Tarneeb.Data
{
    public class TextData
    {
        private static TextData instance;
        Dictionary<TextKeys, string> ActualText = new Dictionary<TextKeys, string>();
        public static TextData Instance
        {
            get
            {
                return instance ?? (instance = new TextData());
            }
        }
        public string GetText(TextKeys key)
        {
            return ActualText.ContainsKey(key) ? ActualText[key] : string.Empty;
        }
        public void SetNewText(string allText)
        {
            ActualText.Clear();
            string[] splitedText = SplitText(allText);
            foreach (string text in splitedText)
            {
                // Pieces that contain (T) or have a length of at most 1, such as the empty pieces
                // between brackets, are skipped.
                if (text.Contains("(T)") || text.Length <= 1)
                {
                    continue;
                }
                // Example: the piece "A","B" splits on quotes into empty, A, comma, B and empty,
                // so index 1 is the key name and index 3 the text.
                string[] translitedText = text.Split('"');

                TextKeys key = EnumHelper.GetEnumFromString<TextKeys>(translitedText[1]);
                if (key != TextKeys.None)
                {
                    // A key that appears twice in one text makes Add throw ArgumentException.
                    ActualText.Add(key, translitedText[3]);
                }
            }
        }

        private string[] SplitText(string Text)
        {
            char[] delimiterChars = { '[', ']' };
            return Text.Split(delimiterChars);
        }
    }
}
