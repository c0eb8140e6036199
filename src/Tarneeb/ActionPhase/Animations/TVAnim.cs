using Tarneeb.ActionPhase.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase.Animations
{
    public class TVAnim : MonoBehaviour
    {
        [SerializeField]
        private Animation ShowAnim;

        private void Start()
        {
            CurrentChallenge.Instance.NewTurn += StartShow;
            // The panel waits at y 3.5 until the first turn.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 3.5f, gameObject.transform.localPosition.z);
        }

        public void StartShow()
        {
            // Unsubscribing means the show animation plays only on the first turn.
            CurrentChallenge.Instance.NewTurn -= StartShow;
            ShowAnim.Play("TVAnim");
        }

        private void OnDestroy()
        {
            // A panel gone before the first turn must not be called by the next table's turn.
            CurrentChallenge.Instance.NewTurn -= StartShow;
        }

    }
}
