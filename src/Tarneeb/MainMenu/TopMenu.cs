/*
 * Keeps the top menu's level, swag points and two currency labels in step with the shared player
 * data. Start subscribes to the player data's change events and then pushes the current values
 * through the same handlers, so the labels are filled at once; OnDestroy removes the handlers
 * again. After the first value, each change to a count animates its label from the old number to
 * the new one through the RunCount coroutine.
 */
using Tarneeb.Data;
using Tarneeb.Localization;
using Tarneeb.Enums;
using UnityEngine;
using System.Collections;

namespace Tarneeb.MainMenu
{
    public class TopMenu : MonoBehaviour
    {
        [SerializeField]
        TextMeshLocalization Level;
        [SerializeField]
        TextMeshLocalization SwagPoints;
        [SerializeField]
        TextMeshLocalization SoftCurrency;
        [SerializeField]
        TextMeshLocalization HardCurrency;

        /// <summary>
        /// -1 marks that no value has been shown yet, so the first call writes the number directly
        /// instead of counting up from -1.
        /// </summary>
        int _swagPoints = -1;
        int _softCurrency = -1;
        int _hardCurrency = -1;

        private void Start()
        {
            PlayerData.Instance.LvlChange += LevelChange;  
            PlayerData.Instance.SwagPointsChange += SwagPointsChange;
            PlayerData.Instance.SoftCurrencyChange += SoftCurrencyChange;
            PlayerData.Instance.HardCurrencyChange += HardCurrencyChange;

            LevelChange(PlayerData.Instance.GetLVL());
            SwagPointsChange(PlayerData.Instance.GetSwagPoints());
            SoftCurrencyChange(PlayerData.Instance.GetSoftCurrency());
            HardCurrencyChange(PlayerData.Instance.GetHardCurrency());
        }

        /// <summary>
        /// The events live on the shared PlayerData instance, not on this component, so without
        /// unsubscribing they would keep calling these handlers after this component is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            PlayerData.Instance.LvlChange -= LevelChange;
            PlayerData.Instance.SwagPointsChange -= SwagPointsChange;
            PlayerData.Instance.SoftCurrencyChange -= SoftCurrencyChange;
            PlayerData.Instance.HardCurrencyChange -= HardCurrencyChange;
        }

        void LevelChange(int lvl)
        {
            Level.SetText(TextKeys.MM1, lvl, string.Empty);
        }

        void SwagPointsChange(int swag,bool gained = false)
        {
            if (_swagPoints == -1)
            {
                SwagPoints.SetString(swag);
            }
            else
            {
                StartCoroutine(RunCount(_swagPoints, swag, SwagPoints));
            }
            _swagPoints = swag;
        }

        void SoftCurrencyChange(int soft, bool gained = false)
        {
            if (_softCurrency == -1)
            {
                SoftCurrency.SetString(soft);
            }
            else
            {
                StartCoroutine(RunCount(_softCurrency, soft, SoftCurrency));
            }
            _softCurrency = soft;
        }

        void HardCurrencyChange(int hard, bool gained = false)
        {
            if (_hardCurrency == -1)
            {
                HardCurrency.SetString(hard);
            }
            else
            {
                StartCoroutine(RunCount(_hardCurrency, hard, HardCurrency));
            }
            _hardCurrency = hard;
        }


        /// <summary>
        /// Steps the label one unit toward counfinish every 0.01 seconds, for at most 19 steps,
        /// then writes counfinish itself. Example: 100 to 105 gives a limit of 5, shows 101 to 104,
        /// then 105; 100 to 1000 shows 101 to 119, then jumps to 1000; equal values change nothing.
        /// </summary>
        IEnumerator RunCount(int countstart,int counfinish, TextMeshLocalization text)
        {
            int countcurlimit = Mathf.Abs(countstart - counfinish) > 20 ? 20 : Mathf.Abs(countstart - counfinish);
            int countcur = 0;
            int amount = countstart;
            while (countcur <= countcurlimit)
            {
                countcur++;
                if (countcur < countcurlimit)
                {
                    amount = countstart - counfinish < 0 ? amount + 1 : amount - 1;
                    text.SetString(amount.ToString());
                }

                if (countcur == countcurlimit) text.SetString(counfinish.ToString());

                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
