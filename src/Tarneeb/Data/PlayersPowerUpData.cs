/*
 * Tracks how many of each power-up the player holds and how many uses have been made, in one
 * lazily created shared instance. ParseData loads the five counts and the use total from server
 * data. UsePowerUp, AddPowerUp and AddPowerUpForVideo then change them locally, and AddPowerUp
 * also charges the price through PlayerData.
 */
using System;
using System.Collections.Generic;
using Tarneeb.Enums;
using Tarneeb.Utils;


namespace Tarneeb.Data
{

    public class PlayersPowerUpData 
    {
        // Singliton
        private static PlayersPowerUpData instance = null;

        /// <summary>
        /// Raised after each UsePowerUp call, once the counts have changed.
        /// </summary>
        public Action powerUpWereUsedChange;

        private int powerUpWereUsed = 0;

        IDictionary<PowerUp, int> PlayersPowerUP = new Dictionary<PowerUp, int>();
        public static PlayersPowerUpData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayersPowerUpData();
                }
                return instance;
            }
        }


        public void AllPowerDelate()
        {
            PlayersPowerUP.Clear();
        }
        /// <summary>
        /// Clearing first is required because entries are added with Add, which throws on an
        /// existing key. Only PW0 to PW4 are loaded into the dictionary.
        /// </summary>
        public void ParseData(GameSparks.Core.GSData PlayersPowerUpData)
        {
            if(PlayersPowerUP.Count != 0)
            {
               PlayersPowerUP.Clear();
            }
            PlayersPowerUP.Add(PowerUp.PW0, PlayersPowerUpData.GetInt(PowerUp.PW0.ToString()).CheckForNull().Value);
            PlayersPowerUP.Add(PowerUp.PW1, PlayersPowerUpData.GetInt(PowerUp.PW1.ToString()).CheckForNull().Value);
            PlayersPowerUP.Add(PowerUp.PW2, PlayersPowerUpData.GetInt(PowerUp.PW2.ToString()).CheckForNull().Value);
            PlayersPowerUP.Add(PowerUp.PW3, PlayersPowerUpData.GetInt(PowerUp.PW3.ToString()).CheckForNull().Value);
            PlayersPowerUP.Add(PowerUp.PW4, PlayersPowerUpData.GetInt(PowerUp.PW4.ToString()).CheckForNull().Value);
            powerUpWereUsed = PlayersPowerUpData.GetInt("PowerUpWereUsed").CheckForNull().Value;

        }

        public int GetPowerUpWereUsed()
        {
            return powerUpWereUsed;
        }
        /// <summary>
        /// The indexer throws KeyNotFoundException when ParseData has not run or AllPowerDelate has
        /// emptied the dictionary.
        /// </summary>
        public int GetPowerUPCount(PowerUp id)
        {
            return PlayersPowerUP[id];
        }

        /// <summary>
        /// count is subtracted, but the use total grows by one per call: UsePowerUp(PW2, 3) lowers
        /// PW2 by 3 and raises powerUpWereUsed by 1.
        /// </summary>
        public void UsePowerUp(PowerUp id, int count)
        {
            PlayersPowerUP[id] -= count;
            
            powerUpWereUsed++;
            ActionHelper.CallAction(powerUpWereUsedChange);
        }

        public void AddPowerUp(PowerUp id)
        {
            
            // PW0 and PW1 are paid in hard currency and all others in soft. For example, a Prise
            // of 10 calls ChangeHardCurrency(-10), which raises HardCurrencyChange with false.
            if (id == PowerUp.PW0 || id == PowerUp.PW1)
            {
                PlayerData.Instance.ChangeHardCurrency(-1 * GameData.Instance.GetPowerUp(id).Prise);
            }
            else
            {
                PlayerData.Instance.ChangeSoftCurrency(-1 * GameData.Instance.GetPowerUp(id).Prise);
            }
            PlayersPowerUP[id]++;
        }

        public void AddPowerUpForVideo(PowerUp id)
        {
            PlayersPowerUP[id]++;
        }
    }
}
