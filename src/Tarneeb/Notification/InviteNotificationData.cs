/*
 * Holds the details of a game invitation: the inviter's name, the table code, the EntreFee value,
 * the swag points needed and a callback taking an int. Values are set and read only through paired
 * setters and getters with no checks, so unset fields keep their defaults.
 */
using System;
using Tarneeb.Enums;
namespace Tarneeb.Notification
{
    public class InviteNotificationData
    {
        private string _inviterName;
        private GameTables _tableCode;
        private int _entreFee;
        private int _needSwagPoints;
        private Action<int> _nextAction;

        public void SetInviterName(string inviterName) {_inviterName = inviterName;}
        public void SetTableCode(GameTables tableCode) {_tableCode = tableCode;}
        public void SetEntreFee(int entreFee) {_entreFee = entreFee;}
        public void SetNeedSwagPoints(int needSwagPoints) {_needSwagPoints = needSwagPoints;}
        public void SetNextAction(Action<int> nextAction) {_nextAction = nextAction;}
        public string GetInviterName() {return _inviterName;}
        public GameTables GetTableCode() {return _tableCode;}
        public int GetEntreFee() {return _entreFee;}
        public int GetNeedSwagPoints() {return _needSwagPoints;}
        public Action<int> GetNextAction() {return _nextAction;}
    }
}
