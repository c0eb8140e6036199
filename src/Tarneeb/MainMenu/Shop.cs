/*
 * Shop page that scrolls to the coin or gem section named in its first open parameter and can
 * request a free-coins rewarded video. Open only sets a scroll target and direction; Update then
 * moves the scroll value toward it at speed units per second.
 */
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Constant;
using Tarneeb.Ads;

namespace Tarneeb.MainMenu
{
    public class Shop : Page
    {
        [SerializeField]
        tk2dUIScrollableArea scrollableArea;

        float scrollableAreaValueTarget = 0f;
        int direction = 0;
        float speed = 1.5f;

        /// <summary>
        /// Soft scrolls toward value 1 and hard toward 0. With no parameter, or with any other
        /// value, the previous target and direction stay.
        /// </summary>
        protected override void Open()
        {
            if (Param == null || Param.Length == 0)
            {
                return;
            }

            if (Param[0].ToString() == Const.ShopTypeSoft)
            {
                scrollableAreaValueTarget = 1f;
                direction = 1;
            }
            else if (Param[0].ToString() == Const.ShopTypeHard)
            {
                scrollableAreaValueTarget = 0f;
                direction = 0;
            }
        }

        /// <summary>
        /// Stops once the value reaches or passes the target, without setting it to the target
        /// exactly. At 1.5 per second, a full scroll from 0 to 1 takes about 0.67 seconds.
        /// </summary>
        void Update()
        {
            if (direction == 1)
            {
                if (scrollableArea.Value < scrollableAreaValueTarget)
                {
                    scrollableArea.Value += speed * Time.deltaTime;
                    if (scrollableArea.Value >= scrollableAreaValueTarget)
                    {
                        direction = -1;
                    }
                }
            }
            if (direction == 0)
            {
                if (scrollableArea.Value > scrollableAreaValueTarget)
                {
                    scrollableArea.Value -= speed * Time.deltaTime;
                    if (scrollableArea.Value <= scrollableAreaValueTarget)
                    {
                        direction = -1;
                    }
                }
            }
        }

        public void ShowRewardedVideoInShop()
        {
            AdsController.instance.RequestRewardedVideo(VideoAdsType.FreeCoins, null, 125);
        }
    }

}
