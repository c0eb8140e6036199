/*
 * Shows one day's reward tile. InitItem looks up named children, writes the soft and hard currency
 * amounts into their text, highlights the tile whose numday equals the given day count, and locks
 * and masks every later day. BG, lockClaimed and mask must exist, because only the two text
 * children are checked for null.
 */
using UnityEngine;
using TMPro;
using Tarneeb.Utils;

public class DayRewardItem : MonoBehaviour
{
    public int numday;
    public int softcurrency;
    public int hardcurrency;
    private GameObject softtext;
    private GameObject hardtext;
    private GameObject lockclaim;
    private GameObject background;
    private GameObject mask;

    public void InitItem(int dayinrow)
    {
        softtext = ChildObjectHelper.GetChildObjectByName(gameObject, "coins");
        hardtext = ChildObjectHelper.GetChildObjectByName(gameObject, "coins_hard");
        background = ChildObjectHelper.GetChildObjectByName(gameObject, "BG");
        lockclaim = ChildObjectHelper.GetChildObjectByName(gameObject, "lockClaimed");
        mask = ChildObjectHelper.GetChildObjectByName(gameObject, "mask");
        if (softtext)
            softtext.GetComponentInChildren<TextMeshPro>().text = softcurrency.ToString();
        if (hardtext)
            hardtext.GetComponentInChildren<TextMeshPro>().text = hardcurrency.ToString();

        if (numday == dayinrow)
            background.GetComponent<tk2dSlicedSprite>().SetSprite("BG16");
        else
            background.GetComponent<tk2dSlicedSprite>().SetSprite("BG12");

        // Example: with dayinrow 3, a tile with numday 4 or more gets the lock and mask. Tiles 1
        // to 3 stay open, and only tile 3 uses BG16.
        if (numday > dayinrow)
        {
            lockclaim.SetActive(true);
            mask.SetActive(true);
        }
        else
        {
            lockclaim.SetActive(false);
            mask.SetActive(false);
        }
    }
}
