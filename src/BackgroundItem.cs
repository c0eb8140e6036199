/*
 * A clickable background choice in the customization menu. A click passes its key to the
 * backgrounds panel. Selection and unlock state decide which panel sprite and highlight object are
 * shown. InitItem sets the unlock state, hides or shows the lock, coin and price children, and
 * sets the buy button.
 */
using UnityEngine;
using Tarneeb.Utils;
using Tarneeb.Enums;
using Tarneeb.MainMenu;

public class BackgroundItem : MonoBehaviour
{

    [SerializeField]
	public typeCurrecncy typecurency;
    public GameObject background;
    public BackgroundsKey keyItem;
    public bool isUnlocked, isSelected;

    private void ClickedMe()
    {
        CustomizationBackgroundsPanel.instance.ClickItem(keyItem);
    }

    /// <summary>
    /// Leaves isSelected equal to active, so a later InitItem can reapply the same selection.
    /// </summary>
    public void SetSelected(bool active)
    {
        string spriteName = "BG19";
        if (active)
        {
            if (isUnlocked)
                spriteName = "BG21";
            else
                spriteName = "BG20";
        }
        ChildObjectHelper.GetChildObjectByName(gameObject, "panel").GetComponent<tk2dSlicedSprite>().SetSprite(spriteName);
        background.SetActive(active);
        isSelected = active;
    }

    public void InitItem(int unlock)
    {
        // Only 1 counts as unlocked; 0, 2 or any other value leaves the item locked.
        isUnlocked = unlock == 1 ? true : false;
        ChildObjectHelper.GetChildObjectByName(gameObject, "Block").SetActive(!isUnlocked);
        ChildObjectHelper.GetChildObjectByName(gameObject, "coin").SetActive(!isUnlocked);
        ChildObjectHelper.GetChildObjectByName(gameObject, "price").SetActive(!isUnlocked);
        // Reapplies the stored selection so the panel sprite follows the new unlock state. For
        // example, a selected item that was locked switches from BG20 to BG21.
        SetSelected(isSelected);
        CustomizeScreenShot.instance.SetActiveBuyButton(!isUnlocked);
    }
}
