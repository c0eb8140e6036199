using System;
using GameSparks.Api.Responses;
using Tarneeb.Enums;
using Tarneeb.Notification;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Error
{
    /// <summary>
    /// Shows the "not enough coins / gems / swag" notice. Error codes are 100 plus the ErrorType:
    /// 100 coins, 101 gems, 102 swag; 1001 is the coins notice of the Turbo table. The notice
    /// buttons answer as NotificationWindow does (button index = answer): 1 shop (for swag: go and
    /// customize), 0 watch a video (coins only), 2 close. The caller gets (error code, answer).
    /// </summary>
    public class ErrorParser : MonoBehaviour
    {
        public static ErrorParser Instance;

        private const int ErrorCodeBase = 100;
        private const int TurboCoinsError = 1001;

        /// <summary>
        /// Title and description ("You need {0} more ...") of each ErrorType, in ErrorType order.
        /// </summary>
        private static readonly TextKeys[] Titles = { TextKeys.NotW3, TextKeys.NotW5, TextKeys.NotW7 };
        private static readonly TextKeys[] Descriptions = { TextKeys.NotW4, TextKeys.NotW6, TextKeys.NotW8 };

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// amount is what is missing, e.g. fee 500 with 300 coins gives 200.
        /// </summary>
        public void SetLocalError(int errorCode, int amount, Action<int, int> onAnswer)
        {
            ErrorType type = errorCode == TurboCoinsError ? ErrorType.NotEnoughSoft : (ErrorType)(errorCode - ErrorCodeBase);
            NotificationData data = Notice(errorCode, Titles[(int)type], onAnswer);
            data.SetDescription(Descriptions[(int)type]);
            data.SetDescription(amount);
            data.SetButtons(Buttons(type));
            NotifacationMeneger.Instance.ShowNotification(data);
        }

        /// <summary>
        /// The server names the ErrorType in Errors "error" (e.g. {"error":"NotEnoughSoft"}); that
        /// gives the same notice without the amount, which the server does not send. Any other
        /// error shows a close-only "Error" notice and answers with code 0.
        /// </summary>
        public void SetServerError(LogEventResponse response, Action<int, int> onAnswer)
        {
            Debug.Log("SERVER ERROR:" + response.Errors.JSON);

            ErrorType type;
            if (!Enum.TryParse(response.Errors.GetString("error"), out type))
            {
                NotificationData error = Notice(0, TextKeys.NotW33, onAnswer);
                error.SetButtons(new int[] { 2 });
                NotifacationMeneger.Instance.ShowNotification(error);
                return;
            }

            NotificationData data = Notice(ErrorCodeBase + (int)type, Titles[(int)type], onAnswer);
            data.SetButtons(Buttons(type));
            NotifacationMeneger.Instance.ShowNotification(data);
        }

        /// <summary>
        /// Only coins can be earned by a video.
        /// </summary>
        private static int[] Buttons(ErrorType type)
        {
            return type == ErrorType.NotEnoughSoft ? new int[] { 0, 1, 2 } : new int[] { 1, 2 };
        }

        private NotificationData Notice(int errorCode, TextKeys title, Action<int, int> onAnswer)
        {
            NotificationData data = new NotificationData();
            data.SetTitleKey(title);
            data.SetNextAction((answer) => ActionHelper.CallAction(onAnswer, errorCode, answer));
            return data;
        }
    }
}
