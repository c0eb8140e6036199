using UnityEngine;

/// <summary>
/// Shows an integer on a 2D Toolkit text mesh, starting at "0"; without an assigned mesh, calls do
/// nothing.
/// </summary>
public class UICounter : MonoBehaviour
{
    [SerializeField] private tk2dTextMesh valueCounter;

    // Use this for initialization
    void Awake()
    {
        if (valueCounter != null) {
            valueCounter.text = "0";
        }
    }
    /// <summary>
    /// Update counter by UICounter
    /// </summary>
    /// <param name="value">score</param>
    public void UpdateCounter(int value)
    {
        if (valueCounter != null){
            valueCounter.text = value.ToString();

        }
    }
}
