/*
 * Builds an on-screen character from prefab sets. CraeteDict fills one dictionary per clothing
 * slot from the man or woman arrays of a CustomizationLibrary. Each Show method removes the slot's
 * current clone and instantiates the prefab for the requested enum value under this transform,
 * then applies sort layer and order. The color methods rename child sprites on both the stored
 * prefabs and the active clones. CraeteDict must run before the Show methods, because while the
 * dictionaries are empty a Show call only removes the current item.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Tarneeb.Enums;

namespace Tarneeb.Customization
{
	public class ShowPlayersCustomization: MonoBehaviour
	{
		[SerializeField]
		protected bool Man;
		[SerializeField]
		protected GameObject Body;
		[SerializeField]
		private CustomizationLibrary customizationLibrary;
		[SerializeField]
		private SortLayers _layer;
		[SerializeField]
		private int _order;
		[SerializeField]
		private bool _dontApplyLayerAllitems;
		[SerializeField]
		private bool _dontApplyLayerBody;

		/// <summary>
		/// The clone currently shown in each slot; it belongs to this object and is destroyed when
		/// the slot changes.
		/// </summary>
		private GameObject activeHair;
		private GameObject activeFace;
		private GameObject activeTop;
		private GameObject activeBottom;
		private GameObject activeShoes;
		private GameObject activeAccessories;

		/// <summary>
		/// Keys are enum values cast from array indices, so the library's array order has to match
		/// the enum order.
		/// </summary>
		private IDictionary<Hairs, GameObject> HairDict = new Dictionary<Hairs, GameObject>();
		private IDictionary<Faces, GameObject> FacesDict = new Dictionary<Faces, GameObject>();
		private IDictionary<Top, GameObject> TopDict = new Dictionary<Top, GameObject>();
		private IDictionary<Bottom, GameObject> BottomDict = new Dictionary<Bottom, GameObject>();
		private IDictionary<Shoes, GameObject> ShoesDict = new Dictionary<Shoes, GameObject>();
		private IDictionary<Accessories, GameObject> AccessoriesDict = new Dictionary<Accessories, GameObject>();

		/// <summary>
		/// Tops that hide a woman's bottom.
		/// </summary>
		private IList<Top> NoBottomTop = new List<Top> {Top.T2, Top.T3, Top.T4, Top.T9, Top.T10, Top.T24};
		private Top CurrentTopForShow = Top.None;

		void OnEnable()
		{
			// The tag lookup runs only when no library was assigned in the inspector.
			if (!customizationLibrary)
				customizationLibrary = GameObject.FindGameObjectWithTag("CustomizationLibrary").GetComponent<CustomizationLibrary>();
		}

		/// <summary>
		/// Sets layer and order only on direct children that carry a tk2dSprite; deeper descendants
		/// keep their settings.
		/// </summary>
		private void ChangeOrderLayer(GameObject obj)
		{
			if (!obj ||  _dontApplyLayerAllitems)
				return;
			for(int i = 0; i < obj.transform.childCount; i++)
			{
				Transform child = obj.transform.GetChild(i);
				if (!child || !child.GetComponent<tk2dSprite>())
					continue;
				SortLayersChange.ChangeTk2DSpriteLayer(child.GetComponent<tk2dSprite>(), _layer);
				SortLayersChange.ChangeTk2DSpriteOrder(child.GetComponent<tk2dSprite>(), _order);
			}
		}

		#region Show Changes

		protected void ShowHair(Hairs hairs)
		{
			PutTrueTransform(ref activeHair, hairs, HairDict);
		}

		protected void ShowFace(Faces faces)
		{
			PutTrueTransform(ref activeFace, faces, FacesDict);
		}

		protected void ShowTop(Top top)
		{
			PutTrueTransform(ref activeTop, top, TopDict);
			CurrentTopForShow = top;
			// The bottom is checked again only when one is shown, so changing the top can hide or
			// restore it.
			if(activeBottom != null && !Man)
				CheckToShowBottom();
		}

		protected void ShowBottom(Bottom bottom)
		{
			PutTrueTransform(ref activeBottom, bottom, BottomDict);
			if(!Man)
				CheckToShowBottom();
			else
			if (activeBottom != null)
				activeBottom.transform.localScale = Vector3.one;
		}

		protected void ShowShoes(Shoes shoes)
		{
			PutTrueTransform(ref activeShoes, shoes, ShoesDict);
		}

		protected void ShowAccessories(Accessories accessories)
		{
			PutTrueTransform(ref activeAccessories, accessories, AccessoriesDict);
		}

		/// <summary>
		/// Hides the bottom by zero scale rather than destroying it. With T3 as the top the bottom
		/// gets scale zero; with T5 it is restored to one.
		/// </summary>
		private void CheckToShowBottom()
		{
			if (activeBottom == null)
				return;
			foreach (Top item in NoBottomTop)
			{
				if(CurrentTopForShow == item)
				{
					activeBottom.transform.localScale = Vector3.zero;
					return;
				}
			}
			activeBottom.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Removes the old clone for the slot, then clones the prefab stored for the key. A missing
		/// key or a null prefab leaves the slot empty.
		/// </summary>
		private void PutTrueTransform<T>(ref GameObject go, T customizeType, IDictionary<T, GameObject> dict)
		{
			DestroyOld(go);
			if (dict.Count == 0 || !dict.ContainsKey(customizeType) || dict[customizeType] == null)
				return;
			// The value named None clears the slot and creates nothing.
			if (customizeType.ToString() != "None")
			{
				go = Instantiate(dict[customizeType]);
				go.transform.parent = transform;
				// Copies the prefab's local offset so the item sits in the right place relative to
				// this parent.
				go.transform.localPosition = dict[customizeType].transform.localPosition;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				// A clone whose name starts with H gets per-child order: front 4, back or Back 0,
				// other children unchanged. All of its children get _layer, even when
				// _dontApplyLayerAllitems is set. Every other item goes through ChangeOrderLayer.
				if(go.name.Substring(0,1) != "H")
					ChangeOrderLayer(go);
                else 
                    for (int z = 0; z < go.transform.childCount; z++)
                    {
                        if (go.transform.GetChild(z).name == "front")
                        {
                            SortLayersChange.ChangeTk2DSpriteOrder(go.transform.GetChild(z).GetComponent<tk2dSprite>(), 4);
                        }
                        else if (go.transform.GetChild(z).name == "back" || go.transform.GetChild(z).name=="Back")
                        {
                            SortLayersChange.ChangeTk2DSpriteOrder(go.transform.GetChild(z).GetComponent<tk2dSprite>(), 0);
                        }
                        SortLayersChange.ChangeTk2DSpriteLayer(go.transform.GetChild(z).GetComponent<tk2dSprite>(), _layer);
                    }
                }
		}


		/// <summary>
		/// Recolors every stored prefab as well as the active clone, so later clones already carry
		/// the new color.
		/// </summary>
		protected void NewHairCoolor(HairsColors hc)
		{
			string key = GetHairColor(hc);
			foreach (GameObject go in HairDict.Values)
			{
				ChangeColor(go, key);
			}
			ChangeColor(activeHair, key);
		}

		/// <summary>
		/// Body color applies to the face prefabs, the Body object and the active face. Layer and
		/// order are reapplied unless _dontApplyLayerBody is set.
		/// </summary>
		protected void NewBodyCoolor(BodyColors bc)
		{
			string key = GetBodyColor(bc);
			foreach (GameObject go in FacesDict.Values)
			{
				ChangeColor(go, key);
				if(!_dontApplyLayerBody)
					ChangeOrderLayer(go);	
			}
			ChangeColor(Body, key);
			if(!_dontApplyLayerBody)
				ChangeOrderLayer(Body);
			ChangeColor(activeFace, key);
		}

		/// <summary>
		/// Unlisted values fall back to the same code as HC1.
		/// </summary>
		private string GetHairColor(HairsColors hc)
		{
			switch (hc)
			{
				case HairsColors.HC1:
					return "D";
				case HairsColors.HC2:
					return "B";
				case HairsColors.HC3:
					return "N";
				case HairsColors.HC4:
					return "O";
				case HairsColors.HC5:
					return "R";
				case HairsColors.HC6:
					return "W";
				default:
					return "D";
			}
		}

		/// <summary>
		/// Unlisted values fall back to the same code as BC1.
		/// </summary>
		private string GetBodyColor(BodyColors bc)
		{
			switch (bc)
			{
				case BodyColors.BC1:
					return "V";
				case BodyColors.BC2:
					return "Y";
				case BodyColors.BC3:
					return "P";
				case BodyColors.BC4:
					return "B";
				case BodyColors.BC5:
					return "D";
				case BodyColors.BC6:
					return "N";
				default:
					return "V";
			}
		}

		/// <summary>
		/// Replaces the second character of each direct child's sprite name with the key, so a
		/// sprite named xAy with key B becomes xBy. Names need at least two characters.
		/// </summary>
		private void ChangeColor(GameObject go, string key)
		{
			if (go == null || key == null)
				return;
			for(int i = 0; i < go.transform.childCount; i++)
			{
				tk2dSprite sprite = go.transform.GetChild(i).GetComponent<tk2dSprite>();
				if(sprite != null)
				{
					string spriteName = sprite.CurrentSprite.name;
					sprite.SetSprite(spriteName.Remove(1,1).Insert(1, key));
				}
			}
		}

		#endregion

		#region Work wirh Dictionary

		protected void DestroyOld(GameObject go)
		{
			if (go != null)
				Destroy(go);
		}

		/// <summary>
		/// Runs once per object: a filled HairDict makes later calls return at once. Needs
		/// customizationLibrary to be set already.
		/// </summary>
		protected void CraeteDict()
		{
			if (HairDict.Count != 0)
				return;
			GameObject[] hairs, faces, top, bottom, shoes, accessories;
			if (Man)
			{
				hairs = customizationLibrary.GetAllManHairs();
				faces = customizationLibrary.GetAllManFace();
				top = customizationLibrary.GetAllManTop();
				bottom = customizationLibrary.GetAllManBottom();
				shoes = customizationLibrary.GetAllManShoes();
				accessories = customizationLibrary.GetAllManAccessories();
			}
			else
			{
				hairs = customizationLibrary.GetAllWomanHairs();
				faces = customizationLibrary.GetAllWomanFace();
				top = customizationLibrary.GetAllWomanTop();
				bottom = customizationLibrary.GetAllWomanBottom();
				shoes = customizationLibrary.GetAllWomanShoes();
				accessories = customizationLibrary.GetAllWomanAccessories();
			}
			for (int i = 0; i < hairs.Length; i++)
				HairDict.Add((Hairs)i, hairs[i]);
			for (int i = 0; i < faces.Length; i++)
				FacesDict.Add((Faces)i, faces[i]);
			for (int i = 0; i < top.Length; i++)
				TopDict.Add((Top)i, top[i]);
			for (int i = 0; i < bottom.Length; i++)
				BottomDict.Add((Bottom)i, bottom[i]);
			for (int i = 0; i < shoes.Length; i++)
				ShoesDict.Add((Shoes)i, shoes[i]);
			// Accessories are offset by one. With four prefabs, keys 1, 2 and 3 get elements 0, 1
			// and 2.
			for (int i = 1; i < accessories.Length; i++)
				AccessoriesDict.Add((Accessories)i, accessories[i-1]);
		}

		#endregion
	}
}
