/*
 * Sets up Firebase push messaging when the component starts. It checks the SDK's dependencies and
 * tries to repair them if they are not available. Only once they report Available does it hook the
 * message and token events and subscribe to a fixed topic. The registration token from the token
 * event is stored on GameData, and incoming messages are only logged.
 */
using System;

using Firebase;
using Firebase.Messaging;

using UnityEngine;

using Tarneeb.Data;

public class FirebaseController : MonoBehaviour
{
    Firebase.DependencyStatus _dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    /// <summary>
    /// Topic passed to Subscribe in InitializeFirebase; changing it changes which topic's
    /// broadcasts this device receives.
    /// </summary>
    string _topic = "TestTopic";

    void Start()
    {
        Debug.Log("START FIREBASE");

        _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (_dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // Dependencies are checked again after the repair attempt. Messaging is initialized
            // only if the status is now Available; otherwise the status is logged and nothing is
            // subscribed.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
              
                if (_dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                        "Could not resolve all Firebase dependencies: " + _dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }

    }

    void InitializeFirebase()
    {
        Debug.Log("START InitializeFirebase");

        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;

        FirebaseMessaging.Subscribe(_topic);
        Debug.Log("Firebase Messaging Initialized");
    }

    // Callbacks
    public void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        Debug.LogWarning("Received Registration Token");
        Debug.Log("Received Registration Token");

        // Each new token overwrites the one stored before, so PushNotificationId holds the most
        // recent token received.
        GameData.Instance.PushNotificationId = e.Token;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.LogWarning("Received a new message from: " + e.Message.From);
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
