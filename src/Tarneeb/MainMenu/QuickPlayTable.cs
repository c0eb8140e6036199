/*
 * Drives a quick-play table entry in the main menu, built on ShowTable's shared fields and opening
 * hook. When opened it resets the online label, runs the inherited table check, then places the
 * title icon according to whether the On object is active. Finding a table first compares the
 * player's soft currency to the table's entry fee; if enough, a server search runs and a
 * successful reply opens the FindingPlayers window, otherwise the not-enough window is shown.
 */
using UnityEngine;
using Tarneeb.Enums;
using Tarneeb.Data;
using Tarneeb.Server;
using Tarneeb.Localization;

namespace Tarneeb.MainMenu
{
	public class QuickPlayTable : ShowTable
	{
		[SerializeField]
		private TextMeshLocalization Online;

		protected override void StartOpen()
		{
			CheckTableStatus();
		}

		#region FindTable
		public void StartFindTable()
		{
			// Equality passes, so a balance exactly equal to the fee is enough.
			if (PlayerData.Instance.GetSoftCurrency() >= GameData.Instance.GetTableEntryFee(TableKey))
			{
				ServerMultiplayer.Instance.FindTable(TableKey, CreateTableResponse);
			}
			else
				ShowNotWindow();
		}

		private void NoSwagPoints()
		{
			NoSwag();
		}

		private void CreateTableResponse(bool success)
		{
			// A failed search leaves the menu unchanged.
			if (success)
			{
				MM.OpenNewWindow(WindowsType.FindingPlayers);
			}
		}
		#endregion

		#region CheckTableStatus
		private void CheckTableStatus()
		{
			// "..." stands in as the online count until CheckTable or later code replaces it.
			Online.SetString("...", false);
			CheckTable();
			// Must run after CheckTable, since the position depends on the On state it leaves.
			ChangePositionForCreateTable(On.activeSelf);
		}

		/// <summary>
		/// Each table has its own icon height; the active layout sits exactly 1 unit higher than
		/// the inactive one, for example T1 at 3.7 instead of 2.7. A TableKey not listed keeps the
		/// origin.
		/// </summary>
		private void ChangePositionForCreateTable(bool on)
		{
			Vector3 pos = Vector3.zero;

			if (!on)
			{
				switch (TableKey)
				{
					case GameTables.T1:
						pos = new Vector3(0, 2.7f);
						break;
					case GameTables.T2:
						pos = new Vector3(0, 3.4f);
						break;
					case GameTables.T3:
						pos = new Vector3(0, 5.5f);
						break;
					case GameTables.T4:
						pos = new Vector3(0, 5.25f);
						break;
					case GameTables.T5:
						pos = new Vector3(0, 3.8f);
						break;
					case GameTables.T6:
						pos = new Vector3(0, 5.8f);
						break;
				}
			}
			else
			{
				switch (TableKey)
				{
					case GameTables.T1:
						pos = new Vector3(0, 3.7f);
						break;
					case GameTables.T2:
						pos = new Vector3(0, 4.4f);
						break;
					case GameTables.T3:
						pos = new Vector3(0, 6.5f);
						break;
					case GameTables.T4:
						pos = new Vector3(0, 6.25f);
						break;
					case GameTables.T5:
						pos = new Vector3(0, 4.8f);
						break;
					case GameTables.T6:
						pos = new Vector3(0, 6.8f);
						break;
				}
			}

			TitleIcon.transform.localPosition = pos;
		}
		#endregion

	}
}
