/*
 * Fills one leaderboard row with rank, name, trophies and a country flag, and shows a highlight
 * background when asked.
 */
using UnityEngine;
using Tarneeb.Enums;
using Tarneeb.Data;
using Tarneeb.Utils;
using Tarneeb.Localization;
namespace Tarneeb.MainMenu
{
	public class LeaderboardItem : MonoBehaviour
	{
		#region Components
		[SerializeField] private TextMeshLocalization plase, trophies, nickname;
		[SerializeField] private GameObject myBG;
		[SerializeField] private tk2dSprite country;
		#endregion

		#region Public variables
		/// <summary>
		/// Rank last passed to SetData; zero until then.
		/// </summary>
		public int Place { get { return _plase; } }
		#endregion

		#region Private variables
		private int _plase;
		#endregion

		#region SetData
		public void SetData(int plase, string name, string country, int trophies, bool state)
		{
			_plase = plase;
			this.plase.SetString(plase, false);
			nickname.SetString(name, true);
			this.trophies.SetString(trophies, false);
			// The country string is parsed to the Country enum; if it resolves to None the flag
			// object is hidden, otherwise the raw string is used as the sprite name.
			if (country.GetEnumFromString<Country>() != Country.None)
			{
				this.country.SetSprite(country);
			}
			else { this.country.gameObject.SetActive(false); }
			SetNameColor(name);
			// state alone decides the highlight, independent of the name match in SetNameColor.
			myBG.SetActive(state);
		}

		private void SetNameColor(string name)
		{
			// Goes further only for the row whose name equals the local player's name.
			if (name != PlayerData.Instance.GetName()) return;
			foreach (TMPro.TextMeshPro txt in gameObject.GetComponentsInChildren<TMPro.TextMeshPro>())
			{
			}
		}
		#endregion
	}
}
