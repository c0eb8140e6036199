/*
 * Downloads the English and Arabic localization text from two web endpoints and applies the chosen
 * one to TextData. InitialLoadLanguages starts one download coroutine per language. Each coroutine
 * stores its text, and once both texts are non-empty the manager sets isLanguagesLoaded, raises
 * LanguagesLoaded and applies the current language. ChangeLanguage applies whatever text is
 * stored, which is null before its download finishes, then saves the choice and raises
 * NewLanguage.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;
    private LanguagesEnums _currentLanguage;

    public bool isLanguagesLoaded;                // use to check if all languages are loaded. After this variable instantiate

    private string _englishLocalization;
    private string _arabicLocalization;

    public System.Action NewLanguage;
    public System.Action LanguagesLoaded;

    /// <summary>
    /// Maps each language enum value, as an int, to its download address; only EN and AR have
    /// entries, so any other key throws in GetLanguageData.
    /// </summary>
    private readonly Dictionary<int, string> _allGoogleTableUrl;


    /// <summary>
    /// The table field is readonly, so it is filled here rather than in Awake.
    /// </summary>
    public LanguageManager()
    {
        _currentLanguage = LanguagesEnums.NULL;

        var dateTable = new Dictionary<int, string>();
        dateTable.Add((int)LanguagesEnums.EN,
            @"https://script.google.com/macros/s/ENGLISH_SCRIPT_ID/exec");
        dateTable.Add((int)LanguagesEnums.AR,
            @"https://script.google.com/macros/s/ARABIC_SCRIPT_ID/exec");
        _allGoogleTableUrl = dateTable;

    }
  
    /// <summary>
    /// Lookup order: the value set this session, then the int saved under Localization, then
    /// English.
    /// </summary>
    public LanguagesEnums CurrentLanguage
    {
        get
        {
            if (_currentLanguage != LanguagesEnums.NULL)
            {
                return _currentLanguage;
            }

            if (PlayerPrefs.HasKey("Localization"))
            {
                return (LanguagesEnums)PlayerPrefs.GetInt("Localization");
            }

            return LanguagesEnums.EN;
        }
        set
        {
            _currentLanguage = value;
            PlayerPrefs.SetInt("Localization", (int)_currentLanguage);
        }
    }

    public string EnglishLocalization
    {
        get { return _englishLocalization; }

        set
        {
            _englishLocalization = value;
        }
    }

    public string ArabicLocalization
    {
        get { return _arabicLocalization; }

        set
        {
            _arabicLocalization = value;
        }
    }

    private void Awake()
    {
        // Only the first manager becomes the instance; later ones are not reachable through it.
        if (instance == null)
        {
            instance = this;
        }
        print("Language manager has been initialzed!");
    }

    public void InitialLoadLanguages()
    {
        GetLanguageData(LanguagesEnums.EN);
        GetLanguageData(LanguagesEnums.AR);
    }

    public void ChangeLanguage(LanguagesEnums newLanguage, bool inSettingsMenu)
    {
        switch (newLanguage)
        {
            case LanguagesEnums.EN:
                TextData.Instance.SetNewText(EnglishLocalization);
                break;
            case LanguagesEnums.AR:
                TextData.Instance.SetNewText(ArabicLocalization);
                break;
        }

        CurrentLanguage = newLanguage;

        if (inSettingsMenu)
        {
            // The settings window is told of the change only when the call comes from the settings
            // menu.
            SettingsWindow.insatnce.ChangeLanguage(newLanguage);
        }

        Tarneeb.Utils.ActionHelper.CallAction(NewLanguage);
    }

    /// <summary>
    /// Get game localization data from google spreadsheets
    /// </summary>
    public void GetLanguageData(LanguagesEnums languageKey)
    {
        StartCoroutine(LanguageDataRequest(_allGoogleTableUrl[(int)languageKey], languageKey));
    }

    private IEnumerator LanguageDataRequest(string url, LanguagesEnums languageKey)
    {
        WWW www = new WWW(url);
        print("Lang URL: " + url);
        yield return www;
        // A failed request only logs; no text is stored and neither the flag nor the event is
        // raised.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("Error while downloading Google Data!");
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            print("Lang Key: " + languageKey);
            switch (languageKey)
            {
                case LanguagesEnums.EN:
                    instance.EnglishLocalization = www.text;
                    print("Downladed Google Data for English: " + www.text);
                    break;

                case LanguagesEnums.AR:
                    instance.ArabicLocalization = www.text;
                    print("Downladed Google Data for Arabic!: " + www.text);
                    break;
            }
         
            // Runs after each successful download, and only the second finds both texts set; a
            // later repeat download of either language raises the event again.
            if (!string.IsNullOrEmpty(ArabicLocalization) && !string.IsNullOrEmpty(EnglishLocalization))
            {
                print("Languages Loaded!");
                isLanguagesLoaded = true;
                Tarneeb.Utils.ActionHelper.CallAction(LanguagesLoaded);
                // Applies the current language so texts appear without a ChangeLanguage call; any
                // choice other than English gets the Arabic text.
                TextData.Instance.SetNewText(CurrentLanguage == LanguagesEnums.EN ? EnglishLocalization : ArabicLocalization);
            }
        }
    }
}
