/*
 * Applies the currency granted by a GameSparks virtual good purchase to the local player data and
 * plays the matching coin or diamond animation. Each of the two currencies is handled only when
 * the response reports a non-null, non-zero amount for it.
 */
using Tarneeb.Analytics;
using Tarneeb.Data;
using Tarneeb.Notification;
using TextsData = Tarneeb.Data.TextData;
using UnityEngine;
using GameSparks.Api.Responses;
using Tarneeb.Animations;
using Tarneeb.Enums;

namespace Tarneeb.Currency
{
    public class CurrencyManager : MonoBehaviour
    {
        public void OnBuyVirtualGoodResponse(BuyVirtualGoodResponse response)
        {
            if (response.Currency1Added != null && 0 != response.Currency1Added)
            {
                PlayerData.Instance.ChangeSoftCurrency((int)response.Currency1Added);
                AnimController.Instance.ShowCoins((int)response.Currency1Added, TextKeys.st18);
            }
            if (response.Currency2Added != null && 0 != response.Currency2Added)
            {
                PlayerData.Instance.ChangeHardCurrency((int)response.Currency2Added);
                AnimController.Instance.ShowDiamonds((int)response.Currency2Added, TextKeys.st19);
            }
        }
    }
}
