/// <summary>
/// On press-down, asks the shared LanguageManager to switch to currentLanguage, passing inSettings
/// so the settings window can be updated too. SetActive only stores a flag in isActive and doesn't
/// change the object's active state.
/// </summary>
public class tk2dButtonLanguageSelection : tk2dButton
{
    public bool inSettings;
    public LanguagesEnums currentLanguage;
    LanguageManager _languageManager;

    bool _isActive = true;
    public bool isActive
    {
        get { return _isActive; }

        set { _isActive = value; }
    }

    private void Awake()
    {
        ButtonDownEvent += OnButtonDown;
    }

    private void OnDestroy()
    {
        ButtonDownEvent -= OnButtonDown;
    }

    public void SetActive(bool activity)
    {
        if (activity)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }
    }

    private void OnButtonDown(tk2dButton button)
    {
        LanguageManager.instance.ChangeLanguage(currentLanguage, inSettings);
    }
}
