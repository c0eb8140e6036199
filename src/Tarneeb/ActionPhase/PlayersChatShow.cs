/*
 * Shows one speech bubble above a seat, holding either a bid or a chat message. CurrentMessage
 * holds the single live bubble, and DestroyCoroutine holds the timer that removes a chat message
 * after three seconds. Both show methods destroy the previous bubble first.
 */
using System.Collections;
using Tarneeb.ActionPhase.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase
{
    public class PlayersChatShow : MonoBehaviour
    {
        [SerializeField] private GameObject BidObj;

        private GameObject CurrentMessage;

        private IEnumerator DestroyCoroutine;

        public void ShowBid(int number, int peerID)
        {
            // Only one bubble exists per seat, and any new one replaces it. Bid bubbles have no
            // timer and stay until replaced, so a running message timer is stopped.
            DestroyNow();
            if (DestroyCoroutine != null)
            {
                StopCoroutine(DestroyCoroutine);
            }
            InstantiateObj(BidObj);

            var textObj = CurrentMessage.transform.FindChild("text").gameObject;

            // A bid of 0 is shown as "P"; any other number is shown as its digits.
            if (number == 0)
            {
                textObj.GetComponent<TMPro.TextMeshPro>().text = "P";
            }
            else
            {
                textObj.GetComponent<TMPro.TextMeshPro>().text = number.ToString();
            }
            // Even peer ids get red text and odd ones get blue.
            if (peerID % 2 == 0)
            {
                textObj.GetComponent<TMPro.TextMeshPro>().color = Color.red;
            }
            else
            {
                textObj.GetComponent<TMPro.TextMeshPro>().color = Color.blue;
            }
        }

        public void ShowMessage(GameObject go)
        {
            DestroyNow();
            InstantiateObj(go);
            // Stopping the old timer keeps it from destroying this new message early, since
            // DestroyNow removes whatever CurrentMessage holds when it fires.
            if (DestroyCoroutine != null)
            {
                StopCoroutine(DestroyCoroutine);
            }
            DestroyCoroutine = DestroyMessage(3);
            StartCoroutine(DestroyCoroutine);
        }

        private void InstantiateObj(GameObject go)
        {
            // Each bubble is a copy of the given object, placed at this seat's origin and
            // activated even if the template was inactive.
            CurrentMessage = Instantiate(go);
            CurrentMessage.transform.parent = gameObject.transform;
            CurrentMessage.transform.localPosition = Vector3.zero;
            CurrentMessage.SetActive(true);
        }

        public IEnumerator DestroyMessage(int time)
        {
            yield return new WaitForSeconds(time);
            DestroyNow();
        }

        public void DestroyNow()
        {
            if (CurrentMessage != null)
            {
                Destroy(CurrentMessage);
            }
        }
    }
}
