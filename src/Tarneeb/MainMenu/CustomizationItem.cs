/*
 * Drives one tile of the customization grid. SetData takes an enum id and derives a category code,
 * the unlock level and the icon from it. CheckBGImg then picks a background for wanted, currently
 * worn or plain items, and CheckMe shows a lock or price text. A click asks the player data to
 * apply the item or the wanted booster, fires the one-shot CallOnClik, then fires the static
 * ChangeBG so every enabled tile redraws.
 */
using System;
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Utils;
using Tarneeb.Localization;

namespace Tarneeb.MainMenu
{
	public class CustomizationItem : MonoBehaviour {
		[SerializeField]
		private TextMeshLocalization BlockText;
		[SerializeField]
		private tk2dSprite BlockIcon;
		[SerializeField]
		private tk2dSprite BG;

		/// <summary>
		/// Static, so setting it blocks clicks on every tile at once. ClikedMe still plays its
		/// sound before it tests this flag.
		/// </summary>
		public static bool Block=false;
		/// <summary>
		/// Shared by all instances; each enabled tile subscribes in OnEnable, so one click
		/// refreshes every visible tile.
		/// </summary>
		public static Action ChangeBG;
		public Action CallOnClik;
		/// <summary>
		/// Category code set by SetItemType: "H", "F", "T", "B", "S", "A", or "GB" for boosters. It
		/// stays unchanged if the id's type matches none of these.
		/// </summary>
		private string ItemType;
		private string Id;
		private int OpenLVL;
		/// <summary>
		/// Sprite names picked by CheckBGImg: BGSelect for the wanted item, BGInput for the current
		/// one, and BGStock otherwise.
		/// </summary>
		private const string BGInput = "BG21";
		private const string BGSelect = "BG20";
		private const string BGStock = "BG19";

		private void OnEnable()
		{
			// OnDisable removes the same handlers, since delegates built from the same method and
			// target compare equal.
			ChangeBG += new Action (CheckBGImg);
			PlayerCustomizationData.Instance.RemoveAll += new Action (CheckBGImg);
		}

		private void OnDisable()
		{
			ChangeBG -= new Action (CheckBGImg);
			PlayerCustomizationData.Instance.RemoveAll -= new Action (CheckBGImg);
		}

