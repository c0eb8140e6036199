/// <summary>
/// The match scene's lost-connection message: the no-connection window under the name
/// CheckMessageActivePhase uses.
/// </summary>
public class ConnectChecker : NoConnectionWindow
{
    public void ShowLostMessage(bool lost)
    {
        if (lost)
        {
            ShowMe();
        }
        else
        {
            Hide();
        }
    }
}
