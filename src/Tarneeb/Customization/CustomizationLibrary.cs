/*
 * Holds twelve inspector-assigned parent objects, one per sex and clothing category, and hands out
 * arrays of each parent's direct children. Each public getter builds its array on its first call
 * through GetAllChild and keeps it in the matching field. Later calls return that same array and
 * ignore any later change to the hierarchy. Because GetAllChild always leaves the parent inactive,
 * the first call to any getter also hides that category's parent object.
 */
using UnityEngine;

namespace Tarneeb.Customization
{
	public class CustomizationLibrary : MonoBehaviour {
		[SerializeField]
		private GameObject manHairs;
		[SerializeField]
		private GameObject manFace;
		[SerializeField]
		private GameObject manTop;
		[SerializeField]
		private GameObject manBottom;
		[SerializeField]
		private GameObject manShoes;
		[SerializeField]
		private GameObject manAccessories;

		[SerializeField]
		private GameObject womanHairs;
		[SerializeField]
		private GameObject womanFace;
		[SerializeField]
		private GameObject womanTop;
		[SerializeField]
		private GameObject womanBottom;
		[SerializeField]
		private GameObject womanShoes;
		[SerializeField]
		private GameObject womanAccessories;

		private GameObject[] allManHairs;
		private GameObject[] allManFace;
		private GameObject[] allManTop;
		private GameObject[] allManBottom;
		private GameObject[] allManShoes;
		private GameObject[] allManAccessories;

		private GameObject[] allWomanHairs;
		private GameObject[] allWomanFace;
		private GameObject[] allWomanTop;
		private GameObject[] allWomanBottom;
		private GameObject[] allWomanShoes;
		private GameObject[] allWomanAccessories;

		/// <summary>
		/// Activates the parent before reading its children and deactivates it afterwards, so the
		/// parent ends inactive whatever state it had before. Children are listed in transform
		/// order, so index i holds the i-th child. A parent with no children gives an empty array.
		/// </summary>
		private GameObject[] GetAllChild(GameObject go)
		{
			go.SetActive (true);
			var count = go.transform.childCount;
			var array = new GameObject[count];
			for (int i = 0; i < count; i++) {
				array [i] = go.transform.GetChild (i).gameObject;
			}
			go.SetActive (false);
			return array;
		}

		public GameObject[] GetAllManHairs()
		{
			// The null test is the only cache check, so an empty array from a childless parent is
			// still kept and not rebuilt. The same pattern repeats in every getter below.
			if (allManHairs == null) {
				allManHairs = GetAllChild (manHairs);
			}

			return allManHairs;
		}

		public GameObject[] GetAllManFace()
		{
			if (allManFace == null) {
				allManFace = GetAllChild (manFace);
			}

			return allManFace;
		}

		public GameObject[] GetAllManTop()
		{
			if (allManTop == null) {
				allManTop = GetAllChild (manTop);
			}

			return allManTop;
		}

		public GameObject[] GetAllManBottom()
		{
			if (allManBottom == null) {
				allManBottom = GetAllChild (manBottom);
			}

			return allManBottom;
		}

		public GameObject[] GetAllManShoes()
		{
			if (allManShoes == null) {
				allManShoes = GetAllChild (manShoes);
			}

			return allManShoes;
		}

		public GameObject[] GetAllManAccessories()
		{
			if (allManAccessories == null) {
				allManAccessories = GetAllChild (manAccessories);
			}

			return allManAccessories;
		}

		public GameObject[] GetAllWomanHairs()
		{
			if (allWomanHairs == null) {
				allWomanHairs = GetAllChild (womanHairs);
			}

			return allWomanHairs;
		}

		public GameObject[] GetAllWomanFace()
		{
			if (allWomanFace == null) {
				allWomanFace = GetAllChild (womanFace);
			}

			return allWomanFace;
		}

		public GameObject[] GetAllWomanTop()
		{
			if (allWomanTop == null) {
				allWomanTop = GetAllChild (womanTop);
			}

			return allWomanTop;
		}

		public GameObject[] GetAllWomanBottom()
		{
			if (allWomanBottom == null) {
				allWomanBottom = GetAllChild (womanBottom);
			}

			return allWomanBottom;
		}

		public GameObject[] GetAllWomanShoes()
		{
			if (allWomanShoes == null) {
				allWomanShoes = GetAllChild (womanShoes);
			}

			return allWomanShoes;
		}

		public GameObject[] GetAllWomanAccessories()
		{
			if (allWomanAccessories == null) {
				allWomanAccessories = GetAllChild (womanAccessories);
			}

			return allWomanAccessories;
		}
	}
}
