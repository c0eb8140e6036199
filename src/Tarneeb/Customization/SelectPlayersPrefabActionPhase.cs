/*
 * Keeps at most one of two ShowPlayerInGame characters visible in the action phase.
 */
using Tarneeb.ActionPhase.Customization;
using UnityEngine;

namespace Tarneeb.Customization
{
    public class SelectPlayersPrefabActionPhase : MonoBehaviour
    {
        [SerializeField]
        ShowPlayerInGame ManChar, WomanChar;
        private ShowPlayerInGame CurrentChar;

        /// <summary>
        /// Deactivates both characters, then picks ManChar only when sex is 1. Any other value,
        /// such as 0 or 2, picks WomanChar. It activates that character and forwards all the
        /// values, including sex, which the rotation logic compares with the seat.
        /// </summary>
        public void ShowPlayerCustomization(int sex, Enums.Hairs hair, 
        Enums.Faces face, Enums.Top top, Enums.Bottom bottom, 
        Enums.Shoes shoes, Enums.Accessories accessories, Enums.HairsColors hairsColors, 
        Enums.BodyColors bodyColors)
        {

            ManChar.gameObject.SetActive(false);
            WomanChar.gameObject.SetActive(false);
            if (sex == 1)
            {
                CurrentChar = ManChar;
            }
            else
            {
                CurrentChar = WomanChar;
            }

            CurrentChar.gameObject.SetActive(true);
            CurrentChar.ShowClothingInActionPhase(sex, hair , face, top, bottom, shoes, accessories, hairsColors, bodyColors);
        }
    }
}
