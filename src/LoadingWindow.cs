/*
 * Shows the logo that matches the current language by deactivating the other one once at start, so
 * both logos must be active in the scene to begin with.
 */
using UnityEngine;

public class LoadingWindow : MonoBehaviour
{
	#region Editor
	[SerializeField] private GameObject englishLogo;
	[SerializeField] private GameObject arabicLogo;
	#endregion
	#region Unity methods
	private void Start()
	{
		SwitchLogo();
	}

     #endregion

     #region SwitchLogo
     private void SwitchLogo()
	{
		Debug.Log("SwitchLogo");
		// Any language other than AR, including the default case, hides the Arabic logo, leaving
		// the English one visible.
		switch (LanguageManager.instance.CurrentLanguage)
		{
			case LanguagesEnums.EN:
				arabicLogo.gameObject.SetActive(false);
				break;
			case LanguagesEnums.AR:
				englishLogo.gameObject.SetActive(false);
				break;
			default:
				arabicLogo.gameObject.SetActive(false);
				break;
		}
	}
	#endregion
}
