/*
 * Shows a friend's outfit and colours on this character, and hides the character again.
 */
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.Customization.Friends
{
    public class ShowFriendCustomization : ShowPlayersCustomization
    {
        /// <summary>
        /// Activates the object first, then runs CraeteDict before the Show and colour calls,
        /// following the same order as the action-phase version but without any rotation.
        /// </summary>
        public void ShowMe(Hairs hair, Faces face, Top top, Bottom bottom, Shoes shoes, Accessories accessories, HairsColors hairsColors, BodyColors bodyColors)
        {
            gameObject.SetActive(true);
            CraeteDict();
            ShowHair(hair);
            ShowFace(face);
            ShowTop(top);
            ShowBottom(bottom);
            ShowShoes(shoes);
            ShowAccessories(accessories);
            NewHairCoolor(hairsColors);
            NewBodyCoolor(bodyColors);
        }
        public void HideMe()
        {
            gameObject.SetActive(false);
        }

    }

}
