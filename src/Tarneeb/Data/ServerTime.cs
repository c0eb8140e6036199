/*
 * Keeps a client-side estimate of server time and counts down the active booster.
 * SetStartServerTime stores the server's start value, and each Update adds the elapsed real time
 * to it. Once StartCheckBooster is called, each Update also works out how long the booster has
 * left and clears it when it runs out. All state is static, so it advances only while some
 * ServerTime component is active.
 */
using UnityEngine;
using Tarneeb.Enums;

namespace Tarneeb.Data
{
    public class ServerTime : MonoBehaviour
    {
        private static double CurrentServerTime;
        private static double StartServerTime = 0;

        private static double BoosterTimeLeft;
        private static bool CheckBooster;

        public static void SetStartServerTime(double time)
        {
            ServerTime.StartServerTime = time;
        }

        public static double GetServerTime()
        {
            return CurrentServerTime;
        }

        public static void StartCheckBooster()
        {
            CheckBooster = true;
        }

        public static double GetBoosterLeftTime()
        {
            return BoosterTimeLeft;
        }

        private void Update()
        {
            // Zero means no start time has been set yet, so CurrentServerTime stays at its last
            // value, which is 0 at first.
            if (StartServerTime != 0)
            {
                // Seconds since startup times 1000, so the start value is taken in milliseconds: a
                // start of 1,000,000 plus 2.5 s gives 1,002,500.
                CurrentServerTime = StartServerTime + Time.realtimeSinceStartup * 1000f;
            }

            if (CheckBooster)
            {
                BoosterTimeLeft = PlayerData.Instance.GetBoosterEndTime() - CurrentServerTime;

                // The booster is cleared once its end time has passed. Example: end 5000, now 5200
                // gives -200, so it is reset and checking stops until the next StartCheckBooster.
                if (BoosterTimeLeft < 0)
                {
                    PlayerData.Instance.SetBooster(Boosters.None.ToString());
                    PlayerData.Instance.SetBoosterEndTime(0);
                    CheckBooster = false;
                }
            }
        }
    }
}
