/*
 * Keeps a menu character in step with the player's saved customization. Start builds the
 * dictionaries once and then enables display. Each enable subscribes to the
 * PlayerCustomizationData change events and redraws every slot from the current selections.
 * Disable removes those subscriptions.
 */
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Customization;

namespace Tarneeb.MainMenu.Customization
{
	public class ShowPlayerInMenu: ShowPlayersCustomization
	{
		/// <summary>
		/// Stays false until Start has built the dictionaries, so an OnEnable before that does
		/// nothing. Start then calls OnEnable itself.
		/// </summary>
		private bool canShow;

		void Start()
		{
			CraeteDict();
			canShow = true;
			OnEnable();
		}

		void OnEnable()
		{
			if (!canShow)
				return;
			// Removes the handlers first so that repeated calls never register them twice.
			OnDisable();
			PlayerCustomizationData.Instance.NewHairs += ShowHair;
			PlayerCustomizationData.Instance.NewFace += ShowFace;
			PlayerCustomizationData.Instance.NewTop += ShowTop;
			PlayerCustomizationData.Instance.NewBottom += ShowBottom;
			PlayerCustomizationData.Instance.NewShoes += ShowShoes;
			PlayerCustomizationData.Instance.NewHairColor += NewHairCoolor;
			PlayerCustomizationData.Instance.NewBodyColor += NewBodyCoolor;
			PlayerCustomizationData.Instance.NewAccessories += ShowAccessories;

			// Colors are set before the items so the prefabs are recolored before they are cloned.
			NewHairCoolor(PlayerCustomizationData.Instance.GetCurrentHairsColors());
			NewBodyCoolor(PlayerCustomizationData.Instance.GetCurrentBodyColors());
			ShowHair(PlayerCustomizationData.Instance.GetSelectedHairs());
			ShowFace(PlayerCustomizationData.Instance.GetSelectedFaces());
			ShowTop(PlayerCustomizationData.Instance.GetSelectedTop());
			ShowBottom(PlayerCustomizationData.Instance.GetSeletedBottom());
			ShowShoes(PlayerCustomizationData.Instance.GetSelectedShoes());
			ShowAccessories(PlayerCustomizationData.Instance.GetSelectedAccessories());
		}

		void OnDisable()
		{
			PlayerCustomizationData.Instance.NewHairs -= ShowHair;
			PlayerCustomizationData.Instance.NewFace -= ShowFace;
			PlayerCustomizationData.Instance.NewTop -= ShowTop;
			PlayerCustomizationData.Instance.NewBottom -= ShowBottom;
			PlayerCustomizationData.Instance.NewShoes -= ShowShoes;
			PlayerCustomizationData.Instance.NewHairColor -= NewHairCoolor;
			PlayerCustomizationData.Instance.NewBodyColor -= NewBodyCoolor;
			PlayerCustomizationData.Instance.NewAccessories -= ShowAccessories;
		}
	}
}
