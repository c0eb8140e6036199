/*
 * Drives one seat at the card table. PeepId picks the seat in the current challenge data, and
 * Awake reads that seat's player id and then sets up name, outfit and booster, so the challenge
 * data must already hold the seated players. Bots and players without stored customization get
 * randomized names and outfits, with fixed ones for seat 2 of the basic tutorial. On each NewData
 * from the base class it shows this player's bid, reveals the tarneeb suit for the top bidder once
 * play starts, and runs a turn timer; NewRound undoes the tarneeb display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using Tarneeb.ActionPhase.UI;
using Tarneeb.Constant;
using Tarneeb.Customization;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
	public class Player : ActionPhaseBase
	{
		/// <summary>
		/// Seat index, 0 for the local player, as numbered by CurrentChallengeDataParser.
		/// </summary>
		public int PeepId;

		[SerializeField]
		private TextMeshLocalization Name;
		[SerializeField]
		private GameObject Tarneeb;
		[SerializeField]
		private Animation InfoFon;
		[SerializeField]
		private ActionPhaseBoosters ShowBoosters;
		[SerializeField]
		private PlayersChatShow Chat;
		[SerializeField]
		private PowerUpAnimController PowerUpAnim;
		[SerializeField]
		private SelectPlayersPrefabActionPhase Customization;
		/// <summary>
		/// Two turn timers: index 0 is shown while this player holds the tarneeb, index 1
		/// otherwise.
		/// </summary>
		[SerializeField]
		private tk2dSpriteAnimator[] anim;
		[SerializeField]
		private GameObject m_CardOnHend;

		/// <summary>
		/// Reset to -1 each round and set only when the bids map has an entry for this player.
		/// </summary>
		private int myBid;
		private bool iTarneeb;

		private string playerId;
		private int sex;
		private string myName;
		private GSData customozationData;


		void Awake()
		{
			playerId = TarneebChallengeData().GetPlayerId(PeepId);
			Tarneeb.SetActive(false);
			iTarneeb = false;
			NewRound();
			ShowNameAndSex();
			ShowClothes();
			ShowBooster();
		}

		private void ShowNameAndSex()
		{
			myName = TarneebChallengeData().GetPlayerName(PeepId);

			// Only bots get a random sex here, with a name drawn from the list for that sex; for
			// real players sex keeps its default 0 in this method.
			if (GameData.Instance.GetBotsId().Contains(playerId))
			{
				if (TarneebChallengeData().GetChallengeShortCode() == GameTables.basicTutorial && PeepId == 2) { sex = 0; myName = "SIRINE"; }
				else
				{
					sex = UnityEngine.Random.Range(0, 2);
					IList<string> names = sex == 1 ? GameData.Instance.TempNameForMan : GameData.Instance.TempNameForWoman;
					myName = names[UnityEngine.Random.Range(0, names.Count)];
				}
			}
			Name.SetString(myName.ToUpper(), true);
		}

		private void ShowBooster()
		{
			if (playerId == PlayerData.Instance.GetId())
			{
				Boosters myBooster = PlayerData.Instance.GetBooster();
				if (myBooster != Boosters.None) { ShowBoosters.ShowBooster(myBooster); }
			}
			else
			{
				// Other players show a booster with a 1 in 5 chance, picked by a random index over
				// all Boosters values.
				if (UnityEngine.Random.Range(0, 5) == 0) { ShowBoosters.ShowBooster((Boosters)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Boosters)).Length)); }
			}
		}

		private void ShowClothes()
		{
			customozationData = TarneebChallengeData().GetCustomizationData(playerId);
			// Random or fixed outfits are used for bots and for any player whose start message
			// carried no customization data.
			if (GameData.Instance.GetBotsId().Contains(playerId) || customozationData == null)
			{
				if (TarneebChallengeData().GetChallengeShortCode() == GameTables.basicTutorial && PeepId == 2)
				{
					Customization.ShowPlayerCustomization(sex, Hairs.H1, Faces.F2, Top.T7, Bottom.B1, Shoes.S1, Accessories.A2, HairsColors.HC1, BodyColors.BC2);
				}
				else
				{
					Customization.ShowPlayerCustomization(
						sex,
						(Hairs)GetRandomClothig(Enum.GetNames(typeof(Hairs)).Length),
						(Faces)GetRandomClothig(Enum.GetNames(typeof(Faces)).Length),
						(Top)GetRandomClothig(Enum.GetNames(typeof(Top)).Length),
						(Bottom)GetRandomClothig(Enum.GetNames(typeof(Bottom)).Length),
						(Shoes)GetRandomClothig(Enum.GetNames(typeof(Shoes)).Length),
						(Accessories)GetRandomClothig(Enum.GetNames(typeof(Accessories)).Length),
						(HairsColors)GetRandomClothig(Enum.GetNames(typeof(HairsColors)).Length),
						(BodyColors)GetRandomClothig(Enum.GetNames(typeof(BodyColors)).Length)
					);
				}
			}
			else
			{
				GSData clothes = customozationData.GetGSData("clothes");
				Customization.ShowPlayerCustomization(
					(int)customozationData.GetInt("sex"),
					EnumHelper.GetEnumFromString<Hairs>(clothes.GetString("hair")),
					EnumHelper.GetEnumFromString<Faces>(clothes.GetString("face")),
					EnumHelper.GetEnumFromString<Top>(clothes.GetString("top")),
					EnumHelper.GetEnumFromString<Bottom>(clothes.GetString("bottom")),
					EnumHelper.GetEnumFromString<Shoes>(clothes.GetString("shoes")),
					EnumHelper.GetEnumFromString<Accessories>(clothes.GetString("accessory")),
					EnumHelper.GetEnumFromString<HairsColors>(clothes.GetString("hairColor")),
					EnumHelper.GetEnumFromString<BodyColors>(clothes.GetString("bodyColor"))
				);
			}
		}

		/// <summary>
		/// The int overload of Random.Range excludes its upper bound, so this returns 0 through
		/// max-2; with max 5 it yields 0 to 3.
		/// </summary>
		private int GetRandomClothig(int max) { return UnityEngine.Random.Range(0, max - 1); }

		protected override void MyStart()
		{
			anim[0].gameObject.SetActive(false);
			anim[1].gameObject.SetActive(false);
			InfoFon.transform.localScale = new Vector3(1, 0.5F, 1);
		}

		protected override void NewRound()
		{
			// Plays the background clip forward to undo the reversed play started in TarneebData,
			// and hides the suit marker.
			if (iTarneeb)
			{
				InfoFon[Const.AnimChangeFonForTarnib].speed = 1;
				InfoFon.Play(Const.AnimChangeFonForTarnib);
				Tarneeb.gameObject.SetActive(false);
			}
			myBid = -1;
			iTarneeb = false;
		}

		protected override void NewData()
		{
			string gameState = TarneebChallengeData().GetGameState();
			if (gameState == Const.StateBidding || gameState == Const.StateTarneeb)
			{
				BiddingData(TarneebChallengeData().GetAllBids());
				if (gameState == Const.StateTarneeb) { StartCoroutine(Chat.DestroyMessage(2)); }
			}

			// The iTarneeb guard makes the suit reveal happen once per round even though NewData
			// runs on every table update.
			if (gameState == Const.StateGamePlay && TarneebChallengeData().GetIdTopBid() == playerId && !iTarneeb)
			{
				TarneebData(TarneebChallengeData().GetTarneebSuit());
			}

			// On this player's turn, with the table not full, the matching timer restarts from
			// frame 0 on each update; otherwise both timers are hidden.
			if (TarneebChallengeData().GetCurrentPlayer() == playerId && !TarneebChallengeData().GetTableFull())
			{
				anim[0].gameObject.SetActive(iTarneeb);
				anim[0].Stop(); anim[0].PlayFrom("A_Timer", 0);
				anim[1].gameObject.SetActive(!iTarneeb);
				anim[1].Stop(); anim[1].PlayFrom("A_Timer", 0);
			}
			else
			{
				anim[0].gameObject.SetActive(false);
				anim[1].gameObject.SetActive(false);
			}
		}

		private void BiddingData(GSData data)
		{
			// A missing bid leaves the previous value and the chat untouched.
			if (!data.GetInt(playerId).HasValue) { return; }
			myBid = (int)data.GetInt(playerId);

			Chat.ShowBid(myBid, PeepId);
		}

		public void TarneebData(string tarneeb)
		{
			iTarneeb = true;
			// Runs the clip in reverse from its last frame; NewRound later plays it forward again.
			InfoFon[Const.AnimChangeFonForTarnib].speed = -1;
			InfoFon[Const.AnimChangeFonForTarnib].time = InfoFon[Const.AnimChangeFonForTarnib].length;
			InfoFon.Play(Const.AnimChangeFonForTarnib);
			StartCoroutine(ShowTarneeb(tarneeb));
		}

		private IEnumerator ShowTarneeb(string tarneeb)
		{
			// Waits 0.4 seconds before showing the suit sprite, named Const.Tarneeb followed by
			// the suit string, then marks matching cards in hand as gold.
			yield return new WaitForSeconds(0.4F);
			Tarneeb.SetActive(true);
			Tarneeb.transform.FindChild("Tarneeb").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}{1}", Const.Tarneeb, tarneeb));
			RecheckGold(tarneeb);
		}

		private void RecheckGold(string tarneeb)
		{
			IList<Card> listOfCards = m_CardOnHend.GetComponentsInChildren<Card>();
			foreach (Card card in listOfCards) { card.CheckGoldCard(tarneeb); }
		}

		public string GetName() { return myName; }

		public string GetId()
		{
			return playerId;
		}

	}
}
