/*
 * Shows or hides one serialized arrow object picked by index.
 */
using UnityEngine;

namespace Tarneeb.Tutorial
{
    public class Arrow : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_Arrowe;

        public void ActiveArrow(bool active,int num)
        {
            m_Arrowe[num].SetActive(active);
        }
    }
}
