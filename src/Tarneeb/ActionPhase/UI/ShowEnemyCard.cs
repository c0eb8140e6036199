/*
 * Shows enemy card sprites on a panel for four seconds whenever PowerUpUI raises its EnemyCards
 * event. The handler is attached in Start and detached in OnDestroy, so a destroyed object is not
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tarneeb.ActionPhase.UI
{
    public class ShowEnemyCard : MonoBehaviour
    {
        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private tk2dSprite[] enemyCards;

        void Start()
        {
            PowerUpUI.EnemyCards += ShowEnemyCards;
        }

        private void OnDestroy()
        {
            PowerUpUI.EnemyCards -= ShowEnemyCards;
        }

        public void ShowEnemyCards(IList<String> list)
        {
            // An earlier reveal's timer is stopped so it cannot hide this one early.
            StopAllCoroutines();
            StartCoroutine(HidePanel());
            // Every slot is hidden first so that cards from a longer earlier reveal do not stay
            // visible.
            foreach (tk2dSprite enemyCard in enemyCards)
            {
                enemyCard.gameObject.SetActive(false);                                
            }
            // Names map to slots by index, so the list must not hold more names than enemyCards
            // has slots; extra slots stay hidden.
            for (int i = 0;  i < list.Count ; ++i)
            {
                enemyCards[i].gameObject.SetActive(true);
                enemyCards[i].SetSprite(list[i]);
            }
           
        }
        private IEnumerator HidePanel()
        {
            panel.SetActive(true);
            // A new reveal restarts this wait, so the panel closes four seconds after the latest
            // reveal.
            yield return new WaitForSeconds(4);
            panel.SetActive(false);
        }

        private void Hide()
        {
            panel.SetActive(false);
        }
    }
}
