/// <summary>
/// Interface languages. The number is stored in PlayerPrefs "Localization", where 0 is English
/// and 1 Arabic. NULL means not chosen yet and is never stored.
/// </summary>
public enum LanguagesEnums
{
    EN = 0,
    AR = 1,
    NULL
}
