/*
 * Keeps a clipped XP bar and level label in step with the player's experience. Start subscribes
 * Recheck to PlayerData's ExpChange event and runs it once, and OnDestroy removes the handler.
 * Each recheck sets the bar fill to the share of the current level's XP span already earned, using
 * the cumulative thresholds in XpforLV, and redraws the level text.
 */
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;

namespace Tarneeb.MainMenu.Bar
{
	public class XPBarMove : MonoBehaviour
	{
		#region Components
		[SerializeField] private tk2dClippedSprite m_XPBar;
		[SerializeField] private TextMeshLocalization m_LvlText;
		#endregion

		#region Private variables
		/// <summary>
		/// Cumulative XP needed to reach each level, indexed by level; the span of level n is
		/// XpforLV[n+1] - XpforLV[n].
		/// </summary>
		private IList<int> XpforLV = new List<int> { 0, 10, 22, 36, 52, 70, 90, 112, 137, 165, 196, 230, 267, 308, 353, 402, 455,
			512, 576, 647, 725,810, 902, 1004, 1116, 1238, 1370, 1512, 1667, 1835, 2016, 2210, 2417, 2640, 2879, 3134, 3405, 3692,
			3997, 4320, 4661, 5020, 5397, 5795, 6214, 6654, 7115, 7597, 8100, 8624, 9169,};
		#endregion
		private void Start()
		{
			PlayerData.Instance.ExpChange += Recheck;
			Recheck(0);
		}

		private void OnDestroy()
		{
			PlayerData.Instance.ExpChange -= Recheck;
		}

		private void Recheck(int i)
		{
			RecheckBar();
			RecheckText();
		}
		#region Bar
		private void RecheckBar()
		{
			float per;
			float haveXp = HaveXpOnThisLVL();
			float needXp = NeedXp();
			// Example: level 3 with 40 XP gives have = 40 - 36 = 4 and need = 52 - 36 = 16, so per
			// = 0.25 and a quarter of the bar shows.
			per = haveXp / needXp;
			m_XPBar.ClipRect = new Rect(0, 0, per, 1);
		}
		#endregion

		#region Text
		private void RecheckText()
		{
			m_LvlText.SetText(TextKeys.MM1, PlayerData.Instance.GetLVL(), string.Empty);
		}
		#endregion

		#region Helpers
		private int HaveXpOnThisLVL()
		{
			// At the last listed level or beyond, total XP is returned instead of XP above the
			// threshold.
			if (PlayerData.Instance.GetLVL() < XpforLV.Count - 1)
			{
				return PlayerData.Instance.GetXP() - XpforLV[PlayerData.Instance.GetLVL()];
			}
			else
			{
				return PlayerData.Instance.GetXP();
			}
		}

		private float NeedXp()
		{
			int index = PlayerData.Instance.GetLVL();
			if (index < XpforLV.Count - 1)
			{
				return XpforLV[index + 1] - XpforLV[index];
			}
			else
			{
				// Past the table, the last cumulative threshold serves as the divisor.
				return XpforLV[XpforLV.Count-1];
			}
		}
		#endregion
	}
}
