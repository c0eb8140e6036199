/*
 * Runs the daily login reward window. Open caches the child objects and hides the window, then
 * sends a GameSparks event asking whether a reward is available and how many days in a row the
 * player has. On success, InitMenu shows the window and fills the progress bar, today's reward and
 * every day tile. Closing calls RewardPlayer, which sends the amounts to the server only when a
 * reward is claimable, and updates local currency only after the server confirms. dayinrow,
 * isreward and the claim amounts are the state shared between these steps.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using TMPro;
using Tarneeb.Animations;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Utils;

namespace Tarneeb.MainMenu
{
    public class DailyRewardWindow : Window
    {
        /// <summary>
        /// Day tiles, each carrying a DayRewardItem. Their count is the streak length and the
        /// divisor for the bar.
        /// </summary>
        public GameObject[] items;
        /// <summary>
        /// Bonus hard currency shown on the gift and added to the claim once the streak reaches the
        /// last day.
        /// </summary>
        public int diamontcount;
        private GameObject scrollarea;
        private GameObject bar;
        private GameObject coinsToday;
        private GameObject diamondTodayIcon;
        private GameObject diamondToday;
        private GameObject maskGift;
        private GameObject diamondGift;
        private GameObject bartext;
        private int softcurclaim;
        private int hardcurclaim;
        private int dayinrow;
        /// <summary>
        /// 1 when the server reports a claimable reward, 0 otherwise. Only 1 lets RewardPlayer
        /// contact the server.
        /// </summary>
        private int isreward;
        private GameObject claimbutton;
        protected override void Open()
        {
            GetGO();
            new LogEventRequest().SetEventKey("IsAvailableDailyReward").Send((response) =>
            {
                if (!response.HasErrors)
                {

                    dayinrow = (int) response.ScriptData.GetInt("daysInARow");
                    isreward = (int) response.ScriptData.GetInt("isreward");
                    claimbutton.SetActive(isreward == 1);
                    InitMenu();
                }
                else
                {
                    Debug.LogError("IsAvailableDailyReward: ERROR");
                }
            });
        }

        private void GetGO()
        {
            scrollarea = ChildObjectHelper.GetChildObjectByName(gameObject, "ScrollableArea");
            bar = ChildObjectHelper.GetChildObjectByName(gameObject, "barpercent");
            coinsToday = ChildObjectHelper.GetChildObjectByName(gameObject, "CoinsToday");
            diamondTodayIcon = ChildObjectHelper.GetChildObjectByName(gameObject, "diamondToday");
            diamondToday = ChildObjectHelper.GetChildObjectByName(gameObject, "HardCoinsToday");
            maskGift = ChildObjectHelper.GetChildObjectByName(gameObject, "maskGift");
            diamondGift = ChildObjectHelper.GetChildObjectByName(gameObject, "diamondGift");
            bartext = ChildObjectHelper.GetChildObjectByName(gameObject, "bartext");
            scrollarea.GetComponent<tk2dUIScrollableArea>().SetScrollPercentWithoutEvent(0);
            
            claimbutton = ChildObjectHelper.GetChildObjectByName(gameObject, "ClaimButton");
            
            // InitMenu shows the window again only after a successful reply, so an error reply
            // leaves it hidden.
            gameObject.SetActive(false);
        }

        private void InitMenu()
        {
            gameObject.SetActive(true);
            // With nothing to claim, the display uses one day fewer than the server's count, so
            // the bar, highlight and today's amounts point at the previous day.
            if (isreward == 0)
                dayinrow--;
            if (items.Length > 0)
            {
                // Example: day 3 of 7 gives per of about 0.43, so the bar is scaled to 43 percent.
                // The scroll view moves only from day 4 onward.
                float per = (float) dayinrow / items.Length;
                if (dayinrow > 3)
                    scrollarea.GetComponent<tk2dUIScrollableArea>().SetScrollPercentWithoutEvent(per);
                bar.transform.localScale = new Vector3(per, 1, 1);
            }

            if (dayinrow == items.Length)
                maskGift.SetActive(false);

            diamondGift.GetComponentInChildren<TextMeshPro>().text = (diamontcount).ToString();
            bartext.GetComponentInChildren<TextMeshPro>().text = dayinrow + "/" + items.Length;
            foreach (GameObject t in items)
            {
                // Today's amounts come from the tile whose numday matches. If no tile matches, the
                // earlier claim amounts and texts stay as they were.
                if (t.GetComponent<DayRewardItem>().numday == dayinrow)
                {
                    softcurclaim = t.GetComponent<DayRewardItem>().softcurrency;
                    coinsToday.GetComponentInChildren<TextMeshPro>().text = softcurclaim.ToString();
                    if (t.GetComponent<DayRewardItem>().hardcurrency > 0)
                    {
                        hardcurclaim = t.GetComponent<DayRewardItem>().hardcurrency;
                        diamondToday.GetComponentInChildren<TextMeshPro>().text = hardcurclaim.ToString();
                        diamondTodayIcon.SetActive(true);
                        diamondToday.GetComponentInChildren<MeshRenderer>().enabled = true;
                    }
                    else
                    {
                        hardcurclaim = 0;
                        diamondTodayIcon.SetActive(false);
                        diamondToday.GetComponentInChildren<MeshRenderer>().enabled = false;
                    }
                }
                t.GetComponent<DayRewardItem>().InitItem(dayinrow);
            }
            int i = 0;
            foreach (GameObject t in items)
            {
                i++;
                // Tiles are labelled 1, 2, 3 in array order, whatever their numday values are.
                t.GetComponentInChildren<TextMeshLocalization>().SetText(TextKeys.D1, i, string.Empty);
            }
        }

        protected override void Close()
        {
            RewardPlayer();
        }
        
        private void RewardButton()
        {
            MainMenuController.instance.CloseWindow();
        }

        private void RewardPlayer()
        {
            // On the last day the gift bonus joins the hard amount. A non-zero hard amount also
            // makes the diamond animation play instead of the coin animation.
            if (dayinrow == items.Length)
                hardcurclaim += diamontcount;
            if (isreward == 0)
                return;
            new LogEventRequest().SetEventKey("AddDailyReward").SetEventAttribute("SoftCount", softcurclaim.ToString())
                .SetEventAttribute("HardCount", hardcurclaim.ToString()).Send((response) =>
                {

                    if (!response.HasErrors)
                    {
                        // Local currency changes only when the server returns rewarded equal to 1.
                        // The claim button is then hidden so the reward no longer shows as
                        // claimable.
                        if (response.ScriptData.GetInt("rewarded") == 1)
                        {

                            claimbutton.SetActive(false);
                            if (hardcurclaim == 0)
                                AnimController.Instance.ShowCoins(softcurclaim, TextKeys.st3);
                            else
                            {
                                AnimController.Instance.ShowDiamonds(hardcurclaim, TextKeys.st2);
                            }
                            PlayerData.Instance.ChangeSoftCurrency(softcurclaim);
                            PlayerData.Instance.ChangeHardCurrency(hardcurclaim);
                    }
                    }
                    else
                    {
                        Debug.LogError("DailyReward: ERROR");
                    }
                });
        }
    }
}