		/// <summary>
		/// Check BG iamge
		/// </summary>
		private void CheckBGImg()
		{
			// Clothing checks the wanted list before the current list, so an item in both gets the
			// selected background. Boosters compare the parsed id with the wanted booster first,
			// then with the active one.
			if (ItemType != "GB") {
				if (PlayerCustomizationData.Instance.CheckWantedtItems (Id)) {
					BG.SetSprite (BGSelect);
				} else if (PlayerCustomizationData.Instance.CheckCurrentItems (Id)) {
					BG.SetSprite (BGInput);
				} else {
					BG.SetSprite (BGStock);
				}
			} else {
				if (PlayerData.Instance.GetWantedBooster() == EnumHelper.GetEnumFromString<Boosters> (Id)) {
					BG.SetSprite (BGSelect);
				} else if (PlayerData.Instance.GetBooster() == EnumHelper.GetEnumFromString<Boosters> (Id)) {
					BG.SetSprite (BGInput);
				} else {
					BG.SetSprite (BGStock);
				}
			}

			// CheckMe runs after every background change, so the lock and price overlay follows
			// the same refresh.
			CheckMe ();
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void SetData<T>(T id)
		{
			// An id whose text is "None" leaves Id, OpenLVL, ItemType and the icon at their
			// previous or default values.
			if (id.ToString () == "None") {
				return;
			}

			Id = id.ToString ();
			OpenLVL = GameData.Instance.GetOpenLvl<T> (id);
			// The id text is used directly as the sprite name on the child object named "Icon".
			transform.Find ("Icon").GetComponent<tk2dSprite> ().SetSprite (Id);
			SetItemType (id);

			CheckBGImg ();
		}

		/// <summary>
		/// Checks me.
		/// </summary>
		private void CheckMe()
		{
			// Example: with OpenLVL 5 and player level 3, the lock icon and level text show. From
			// level 5 up the lock icon hides, and the text depends on ownership. In the unowned
			// case only the text is changed; its active state is left as it was.
			if (OpenLVL > PlayerData.Instance.GetLVL ()) {
				BlockIcon.gameObject.SetActive (true);
				BlockText.gameObject.SetActive (true);
				BlockText.SetText (TextKeys.cus10,OpenLVL,string.Empty);
			} else {
				if (CheckBought ()) {
					BlockIcon.gameObject.SetActive (false);
					BlockText.gameObject.SetActive (false);
				} else {
					BlockIcon.gameObject.SetActive (false);
					BlockText.SetText (TextKeys.st0);
				}
			}
		}

		/// <summary>
		/// Checks the bought.
		/// </summary>
		/// <returns><c>true</c>, if bought was checked, <c>false</c> otherwise.</returns>
		private bool CheckBought()
		{
			// Ownership is found by parsing Id back into its category's enum. Boosters and unknown
			// codes count as bought.
			switch (ItemType) {
			case "H":
				return PlayerCustomizationData.Instance.GetAllHairs ().Contains (EnumHelper.GetEnumFromString<Hairs> (Id));
			case "F":
				return PlayerCustomizationData.Instance.GetAllFaces ().Contains (EnumHelper.GetEnumFromString<Faces> (Id));
			case "T":
				return PlayerCustomizationData.Instance.GetAllTop ().Contains (EnumHelper.GetEnumFromString<Top> (Id));
			case "B":
				return PlayerCustomizationData.Instance.GetAllBottom ().Contains (EnumHelper.GetEnumFromString<Bottom> (Id));
			case "S":
				return PlayerCustomizationData.Instance.GetAllShoes ().Contains (EnumHelper.GetEnumFromString<Shoes> (Id));
			case "A":
				return PlayerCustomizationData.Instance.GetAllAccessories ().Contains (EnumHelper.GetEnumFromString<Accessories> (Id));
			case "GB":
				return true;
			default:
				return true;
			}
		}

		/// <summary>
		/// Clikeds the me.
		/// </summary>
		private void ClikedMe()
		{
			gameObject.GetComponent<AudioSource> ().Play (); 
			// Uses the same level rule as CheckMe: a tile becomes clickable once the player's
			// level equals OpenLVL.
			if (PlayerData.Instance.GetLVL () < OpenLVL || Block) {
				return;
			}
			switch (ItemType) {
			case "H":
				PlayerCustomizationData.Instance.SetHairs (EnumHelper.GetEnumFromString<Hairs> (Id),true);
				break;
			case "F":
				PlayerCustomizationData.Instance.SetCurrentFaces (EnumHelper.GetEnumFromString<Faces> (Id),true);
				break;
			case "T":
				PlayerCustomizationData.Instance.SetCurrentTop (EnumHelper.GetEnumFromString<Top> (Id),true);
				break;
			case "B":
				PlayerCustomizationData.Instance.SetCurrentBottom (EnumHelper.GetEnumFromString<Bottom> (Id),true);
				break;
			case "S":
				PlayerCustomizationData.Instance.SetCurrentShoes (EnumHelper.GetEnumFromString<Shoes> (Id),true);
				break;
			case "A":
				PlayerCustomizationData.Instance.SetCurrentAccessories (EnumHelper.GetEnumFromString<Accessories> (Id),true);
				break;
			case "GB":
				// Boosters pass the string Id directly rather than a parsed enum.
				PlayerData.Instance.SetWantedBooster (Id);
				break;
			}

			// CallOnClik is cleared after one call, so a handler set from outside fires only for
			// the next accepted click.
			ActionHelper.CallAction (CallOnClik);
			CallOnClik = null;
			ActionHelper.CallAction (ChangeBG);
		}

		/// <summary>
		/// Sets the type of the item.
		/// </summary>
		/// <param name="id">Identifier.</param>
		private void SetItemType<T>(T id)
		{
			// Compares the runtime type of the id against seven enum types; for any other type
			// ItemType is not changed.
			if (id.GetType() == typeof(Hairs)) {
				ItemType = "H";
			} else if (id.GetType() == typeof(Faces)) {
				ItemType = "F";
			} else if (id.GetType() == typeof(Top)) {
				ItemType = "T";
			} else if (id.GetType() == typeof(Bottom)) {
				ItemType = "B";
			} else if (id.GetType() == typeof(Shoes)) {
				ItemType = "S";
			} else if (id.GetType() == typeof(Accessories)) {
				ItemType = "A";
			} else if (id.GetType() == typeof(Boosters)) {
				ItemType = "GB";
			}
		}
	}
}
