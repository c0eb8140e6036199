/*
 * Computes a row of local positions for the hand cards and moves each card onto one of them.
 * CreateHand must run ResetPosition before SetNewPosition. ResetPosition fills _newCardPosition
 * from the card count alone, and SetNewPosition then assigns those positions by index, in the
 * order the dictionary yields its values. Each card sits one step further along x and 0.1 lower in
 * z than the card before it.
 */
using System.Collections.Generic;
using Tarneeb.ActionPhase.UI;
using UnityEngine;

namespace Tarneeb.ActionPhase.Animations
{
    public class CardInHandPositions : ActionPhaseBase
    {
        private const float cardDist = 10;
        private const float stepD = 1.5f;
        private const float leftPosition = -5;
        private const float stepP = 0.75f;
        private const float maxCount = 13;
        private IList<Vector3> _newCardPosition = new List<Vector3>();
        private float zValue;
        private float step;
        private int count = 0;

        public void CreateHand(IDictionary<string, Card> cards)
        {
            ResetPosition(cards);
            SetNewPosition(cards);
        }

        private void ResetPosition(IDictionary<string, Card> cards)
        {
            zValue = 0;
            count = cards.Count;

            float _cardDist = cardDist;
            float _lestPosition = leftPosition;
            float _stepP = stepP;
            float _stepD = stepD;

            // For more than two cards the row shrinks around the centre, using float division.
            // With 4 cards the factor 13/4 is 3.25, so the start is -5 + 2.4375 = -2.5625, the
            // width is 10 - 4.875 = 5.125 and the step is 1.708, ending at +2.5625.
            if (count > 2)
            {
                _stepD *= maxCount / count;
                _stepP *= maxCount / count;
                _lestPosition += _stepP;
                _cardDist -= _stepD;
            }
            else if (count > 1)
            {
                // Two cards start at -0.75 with a width of 1, which gives x values of -0.75 and
                // 0.25.
                _lestPosition = -stepP;
                _cardDist = 1;
            }
            else
            {
                _lestPosition = 0;
                _cardDist = 0;
            }

            // With one card the step keeps whatever value the last layout left; it moves nothing.
            if (count > 1)
            {
                step = _cardDist / (count - 1);
            }
            else if (count == 0)
            {
                step = 0;
            }

            _newCardPosition.Clear();
            for (int i = 0; i < count; i++)
            {
                _newCardPosition.Add(new Vector3(_lestPosition, 0, zValue));
                zValue -= 0.1f;
                _lestPosition += step;
            }
        }

        private void SetNewPosition(IDictionary<string, Card> cards)
        {
            int i = 0;
            foreach (var cardItem in cards.Values)
            {
                // Writes only when the position differs. The indexes line up because the list was
                // built from the same Count.
                if (cardItem.transform.localPosition != _newCardPosition[i])
                {
                    cardItem.transform.localPosition = _newCardPosition[i];
                }
                i++;
            }
        }
    }
}
