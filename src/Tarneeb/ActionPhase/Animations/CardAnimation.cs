using Tarneeb.ActionPhase.UI;
using UnityEngine;

namespace Tarneeb.ActionPhase.Animations
{
    public class CardAnimation : MonoBehaviour
    {
        private Transform myTarget;
        private bool play;
        private float animTime;
        private Vector2 targetScale = new Vector2(.8f, .8f);
        private float Speed = 1f;

        /// <summary>
        /// The card takes the target sprite's sorting order before it moves, so it is drawn at the
        /// target's layer.
        /// </summary>
        public void PlayAnimation(Transform target)
        {
            SortLayersChange.ChangeTk2DSpriteOrder(gameObject.GetComponent<Card>().GetCurrentCard(), target.gameObject.GetComponent<tk2dBaseSprite>().SortingOrder);
            myTarget = target;
            animTime = 0;
            play = true;
        }
           
        private void Update()
        {
            if (!play)
                return;
            // Each frame lerps from the current position with a growing factor, so movement eases
            // out. Lerp clamps at 1, so with Speed 1 the card lands within one second, whichever
            // side of the card the target lies on.
            animTime += Speed * Time.deltaTime;
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, myTarget.position.x, animTime), Mathf.Lerp(transform.position.y, myTarget.position.y, animTime), transform.position.z);
            transform.localScale = new Vector3(Mathf.Lerp(transform.localScale.x, targetScale.x, animTime), Mathf.Lerp(transform.localScale.y, targetScale.y, animTime), 1);
            if (animTime < 1)
                return;

            transform.position = myTarget.position;
            play = false;
        }
    }
}
