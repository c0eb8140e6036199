/*
 * Sets the icon of an unlocked-item entry by sprite name, and ignores null or empty ids.
 */
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class UnlockedItem : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite itemIcon;

        public void SetData(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            // The serialized field is replaced with the tk2dSprite on this same object before the
            // sprite is set.
            itemIcon = GetComponent<tk2dSprite>();
            itemIcon.SetSprite(id);
           

        }
    }
}
