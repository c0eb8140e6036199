/*
 * Holds the title and description text keys and the follow-up callback for a new level window.
 * NotifacationMeneger keeps one of these and passes it to the level window once no general
 * notification is waiting.
 */
using System;
using Tarneeb.Enums;
using TextsData = Tarneeb.Data.TextData;

namespace Tarneeb.Notification
{
    public class NewLvlNotificationData
    {
        private TextKeys _title = TextKeys.None;
        private TextKeys _descriptionKey = TextKeys.None;

        private Action<int> _nextAction;

        public void SetTitle(TextKeys title) { _title = title; }
        public void SetDescription(TextKeys description) { _descriptionKey = description; }
        public void SetNextAction(Action<int> nextAction) { _nextAction = nextAction; }

        public TextKeys GetTitle() { return _title; }
        public TextKeys GetDescriptionKey() { return _descriptionKey; }
        public Action<int> GetNextAction() { return _nextAction; }
    }
}
