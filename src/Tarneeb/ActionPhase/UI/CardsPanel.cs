/*
 * Keeps the local player's hand on screen in step with the challenge data. NewData reads the hand,
 * legal moves, turn and game state. SetCardData then sorts the hand, creates a Card for each id
 * not yet in allCards, plays out cards no longer in the hand, lays the row out again through
 * CardInHandPositions and finally sets which cards can be used. Input is gated by the static
 * Card.Block: a short coroutine clears it on the player's turn, and a 10 second timer sets it
 * again. RemoveCards, hooked to Card.PlayedMe, drops a played card from allCards and lays out the
 * rest.
 */
using Tarneeb.ActionPhase.Animations;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Tarneeb.Constant;
using GameSparks.Api.Requests;
using Tarneeb.Enums;

namespace Tarneeb.ActionPhase.UI
{
    public class CardsPanel : ActionPhaseBase
    {
        [SerializeField] private GameObject CardObj;
        [SerializeField] private CardInHandPositions CardPositionAnim;

        /// <summary>
        /// Maps each card id to its Card object. This map, not the hand list, decides which cards
        /// are laid out.
        /// </summary>
        private IDictionary<string, Card> allCards = new Dictionary<string, Card>();

        private IEnumerator cardBlockCoroutine;

        private Vector3[] cardStartPosition;

        private IList<string> hand;
        private IList<string> possibleMoves;
        private bool myTurn;
        private bool newHand;
        private string gameState;

        protected override void MyStart()
        {
            Card.PlayedMe += RemoveCards;
            newHand = true;
            allCards.Clear();
        }

        protected override void MyDestroy()
        {
            Card.PlayedMe -= RemoveCards;
        }

        private Vector3 CreatePosition(float x, float y, float z)
        {
            return new Vector3(x, y, z);
        }

        protected override void NewData()
        {
            hand = TarneebChallengeData().GetCardInHand();
            possibleMoves = TarneebChallengeData().GetPossibleMoves();
            myTurn = TarneebChallengeData().GetMyTurn();
            gameState = TarneebChallengeData().GetGameState();
            newHand = TarneebChallengeData().GetNewHand();
            SetCardData();
        }

        protected override void NewRound()
        {
            Card.Block = true;
            allCards.Clear();
        }


        public void SetCardData()
        {
            // Sorting first means new cards are created in suit and rank order.
            hand = SortCard(hand);
            foreach (var card in hand)
            {
                if (allCards.ContainsKey(card))
                {
                    continue;
                }
                var cardObject = Instantiate(CardObj);
                cardObject.SetActive(true);
                cardObject.transform.parent = transform;
                var _card = cardObject.GetComponent<Card>();
                _card.ShowMe(card);
                allCards.Add(card, _card);
            }

            // The keys are copied so that the next loop does not enumerate allCards itself, which
            // RemoveCards edits when Card.PlayedMe is raised.
            var shownCardIds = new List<string>();

            foreach (var item in allCards.Keys)
            {
                shownCardIds.Add(item);
            }

            foreach (var item in shownCardIds)
            {
                if (hand.Contains(item))
                    continue;
                allCards[item].PlayCard("1");
            }

            CardPositionAnim.CreateHand(allCards);

            CheckTurn();
        }

        private void CheckTurn()
        {
            if (myTurn && gameState == Const.StateGamePlay)
            {
                foreach (var card in allCards.Keys)
                {
                    allCards[card].ChangeMe(possibleMoves.Contains(card));
                }
                StartCoroutine(ActiveCard());
                // If a timer is already running, the first start fails, so the timer is stopped
                // and started again, which restarts the 10 seconds. On the basic tutorial table
                // both starts refuse and no timer runs.
                if (MyStartCoroutine(ref cardBlockCoroutine, BlockCard()))
                {
                    return;
                }
                MyStopCoroutine(ref cardBlockCoroutine);
                MyStartCoroutine(ref cardBlockCoroutine, BlockCard());
            }
            else
            {
                // Outside the player's turn or the play state, every card is set with true and any
                // block timer is stopped.
                foreach (var card in allCards.Keys)
                {
                    allCards[card].ChangeMe(true);
                }
                MyStopCoroutine(ref cardBlockCoroutine);
            }
        }

        private void RemoveCards(Card card)
        {
            allCards.Remove(card.GetMyID());
            CardPositionAnim.CreateHand(allCards);
        }

        private IEnumerator ActiveCard()
        {
            yield return new WaitForSeconds(0.1f);
            // After 0.1 s input is unblocked, unless GameTable reports that all four table cards
            // are shown.
            if (!GameTable.ForCardsOnTable)
            {
                Card.Block = false;
            }
        }

        private IEnumerator BlockCard()
        {
            yield return new WaitForSeconds(10f);
            Card.Block = true;
            // Clearing the handle lets the next MyStartCoroutine start a fresh timer.
            cardBlockCoroutine = null;
        }

        private bool MyStartCoroutine(ref IEnumerator coroutine, IEnumerator enumerator)
        {
            // Returns false without starting anything when a timer is already held or on the basic
            // tutorial table, so callers know whether the given coroutine ran.
            if (coroutine != null || TarneebChallengeData().GetChallengeShortCode() == GameTables.basicTutorial)
            {
                return false;
            }
            coroutine = enumerator;
            StartCoroutine(coroutine);
            return true;
        }

        private void MyStopCoroutine(ref IEnumerator coroutine)
        {
            if (coroutine == null)
            {
                return;
            }
            StopCoroutine(coroutine);
            coroutine = null;
        }

        private IList<string> SortCard(IList<string> hand)
        {
            var h = new List<string>();
            var s = new List<string>();
            var d = new List<string>();
            var c = new List<string>();

            foreach (var card in hand)
            {
                // The suit is detected by substring, so anything without H, D or S lands in c.
                // The output order is H, C, D, S.
                if (card.Contains("H"))
                {
                    h.Add(card);
                    continue;
                }
                if (card.Contains("D"))
                {
                    d.Add(card);
                    continue;
                }
                if (card.Contains("S"))
                {
                    s.Add(card);
                    continue;
                }
                c.Add(card);
            }

            List<List<string>> list = new List<List<string>> {
                CreateList(h, "H"),
                CreateList(c, "C"),
                CreateList(d, "D"),
                CreateList(s, "S"),
            };

            return CreateMainList(list);
        }

        private List<string> CreateMainList(List<List<string>> list)
        {
            List<string> mainList = new List<string>();
            foreach (var item in list)
            {
                foreach (var card in item)
                {
                    mainList.Add(card);
                }
            }
            return mainList;
        }

        private List<string> CreateList(List<string> list, string suit)
        {
            List<int> _listInt = new List<int>();
            List<string> _listString = new List<string>();

            foreach (var item in list)
            {
                // The first character is dropped and the rest is parsed as a number, so "H12"
                // sorts after "H3". A non-numeric rest makes int.Parse throw.
                _listInt.Add(int.Parse(item.Remove(0, 1)));
            }
            _listInt.Sort();
            foreach (var item in _listInt)
            {
                // Every id is rebuilt with the given suit letter, so entries in the c list come
                // out with C in front whatever their first letter was.
                _listString.Add(string.Format("{0}{1}", suit, item));
            }
            return _listString;
        }
    }
}
