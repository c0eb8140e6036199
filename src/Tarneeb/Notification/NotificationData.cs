/*
 * Carries what a general notification window needs: a title and a description, each given either
 * as a text key or as an int, plus button indices, an image name, an effect flag and a callback.
 * The keys start as TextKeys.None and the image name as empty, the ints default to 0 and the
 * buttons to null. Fields that are never set keep these defaults.
 */
using Tarneeb.Enums;
using System;
using TextsData = Tarneeb.Data.TextData;

namespace Tarneeb.Notification
{
    public class NotificationData
    {
        private int _titleInt;
        private int _descriptionInt;
        private int[] _buttons;
        private bool _effect;
        private Action<int> _nextAction;
        private TextKeys _titleKey = TextKeys.None;
        private TextKeys _descriptionKey = TextKeys.None;
        private string _imgName = string.Empty;

        public void SetTitleKey(TextKeys title) { _titleKey = title; }
        public void SetTitleInt(int title) { _titleInt = title; }

        public void SetDescription(TextKeys description) { _descriptionKey = description; }
        /// <summary>
        /// The overload is chosen by argument type: a TextKeys value sets the key and an int sets
        /// the int, and the two are stored separately.
        /// </summary>
        public void SetDescription(int description) { _descriptionInt = description; }

        public void SetButtons(int[] buttons) { _buttons = buttons; }
        public void SetImgName(string imgName) { _imgName = imgName; }
        public void SetEffect(bool effect) { _effect = effect; }
        public void SetNextAction(Action<int> nextAction) { _nextAction = nextAction; }

        public TextKeys GetTitleKey() { return _titleKey; }
        public int GetTitleInt() { return _titleInt; }

        public TextKeys GetDescriptionKey() { return _descriptionKey; }
        public int GetDescriptionInt() { return _descriptionInt; }

        public int[] GetButtons() { return _buttons; }
        public string GetImgName() { return _imgName; }
        public bool GetEffect() { return _effect; }
        public Action<int> GetNextAction() { return _nextAction; }
    }
}
