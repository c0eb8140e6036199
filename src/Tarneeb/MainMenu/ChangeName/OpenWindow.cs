/*
 * Switches on the serialized target object when the private Active method is called.
 */
using UnityEngine;

namespace Tarneeb.MainMenu.ChangeName
{
    public class OpenWindow : MonoBehaviour
    {

        [SerializeField]
        private GameObject m_WhotActive;

        private void Active()
        {
            this.m_WhotActive.SetActive(true);
           
        }
    }
}
