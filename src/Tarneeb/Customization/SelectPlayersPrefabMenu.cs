/*
 * Keeps the menu character in step with the stored sex. Only one of the two GameObjects is active
 * at a time.
 */
using Tarneeb.Data;
using UnityEngine;

namespace Tarneeb.Customization
{
    public class SelectPlayersPrefabMenu : MonoBehaviour
    {
        [SerializeField]
        GameObject ManChar , WomanChar;
        private GameObject CurrentChar;

        private void Start() {
            // Removing the handler before adding it keeps SelectSex registered only once.
            PlayerData.Instance.SexChange -= SelectSex;
            PlayerData.Instance.SexChange += SelectSex;
            // Applies the current value right away, because the event only reports later changes.
            SelectSex(PlayerData.Instance.GetSex());
        }

        /// <summary>
        /// Removes the handler so the event no longer calls back into this destroyed object.
        /// </summary>
        private void OnDestroy() {
            PlayerData.Instance.SexChange -= SelectSex;
        }
        public void SelectSex(int sex)
        {
            ManChar.SetActive(false);
            WomanChar.SetActive(false);
            // Only 1 selects ManChar, and every other value selects WomanChar.
            CurrentChar = sex == 1 ? ManChar : WomanChar;
            CurrentChar.gameObject.SetActive(true);
        }
    }
}
