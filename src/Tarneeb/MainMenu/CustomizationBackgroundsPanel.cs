using GameSparks.Api.Requests;
using GameSparks.Core;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Error;
using Tarneeb.Server;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    /// <summary>
    /// Background picker of the CustomizeScreenShot page: its BackgroundItem children. On enable
    /// it reloads which backgrounds the player owns (account ScriptData "Backgrounds", key name ->
    /// 1 owned), then marks each item and selects one; the buy button buys the selected one.
    /// </summary>
    public class CustomizationBackgroundsPanel : MonoBehaviour
    {
        public static CustomizationBackgroundsPanel instance;

        private BackgroundItem[] items;
        private BackgroundItem selected;

        private void Awake()
        {
            instance = this;
            items = gameObject.GetComponentsInChildren<BackgroundItem>();
        }

        private void OnEnable()
        {
            new AccountDetailsRequest().Send((response) =>
            {
                if (!response.HasErrors)
                {
                    PlayerData.Instance.SetBackgroundsData(((GSTypedResponse)response).ScriptData.GetGSData("Backgrounds"));
                    InitItems();
                }
            });
        }

        /// <summary>
        /// Shows the clicked background; the selected item is initialised last, so the buy button
        /// follows its lock.
        /// </summary>
        public void ClickItem(BackgroundsKey key)
        {
            foreach (BackgroundItem item in items)
            {
                item.SetSelected(item.keyItem == key);
                if (item.keyItem == key)
                {
                    selected = item;
                }
            }
            selected.InitItem(GetUnlock(key));
        }

        private void InitItems()
        {
            foreach (BackgroundItem item in items)
            {
                item.InitItem(GetUnlock(item.keyItem));
            }
            ClickItem(selected != null ? selected.keyItem : items[0].keyItem);
        }

        private int GetUnlock(BackgroundsKey key)
        {
            int unlock;
            PlayerData.Instance.GetBackgroundsData().TryGetValue(key, out unlock);
            return unlock;
        }

        /// <summary>
        /// Not called from code; wired to the page's buy button in the scene. The server takes the
        /// price; on success the background is marked owned here and the wallet is read again.
        /// </summary>
        private void BuyBackground()
        {
            BackgroundsKey key = selected.keyItem;
            new LogEventRequest_BuyBackgroundScreen().Set_BackId(key.ToString()).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    PlayerData.Instance.GetBackgroundsData()[key] = 1;
                    ClickItem(key);
                    ServerData.Instance.GetPlayerData(null);
                }
                else
                {
                    ErrorParser.Instance.SetServerError(response, ErrorResponse);
                }
            });
        }

        /// <summary>
        /// Answer 1 opens the shop on the background's currency.
        /// </summary>
        private void ErrorResponse(int errorCode, int response)
        {
            if (response == 1)
            {
                MainMenuController.instance.OpenNewPage(PageType.Shop, selected.typecurency == typeCurrecncy.Coins ? Const.ShopTypeSoft : Const.ShopTypeHard);
            }
        }
    }
}
