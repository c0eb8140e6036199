/*
 * One card in hand or on the table. A static Block flag is shared by all cards: it is set on start
 * and by every play. While it is set, a manual play (autoplay value "0") is ignored, but other
 * values go through. A play raises PlayedMe and moves the card to the table slot for the local
 * player's seat. It then either sends the move to the server, only for manual plays, or in the
 * basic tutorial advances the tutorial.
 */
using Tarneeb.ActionPhase.Animations;
using Tarneeb.Data;
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
	public class Card : ActionPhaseBase
	{
		public static System.Action<Card> PlayedMe;
		public static bool Block;

		[SerializeField]
		private tk2dSprite cardSprite;
		[SerializeField]
		private tk2dSprite cardSpriteGold;
		[SerializeField]
		private BoxCollider cardCollider;
		[SerializeField]
		private CardAnimation myAnimation;
		[SerializeField]
		private Transform[] cardPositionOnTable;

		[Space]
		[SerializeField]
		private tk2dSpriteCollectionData m_Cards;
		[SerializeField]
		private tk2dSpriteCollectionData m_GoldCards;

		private string CardId;
		private bool OnTable;

		public tk2dBaseSprite GetCurrentCard()
		{
			if (cardSprite.gameObject.activeSelf) { return cardSprite; }
			return cardSpriteGold;
		}

		protected override void MyStart()
		{
			if (!Block) { Block = true; }
		}

		public string GetMyID()
		{
			return CardId;
		}

		public void ShowMe(string id)
		{
			CardId = id;
			OnTable = false;
			gameObject.SetActive(true);
			cardSprite.scale = Vector3.one;
			cardSprite.GetComponent<tk2dSprite>().SetSprite(id);
		}

		public void DestroyMe()
		{
			Destroy(gameObject);
		}

		public void ChangeMe(bool state)
		{
			if (OnTable) { return; }
			cardCollider.enabled = state;
			cardSprite.color = state ? Color.white : Color.grey;
			cardSpriteGold.color = state ? Color.white : Color.grey;
		}

		public void CheckGoldCard(string tarneeb)
		{
			// A card is gold when the first character of its id equals the tarneeb suit string; it
			// then swaps to the gold sprite collection.
			if (CardId == null || tarneeb != CardId.Substring(0, 1)) { return; }
			cardSprite.gameObject.SetActive(false);
			cardSpriteGold.gameObject.SetActive(true);
			cardSpriteGold.SetSprite(CardId);
		}

		public void PlayCard(string autoplay)
		{
			if (Block && autoplay == "0") { return; }
			Block = true;
			OnTable = true;
			Utils.ActionHelper.CallAction(PlayedMe, this);
			myAnimation.PlayAnimation(cardPositionOnTable[TarneebChallengeData().GetPlayerPeerId(PlayerData.Instance.GetId())]);
			if (TarneebChallengeData().GetChallengeShortCode() != GameTables.basicTutorial)
			{
				if (autoplay != "0") { return; }
				TarneebServer().MakeTurn(CardId, null);
				return;
			}
			GameObject.FindGameObjectWithTag(Constant.Const.TagTutorial).GetComponent<TutorialBasic>().GetNextStep(true);
		}
	}
}
