/*
 * Shows the bid buttons only while the game is in the bidding state and it is the local player's
 * turn. Each update first disables and greys every button, then enables the ones for offered bids.
 * A pressed bid is sent to the server, or in the basic tutorial advances the tutorial instead.
 */
using System.Collections.Generic;
using Tarneeb.Constant;
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
	public class Bidding : ActionPhaseBase
	{
		[SerializeField]
		private GameObject[] Buttons;

		protected override void NewData()
		{
			SetBiddingData();
		}

		public void SetBiddingData()
		{
			IList<int> possibleBids = TarneebChallengeData().GetPossibleBids();
			string gameState = TarneebChallengeData().GetGameState();
			bool myTurn = TarneebChallengeData().GetMyTurn();


			if (gameState == Const.StateBidding && myTurn)
			{
				ChangePanelVisible(true);
				HideAll();
				// Starts at index 1, so the first offered bid never gets a button. A bid maps to
				// Buttons[bid - 7], so bids 8 and 9 enable Buttons[1] and Buttons[2].
				for (int i = 1; i < possibleBids.Count; i++) { ShowButton(possibleBids[i] - 7); }
			}
			else
			{
				ChangePanelVisible(false);
			}
		}

		private void ChangePanelVisible(bool visible)
		{
			gameObject.transform.GetChild(0).gameObject.SetActive(visible);
		}

		private void HideAll()
		{
			for (int i = 0; i < Buttons.Length; i++)
			{
				Buttons[i].GetComponent<BoxCollider>().enabled = false;
				Buttons[i].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(string.Format("NoBid{0}", i + 7));
			}
		}

		private void ShowButton(int buttonid)
		{
			Buttons[buttonid].GetComponent<BoxCollider>().enabled = true;
			Buttons[buttonid].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(string.Format("CanBid{0}", buttonid + 7));
		}

		private void PressBidding(string bidding)
		{
			if (TarneebChallengeData().GetChallengeShortCode() != GameTables.basicTutorial)
			{
				TarneebServer().SendBidding(int.Parse(bidding));
				ChangePanelVisible(false);
			}
			else
			{
				GameObject.FindGameObjectWithTag(Const.TagTutorial).GetComponent<TutorialBasic>().GetNextStep(true);
				ChangePanelVisible(false);
			}
		}
	}
}
