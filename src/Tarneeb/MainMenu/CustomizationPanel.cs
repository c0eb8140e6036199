/*
 * Builds the scrollable customization grid. On enable it loads each category's keys from game data
 * and shows hairs for the player's current sex. The toggle group index chooses which list
 * ChangeScrolBar shows. ShowNewBar destroys the previous clones and clones the man, woman or
 * booster template into two columns, handing each clone its id. A sex change rebuilds hairs if tab
 * 0 is selected, and otherwise only sets the index back to 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Tutorial;
using Tarneeb.Utils;
using UnityEngine.SceneManagement;

namespace Tarneeb.MainMenu
{
	public class CustomizationPanel : MonoBehaviour {
		[SerializeField]
		private GameObject ManItem;
		[SerializeField]
		private GameObject WomanItem;
		[SerializeField]
		private GameObject BoosterItem;
		[SerializeField]
		private GameObject Content;
		[SerializeField]
		private tk2dUIToggleButtonGroup Panel;
		[SerializeField]
		private tk2dUIScrollableArea ScrolArea;
		[SerializeField]
		private BoxCollider BoostersButton;

		/// <summary>
		/// Raised by ShowNewBar with true when the shown list holds boosters, and false otherwise.
		/// </summary>
		public static Action<bool> BoosterInfoShow;
		private bool _canShow;
		private const float ScrolAreaOneContentLenght = 2.2f;
		private const float SpaceY = 2.15f;
		private const float SpaceX = 2.15f;
		private int _spaceCounter;

		private Hairs[] HairsList;
		private Faces[] FacesList;
		private Top[] TopList;
		private Bottom[] BottomList;
		private Shoes[] ShoesList;
		private Accessories[] AccessoriesList;
		private Boosters[] BoostersList;
		private object CurrentArray;

		/// <summary>
		/// ShowNewBar destroys the clones in this list before adding the new ones.
		/// </summary>
		private List<GameObject> _aciveItem = new List<GameObject>();

		private void Start()
		{
			// Turning off the collider disables the booster tab in the scene named
			// "CreateCharacters".
			if (SceneManager.GetActiveScene ().name == "CreateCharacters") {
				BoostersButton.enabled = false;
			}
		}

		/// <summary>
		/// On enable.
		/// </summary>
		private void OnEnable()
		{
			
			PlayerData.Instance.SexChange += ChangeIcons;

			HairsList = GameData.Instance.GetHairsKeys ();
			FacesList = GameData.Instance.GetFaceKeys ();
			TopList = GameData.Instance.GetTopKeys ();
			BottomList = GameData.Instance.GetBottomKeys ();
			ShoesList = GameData.Instance.GetShoesKeys ();
			AccessoriesList =GameData.Instance.GetAccessoriesKeys ();
			BoostersList = GameData.Instance.GetBoostersKeys ();
			_canShow = true;
			// Setting tab 0 and building hairs directly keeps the shown list in line with the
			// selected tab.
			Panel.SelectedIndex = 0;
			ShowNewBar (HairsList, PlayerData.Instance.GetSex ());
			if (TutorialOne.instance == null) {
				return;
			}
			// Swipe scrolling is off while the tutorial's customize check returns true. Without a
			// tutorial instance the setting is left as it was.
			ScrolArea.allowSwipeScrolling = !TutorialOne.instance.ChekCustomize ();
		}

		/// <summary>
		/// Raises the disable event.
		/// </summary>
		private void OnDisable()
		{
			
			PlayerData.Instance.SexChange -= ChangeIcons;
		}

		/// <summary>
		/// Changes the icons.
		/// </summary>
		/// <param name="sex">Sex.</param>
		private void ChangeIcons(int sex)
		{
			if (Panel.SelectedIndex == 0) {
				ShowNewBar (HairsList, sex);
			} else {
				Panel.SelectedIndex = 0;
			}

		}

		/// <summary>
		/// Shows the new bar.
		/// </summary>
		private void ShowNewBar<T>(IList<T> array,int sex)
		{
			if (!_canShow) {
				return;
			}

			// An empty list throws on array[0] before any clone is built.
			ActionHelper.CallAction (BoosterInfoShow, (array [0].GetType () == typeof(Boosters)));

			GameObject clon;
			// Sex 1 uses the man template and 0 the woman template. Any other value, such as the
			// -1 passed for boosters, uses the booster template.
			switch (sex) {
			case 1:
				clon = ManItem;
				break;
			case 0:
				clon = WomanItem;
				break;
			default:
				clon = BoosterItem;
				break;
			}

			_spaceCounter = 0;
			// The template is activated so its clones start active, then deactivated at the end so
			// only the clones show.
			clon.SetActive (true);
			// The first 10 items add no content length, and the rest are rounded up to an even
			// count. For example, 15 items gives 5, rounded up to 6, so the length is 2.2*6/2 =
			// 6.6.
			var count = array.Count-10;
			if ((count%2)!=0) {
				count=count+1;
			}
			ScrolArea.ContentLength = ScrolAreaOneContentLenght * count/2;

			foreach (var go in _aciveItem) {
				Destroy (go);
			}

			var y = clon.transform.localPosition.y;
			var x = clon.transform.localPosition.x;
			var z = clon.transform.localPosition.z;

			for (int i = 0; i < array.Count; i++) {
				var item = Instantiate (clon);
				item.transform.parent = Content.transform;
				// Even indices go in the left column and odd ones SpaceX to the right. The row
				// counter advances after each odd index, so items 0 and 1 share row 0, and items 2
				// and 3 sit 2.15 lower.
				if ((i%2)==0) {
					item.transform.localPosition = new Vector3 (x, y - _spaceCounter*SpaceY, z);
				} else {
					item.transform.localPosition = new Vector3 (x + SpaceX, y - _spaceCounter*SpaceY, z);
					_spaceCounter = _spaceCounter + 1;
				}
				// SetData receives the element typed as T, so the tile infers its category from
				// the enum type.
				item.GetComponent<CustomizationItem> ().SetData (array[i]);
				_aciveItem.Add (item);
			}

			clon.SetActive (false);


		}

		/// <summary>
		/// Changes the scrollbar.
		/// </summary>
		private void ChangeScrolBar()
		{
			// Tab order is 0 hairs, 1 faces, 2 top, 3 bottom, 4 accessories, 5 shoes and 6
			// boosters. Boosters pass -1 to select the booster template.
			switch (Panel.SelectedIndex) {
			case 0:
				ShowNewBar (HairsList,PlayerData.Instance.GetSex ());
				break;
			case 1:
				ShowNewBar (FacesList,PlayerData.Instance.GetSex ());
				break;
			case 2:
				ShowNewBar (TopList,PlayerData.Instance.GetSex ());
				break;
			case 3:
				ShowNewBar (BottomList,PlayerData.Instance.GetSex ());
				break;
			case 4:
				ShowNewBar (AccessoriesList,PlayerData.Instance.GetSex ());
				break;
			case 5:
				ShowNewBar (ShoesList,PlayerData.Instance.GetSex ());
				break;
			case 6:
				ShowNewBar (BoostersList,-1);
				break;
			}
			// The scroll returns to the top after each rebuild. The tutorial check waits 0.5
			// seconds before it reapplies the swipe setting.
			ScrolArea.Value = 0;
			StartCoroutine (CheckTutorialMask ());

		}

		private IEnumerator CheckTutorialMask()
		{
			yield return new WaitForSeconds (0.5f);
			if (TutorialOne.instance != null) {
				if (TutorialOne.instance.ChekCustomize()) {
					ScrolArea.allowSwipeScrolling = false;
				} else {
					ScrolArea.allowSwipeScrolling = true;
				}
			}
		}

		/// <summary>
		/// News the hairs color.
		/// </summary>
		/// <param name="id">Identifier.</param>
		private void NewHairsColor(string id)
		{
			// Hair colours are applied only once the player's level reaches the colour's unlock
			// level. Body colours below have no level check.
			if (PlayerData.Instance.GetLVL() >= GameData.Instance.GetOpenLvl(EnumHelper.GetEnumFromString<HairsColors> (id))) {
				PlayerCustomizationData.Instance.SetCurrentHairsColors (EnumHelper.GetEnumFromString<HairsColors> (id),true);
			}
		}

		/// <summary>
		/// News the body color.
		/// </summary>
		/// <param name="id">Identifier.</param>
		private void NewBodyColor(string id)
		{
			PlayerCustomizationData.Instance.SetCurrentBodyColors (EnumHelper.GetEnumFromString<BodyColors> (id),true);
		}
	}
}
