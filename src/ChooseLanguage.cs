/*
 * Keeps the latest instance in a static field; Done hides this menu and activates nextmenu.
 */
using UnityEngine;

public class ChooseLanguage : MonoBehaviour
{
    public static ChooseLanguage Instance;

    public GameObject nextmenu;

    private void Awake()
    {
        Instance = this;
    }

    private void Done()
    {
        gameObject.SetActive(false);
        nextmenu.SetActive(true);
    }
}
