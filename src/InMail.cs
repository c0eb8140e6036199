/*
 * Counts mail messages on the InMail button the same way the gift badge counts gifts. A static
 * instance lets the inbox hide the badge. Start hides it and listens for GameSparks script
 * messages, and each error-free one with the mail extension code shows the badge and raises the
 * count.
 */
using GameSparks.Api.Messages;
using UnityEngine;

/// <summary>
/// Its counter on InMail button.
/// </summary>
public class InMail : MonoBehaviour
{
    public static InMail instance;

    [SerializeField]
    private tk2dSprite mailNotifier;

    [SerializeField]
    private TMPro.TextMeshPro mailNotifierCounter;

    private int mailCount;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        HideGiftsCounter();
        ScriptMessage.Listener += ShowCounter;
    }

    private void OnDestroy()
    {
        ScriptMessage.Listener -= ShowCounter;
    }

    private void ShowCounter(ScriptMessage message)
    {
        if (message.HasErrors || message.ExtCode != "mailReceived")
        {
            return;
        }

        ShowGiftsCounter();
        mailCount += 1;
        if (mailNotifierCounter != null)
        {
            mailNotifierCounter.text = mailCount.ToString();
        }
    }

    public void ShowGiftsCounter()
    {
        if (mailNotifier != null)
        {
            mailNotifier.gameObject.SetActive(true);
        }
    }

    public void HideGiftsCounter()
    {
        if (mailNotifier != null)
        {
            mailNotifier.gameObject.SetActive(false);
            // The count only resets when the sprite is assigned.
            mailCount = 0;
        }
    }
}
