/*
 * Shows or hides a connection-lost window. Its message is set once in Awake from the stored
 * "Localization" preference: a value of 1 selects the Arabic message and any other value selects
 * "No Connection !".
 */
using System.Collections;
using Tarneeb.Localization;
using Tarneeb.Data;
using Tarneeb.MainMenu;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class NoConnectionWindow : Window {

	[SerializeField]
	TextMeshLocalization descriptionText;
 
	[SerializeField]
	TextMeshLocalization buttonText;

	IEnumerator closeWIndow;
	void Awake () {
		if(PlayerPrefs.GetInt("Localization")==1)
		{
			descriptionText.SetString("يرجى الانتظار، نحاول استعادة الاتصال!", true);
		}else
        {
			descriptionText.SetString("No Connection !", true);
		}
	}

	public void ShowMe(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
