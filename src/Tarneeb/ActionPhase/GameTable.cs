/*
 * Mirrors the four seats' played cards from the challenge data onto table sprites, using the gold
 * sprite set when a card's suit is the trump suit. NewData walks the seats in index order and
 * shows or hides the sprites of every seat except the local one. The local player's card is
 * instead the Card object passed through Card.PlayedMe: SetMyCard parents it to the table, and
 * DestroyPlayerCard removes it once the data shows that seat empty. The static ForCardsOnTable
 * flag records whether all four seats hold a card, and CardsPanel reads it before unblocking
 * input.
 */
using Tarneeb.ActionPhase.UI;
using Tarneeb.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    public class GameTable : ActionPhaseBase
    {
        [SerializeField] private tk2dSprite[] cardOnTable;
        [SerializeField] private tk2dSprite[] goldCardOnTable;

        [HideInInspector] public Card Playercard;

        [SpaceAttribute]
        [SerializeField] private tk2dSpriteCollectionData m_Cards;
        [SerializeField] private tk2dSpriteCollectionData m_CardsGold;

        private const int CardsCount = 4;

        public static bool ForCardsOnTable = false;

        protected override void MyStart()
        {
            Card.PlayedMe += SetMyCard;
            ChangeCardActive(cardOnTable, false);
            ChangeCardActive(goldCardOnTable, false);
            DestroyPlayerCard();
        }

        private void ChangeCardActive(tk2dSprite[] arr, bool active)
        {
            foreach (var go in arr)
            {
                go.gameObject.SetActive(active);
            }
        }

        protected override void MyDestroy()
        {
            Card.PlayedMe -= SetMyCard;
        }

        protected override void NewData()
        {
            ShowCardsOnTable(TarneebChallengeData().GetCardsOnTable());
        }

        private void ShowCardsOnTable(GameSparks.Core.GSData data)
        {
            int cardsOnTableCount = 0;
            for (int i = 0; i < CardsCount; i++)
            {
                if (ShowCard(data.GetString(TarneebChallengeData().GetPlayerId(i)), i))
                {
                    cardsOnTableCount++;
                }
                // Rewritten on each pass, so only the value after seat 3 counts. It is true only
                // when all four ShowCard calls returned true.
                ForCardsOnTable = cardsOnTableCount == CardsCount;
            }
        }

        private bool ShowCard(string cardId, int peerID)
        {
            if (cardId != null)
            {
                // A card for the local seat is counted but not drawn as a sprite, because the
                // played Card object already stands on the table.
                if (peerID == TarneebChallengeData().GetPlayerPeerId(PlayerData.Instance.GetId()))
                {
                    return true;
                }
                CheckForGold(peerID, cardId);
                return true;
            }
            else
            {
                if (peerID == TarneebChallengeData().GetPlayerPeerId(PlayerData.Instance.GetId()))
                {
                    DestroyPlayerCard();
                }
                else
                {
                    cardOnTable[peerID].gameObject.SetActive(false);
                    goldCardOnTable[peerID].gameObject.SetActive(false);
                }
                return false;
            }
        }

        private void CheckForGold(int peerID, string cardId)
        {
            // The first character of the id is the suit. With trump "H", "H12" gets the gold
            // sprite and the plain one is hidden, so at most one sprite of the pair is active.
            if (TarneebChallengeData().GetTarneebSuit() == cardId[0].ToString())
            {
                goldCardOnTable[peerID].gameObject.SetActive(true);
                goldCardOnTable[peerID].SetSprite(cardId);
                cardOnTable[peerID].gameObject.SetActive(false);
            }
            else
            {
                cardOnTable[peerID].gameObject.SetActive(true);
                cardOnTable[peerID].SetSprite(cardId);
                goldCardOnTable[peerID].gameObject.SetActive(false);
            }
        }

        private void SetMyCard(Card card)
        {
            DestroyPlayerCard();
            card.transform.parent = transform;
            Playercard = card;
        }

        private void DestroyPlayerCard()
        {
            if (Playercard != null)
            {
                Playercard.DestroyMe();
            }
        }
    }
}
