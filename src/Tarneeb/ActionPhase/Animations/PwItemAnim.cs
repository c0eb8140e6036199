/*
 * Flies a spawned power-up icon to a target and destroys it there. PushMe picks a speed by
 * power-up, and each Update lerps from the current position with a factor that grows by speed per
 * second, so the motion eases out. Once the factor reaches 1, the icon lands exactly on the target
 * and the object is destroyed.
 */
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.ActionPhase.Animations
{
    public class PwItemAnim : MonoBehaviour
    {
        [SerializeField]
        private PowerUp Key;

        private Transform MyTarget;
        private float AnimTime;
        private float Speed;


        public void PushMe(Transform target)
        {
            MyTarget = target;
            AnimTime = 0;
            // The flight takes about 1/Speed seconds: 0.4 for PW3 gives 2.5.
            switch (Key)
            {
                case PowerUp.PW0:
                    Speed = 1.1f;
                    break;
                case PowerUp.PW1:
                    Speed = .5f;
                    break;
                case PowerUp.PW2:
                    Speed = 1.3f;
                    break;
                case PowerUp.PW3:
                    Speed = .4f;
                    break;
                case PowerUp.PW4:
                    Speed = .5f;
                    break;
                default:
                    Speed = 1;
                    break;
            }
        }

        void Update()
        {
            AnimTime += Speed * Time.deltaTime;
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, MyTarget.position.x, AnimTime), Mathf.Lerp(transform.position.y, MyTarget.position.y, AnimTime), MyTarget.position.z);
            if (MyTarget.transform.position == transform.position)
                Destroy(gameObject);

        }
    }
}
