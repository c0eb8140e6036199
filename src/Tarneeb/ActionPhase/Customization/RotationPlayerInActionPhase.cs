/*
 * Turns a character to face the other way, but only for some seat and sex pairs. RotationPlayer
 * reads the seat number from PeepId on the serialized PlayerData, then checks it against the sex
 * code. If they match, Rotation turns this object 180 degrees about Y and mirrors the local z
 * positions of its children and grandchildren.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tarneeb.ActionPhase.Customization
{
public class RotationPlayerInActionPhase : MonoBehaviour
{
    [SerializeField]
    private Player PlayerData;
    /// <summary>
    /// Seats 0 and 2 rotate only when sex is 0, and seats 1 and 3 only when sex is 1. For example,
    /// seat 1 with sex 0 does nothing, and any other PeepId does nothing.
    /// </summary>
    public void RotationPlayer(int sex)
    {
        switch (PlayerData.PeepId)
        {
            case 0:
                if(sex == 0)
                {
                    Rotation();
                }
                break;
            case 1:
                if(sex == 1)
                {
                    Rotation();
                }
                break;
            case 2:
                if(sex == 0)
                {
                    Rotation();
                }
                break;
            case 3:
                if(sex == 1)
                {
                    Rotation();
                }
                break;
        }

    }

    /// <summary>
    /// Sets the rotation to a fixed value rather than adding to it, but each call negates z again.
    /// So a second call puts the positions back while the rotation stays at 180.
    /// </summary>
    private void Rotation()
    {
        transform.localRotation = Quaternion.Euler(0,180,0);

        // Collects the direct children so the second pass can reach their children, covering
        // exactly two levels.
        IList<Transform> parent = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform _transform = transform.GetChild(i);
            _transform.localPosition = new Vector3(_transform.localPosition.x, _transform.localPosition.y, -_transform.localPosition.z);
            parent.Add(transform.GetChild(i));
        }
        foreach (Transform _transform in parent)
        {
            for (int i = 0; i < _transform.childCount; i++)
            {
                Transform _child = _transform.GetChild(i).transform;
                _child.localPosition = new Vector3(_child.localPosition.x, _child.localPosition.y, -_child.localPosition.z);
            }
        }

    }
}
}
