/*
 * Shows the power-up shop and use panel during play, keeping each power-up's price label, owned
 * count and blocking mask in step with the chosen target opponents. MyStart builds per-power-up
 * lookup tables keyed by enum index and picks the default target of all opponents. Using a
 * power-up sends a challenge event naming the sender, the power-up and every target; only a
 * successful reply bumps the round use counter, updates the owned count and recomputes the masks.
 * Buying sends a separate event and adds the item locally after success. NewRound clears the round
 * counters so once-per-round power-ups unlock again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Tarneeb.ActionPhase.Data;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class PowerUpUI : ActionPhaseBase
    {
        [SerializeField]
        private ChatPowerUpMessageManager MessageManager;

        [SerializeField]
        private GameObject Alarm;

        [SerializeField]
        private tk2dUIToggleButtonGroup ReceiversGroup;

        [SerializeField]
        private Player[] AllPlayer;

        [SerializeField]
        private TextMeshLocalization[] PlayerNickName;

        [SerializeField]
        private TextMeshLocalization[] PriseCount;

        [SerializeField]
        private TextMeshLocalization[] NumberCount;

        [SerializeField]
        private GameObject[] Masks;

        /// <summary>
        /// Raised with the card list the server returns after a successful PW1 use, only when that
        /// list is present.
        /// </summary>
        public static Action<IList<string>> EnemyCards;

        /// <summary>
        /// The running ShowAlarm coroutine, or null when none runs; CheckCount starts a new one
        /// only when this is null, so repeated taps do not stack alarms.
        /// </summary>
        private IEnumerator alarm;

        /// <summary>
        /// Uses per power-up in the current round. Only the default enum value and PW1 read it, as
        /// once-per-round limits. It rises only after the server accepts a use.
        /// </summary>
        private IDictionary<PowerUp, int> useCount = new Dictionary<PowerUp, int>();

        /// <summary>
        /// Opponent ids in seat order; receiver toggle indices 0-2 index into this list.
        /// </summary>
        private IList<string> OtherPlayerIds = new List<string>();

        /// <summary>
        /// Current targets. Its count is the number of owned units a use needs, so it drives both
        /// CheckMask and UsePowerUp.
        /// </summary>
        private IList<string> AllReceivers = new List<string>();

        private IDictionary<PowerUp, TextMeshLocalization[]> allPowerUpData = new Dictionary<PowerUp, TextMeshLocalization[]>();

        private IDictionary<PowerUp, GameObject> allMasks = new Dictionary<PowerUp, GameObject>();

        /// <summary>
        /// Set while a use request is in flight and cleared on success or error, so only one use
        /// request is pending at a time.
        /// </summary>
        private bool useBlock;

        private bool buyBlock;

        protected override void MyStart()
        {
            var index = 0;
            // Runs over PlayerNickName.Length + 1 seats because the labels leave out the local
            // player. With three labels and the local player in seat 2, seats 0, 1 and 3 fill
            // labels 0, 1 and 2. AllPlayer is indexed by seat, the labels by opponent.
            for (var i = 0; i < this.PlayerNickName.Length + 1; i++)
            {
                var playerId = CurrentChallenge.Instance.GetChallengeData().GetPlayerId(i);
                if (playerId != PlayerData.Instance.GetId())
                {
                    this.OtherPlayerIds.Add(playerId);
                    this.PlayerNickName[index].SetString(this.AllPlayer[i].GetName().ToUpper(), true);
                    index++;
                }
            }

            // Index i is cast to PowerUp, so PriseCount, NumberCount and Masks must follow enum
            // order and be at least as long as PriseCount.
            for (var i = 0; i < this.PriseCount.Length; i++)
            {
                this.allPowerUpData.Add((PowerUp)i, new[] { this.PriseCount[i], this.NumberCount[i] });
                this.useCount.Add((PowerUp)i, 0);
                this.allMasks.Add((PowerUp)i, this.Masks[i]);
                this.SetNewData((PowerUp)i);
            }

            // Receiver indices 0-2 are the opponents in OtherPlayerIds order. Index 3 means all
            // opponents at once, and that is the default.
            this.ReceiversGroup.SelectedIndex = 3;
            // NewReceiver also runs CheckMask, so the masks match the owned counts from the start.
            this.NewReceiver();

            this.useBlock = false;
            this.buyBlock = false;
        }

        protected override void NewRound()
        {
            // Walks every enum value except None, rather than the dictionary keys.
            foreach (PowerUp item in Enum.GetValues(typeof(PowerUp)))
            {
                if (item == PowerUp.None)
                {
                    continue;
                }

                this.useCount[item] = 0;
            }

            // The masks follow the cleared counters, so a once-per-round power-up is usable again.
            this.CheckMask();
        }

        private void SetNewData(PowerUp id)
        {
            // Slot 0 is the price label and slot 1 is the owned-count label, as filled in MyStart.
            var keysPownUp = this.allPowerUpData[id];
            keysPownUp[0].SetString(GameData.Instance.GetPowerUp(id).Prise);
            keysPownUp[1].SetString(PlayersPowerUpData.Instance.GetPowerUPCount(id));
        }

        /// <summary>
        /// Rebuilds the target list from the selected toggle, then recomputes the masks, because
        /// the cost of a use depends on how many targets there are.
        /// </summary>
        private void NewReceiver()
        {
            this.AllReceivers.Clear();
            if (this.ReceiversGroup.SelectedIndex == 3)
            {
                foreach (var item in this.OtherPlayerIds)
                {
                    this.AllReceivers.Add(item);
                }
            }
            else
            {
                this.AllReceivers.Add(this.OtherPlayerIds[this.ReceiversGroup.SelectedIndex]);
            }

            this.CheckMask();
        }

        /// <summary>
        /// Hides a mask only when the player owns at least one unit per target and, for the default
        /// value and PW1, has not used it this round. Owning 2 units with all three opponents
        /// selected keeps the mask shown.
        /// </summary>
        private void CheckMask()
        {
            foreach (var item in this.allMasks.Keys)
            {
                if (PlayersPowerUpData.Instance.GetPowerUPCount(item) >= this.AllReceivers.Count)
                {
                    if (item == default(PowerUp) || item == PowerUp.PW1)
                    {
                        if (this.useCount[item] > 0)
                        {
                            this.allMasks[item].SetActive(true);
                            continue;
                        }
                    }

                    this.allMasks[item].SetActive(false);
                }
                else
                {
                    this.allMasks[item].SetActive(true);
                }
            }

            // PW1 stays masked whenever more than one target is selected, overriding the loop
            // above; its reply returns a single list of player cards.
            if (this.AllReceivers.Count > 1)
            {
                this.allMasks[PowerUp.PW1].SetActive(true);
            }
        }



        private void UsePowerUp(string id)
        {
            var key = id.GetEnumFromString<PowerUp>();
            // CheckCount runs first so that tapping a once-per-round power-up already used this
            // round still flashes the alarm.
            if (!this.CheckCount(key))
            {
                return;
            }

            // Repeats the CheckMask conditions, so a tap that slips past a mask still cannot spend
            // more units than the player owns.
            if (key == PowerUp.None || PlayersPowerUpData.Instance.GetPowerUPCount(key) < this.AllReceivers.Count || this.useBlock)
            {
                return;
            }

            this.useBlock = true;
            this.UsePowerUpServer(key);
        }

        private bool CheckCount(PowerUp usedPowerUpKey)
        {
            switch (usedPowerUpKey)
            {
                case default(PowerUp):
                case PowerUp.PW1:
                    {
                        if (this.useCount[usedPowerUpKey] > 0)
                        {
                            if (this.alarm == null)
                            {
                                this.alarm = this.ShowAlarm();
                                this.StartCoroutine(this.alarm);
                            }

                            return false;
                        }

                        return true;
                    }

                default:
                    return true;
            }
        }

        private void UsePowerUpServer(PowerUp usedPowerUpKey)
        {
            var message = string.Empty;
            foreach (var item in this.AllReceivers)
            {
                // Appends one bracketed id per target, e.g. targets a and b give "[a][b]".
                message = string.Format("{0}[{1}]", message, item);
            }

            // For the example above this gives "[PWUP][myId][PW1][a][b]".
            message = string.Format("[PWUP][{0}][{1}]{2}", PlayerData.Instance.GetId(), usedPowerUpKey, message);

            new LogChallengeEventRequest().SetChallengeInstanceId(this.TarneebChallengeData().GetCurrentChallengeID()).SetEventKey("UsePowerUp").SetEventAttribute("Id", usedPowerUpKey.ToString()).SetEventAttribute("Message", message).Send(response =>
            {
                if (!response.HasErrors)
                {
                    this.useBlock = false;
                    // Local counts change only on success, so a failed request leaves the panel as
                    // it was.
                    this.useCount[usedPowerUpKey]++;
                    // Passes the target count, matching the one-unit-per-target check in
                    // UsePowerUp.
                    PlayersPowerUpData.Instance.UsePowerUp(usedPowerUpKey, this.AllReceivers.Count);
                    this.SetNewData(usedPowerUpKey);
                    this.CheckMask();
                    if (usedPowerUpKey == PowerUp.PW1 && response.ScriptData.GetStringList("playerCards") != null)
                    {
                        ActionHelper.CallAction(EnemyCards, response.ScriptData.GetStringList("playerCards"));
                    }
                }
                else
                {
                    this.useBlock = false;
                    UnityEngine.Debug.LogError("POWER UP: USE ERROR");
                }
            });
        }

        /// <summary>
        /// Shows the alarm for 2 seconds, and clears the field before hiding so the next tap can
        /// start a new alarm.
        /// </summary>
        private IEnumerator ShowAlarm()
        {
            this.Alarm.SetActive(true);
            yield return new UnityEngine.WaitForSeconds(2f);
            this.alarm = null;
            this.Alarm.SetActive(false);
        }

        /// <summary>
        /// buyBlock lets only one purchase be pending; the owned count changes locally only after
        /// the server accepts it.
        /// </summary>
        private void BuyPowerUp(string id)
        {
            if (this.buyBlock)
            {
                return;
            }

            this.buyBlock = true;
            new LogEventRequest().SetEventKey("BuyPowerUp").SetEventAttribute("Id", id).Send(response =>
            {
                if (!response.HasErrors)
                {
                    this.buyBlock = false;
                    this.AddPowerUpClient(id);
                }
                else
                {
                    this.buyBlock = false;
                    UnityEngine.Debug.LogError("POWER UP: BUY ERROR");
                }
            });
        }

        /// <summary>
        /// Masks are recomputed after a purchase because an extra unit can lift the owned count to
        /// the target count.
        /// </summary>
        private void AddPowerUpClient(string id)
        {
            var key = id.GetEnumFromString<PowerUp>();
            PlayersPowerUpData.Instance.AddPowerUp(key);
            this.SetNewData(key);
            this.CheckMask();
        }
    }
}
