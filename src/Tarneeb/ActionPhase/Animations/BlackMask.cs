/*
 * Keeps a half-transparent black mask and loading objects over the table from Start until the
 * first new turn, then fades the mask out frame by frame and switches it off.
 */
using Tarneeb.ActionPhase.Data;
using UnityEngine;

namespace Tarneeb.ActionPhase.Animations
{
    public class BlackMask : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] LoadingObj;

        [SerializeField]
        private tk2dSlicedSprite Mask;

        /// <summary>
        /// -1 means idle and 0 means fading; Update works only while it is 0.
        /// </summary>
        private int Status;
        private float CurentAlpha;

        private void Start()
        {
            CurrentChallenge.Instance.NewTurn += StartHide;
            Status = -1;
            CurentAlpha = 0.5f;
            Mask.gameObject.SetActive(true);
            Mask.color = new Color(0f, 0f, 0f, CurentAlpha);
            ChangeLoading(true);
        }

        private void OnDestroy()
        {
            CurrentChallenge.Instance.NewTurn -= StartHide;
        }

        public void StartHide()
        {
            // Unsubscribing here means only the first turn starts the fade.
            CurrentChallenge.Instance.NewTurn -= StartHide;
            Status = 0;
            ChangeLoading(false);
        }

        private void Update()
        {
            if (Status != 0)
                return;

            if (ChangeMask(-1))
                return;

            Status = -1;
            Mask.gameObject.SetActive(false);
        }

        private bool ChangeMask(int speed)
        {
            // Speed is alpha change per second: at -1 the mask fades from 0.5 to zero in about
            // half a second.
            CurentAlpha = Mask.color.a + (speed * Time.deltaTime);
            Mask.color = new Color(0f, 0f, 0f, CurentAlpha);
            return CurentAlpha > 0f;
        }
        
        private void ChangeLoading(bool state)
        {
            foreach (var item in LoadingObj)
            {
                item.SetActive(state);
            }
        }

    }
}
