/*
 * Dresses the character in the action phase. The inherited CraeteDict runs before the Show and
 * colour calls, then the sibling RotationPlayerInActionPhase decides whether to turn the character
 * for its seat.
 */
using Tarneeb.Customization;
using Tarneeb.Enums;

namespace Tarneeb.ActionPhase.Customization
{
    public class ShowPlayerInGame : ShowPlayersCustomization
    {         
        
        public void ShowClothingInActionPhase(int sex,Hairs hair, Faces face, Top top, Bottom bottom, Shoes shoes,
         Accessories accessories, HairsColors hairsColors, BodyColors bodyColors)
        {
            CraeteDict();
            ShowHair(hair);
            ShowFace(face);
            ShowTop(top);
            ShowBottom(bottom);
            ShowShoes(shoes);
            ShowAccessories(accessories);
            NewHairCoolor(hairsColors);
            NewBodyCoolor(bodyColors);
            // GetComponent returns null if that component is not on the same GameObject, so this
            // line then throws.
            GetComponent<RotationPlayerInActionPhase>().RotationPlayer(sex);
        }
    }
}
