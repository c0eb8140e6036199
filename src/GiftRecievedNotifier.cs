/*
 * Shows a badge counting gift messages received while this menu is open. Awake stores the latest
 * instance in a static field so other screens, such as the gifts list, can hide the badge. Start
 * hides the badge and subscribes to GameSparks script messages. Each error-free message with the
 * gift extension code shows the badge and raises the count, and OnDestroy unsubscribes.
 */
using GameSparks.Api.Messages;
using UnityEngine;

/// <summary>
/// Counter on the gift button in the main menu scene.
/// </summary>
public class GiftRecievedNotifier : MonoBehaviour
{
    public static GiftRecievedNotifier instance;

    [SerializeField]
    private tk2dSprite giftNotifier;

    [SerializeField]
    private TMPro.TextMeshPro giftNotifierCounter;

    private int giftsCount;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        HideGiftsCounter();
        ScriptMessage.Listener += ShowCounter;
    }

    void OnDestroy()
    {
        ScriptMessage.Listener -= ShowCounter;
    }

    private void ShowCounter(ScriptMessage message)
    {
        if (message.HasErrors || message.ExtCode != "giftReceived")
        {
            return;
        }

        ShowGiftsCounter();
        giftsCount += 1;
        UpdateGiftsCounter(giftsCount);
    }

    public void ShowGiftsCounter()
    {
        if (giftNotifier != null)
        {
            giftNotifier.gameObject.SetActive(true);
        }
    }

    public void UpdateGiftsCounter(int value)
    {
        if (giftNotifierCounter != null)
        {
            giftNotifierCounter.text = value.ToString();
        }
    }

    /// <summary>
    /// The count resets only when the sprite is assigned; after a reset the next gift message shows
    /// 1.
    /// </summary>
    public void HideGiftsCounter()
    {
        if (giftNotifier != null)
        {
            giftNotifier.gameObject.SetActive(false);
            giftsCount = 0;
        }
    }
}
