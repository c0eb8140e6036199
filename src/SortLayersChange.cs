/*
 * Static helpers that set the sorting layer or sorting order on a TextMeshPro text or a tk2d
 * sprite, and that do nothing when given null.
 */
using TMPro;
using UnityEngine;

public class SortLayersChange
{
    public static void ChangeTextProLayer(TextMeshPro tm, SortLayers lr = SortLayers.Default)
    {
        if (tm == null)
        {
            return;
        }

        // Unity finds the layer by name, so the enum member's name must exist as a sorting layer
        // in the project.
        tm.GetComponent<Renderer>().sortingLayerName = lr.ToString();
    }

    public static void ChangeTk2DSpriteLayer(tk2dBaseSprite tk2dsprite, SortLayers lr = SortLayers.Default)
    {
        if (tk2dsprite == null)
        {
            return;
        }

        tk2dsprite.GetComponent<Renderer>().sortingLayerName = lr.ToString();
    }

    public static void ChangeTk2DSpriteOrder(tk2dBaseSprite tk2dsprite, int order)
    {
        if (tk2dsprite == null)
        {
            return;
        }

        tk2dsprite.SortingOrder = order;
    }
}
