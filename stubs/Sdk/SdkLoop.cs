// Stand-in helper for the SDK stand-ins (no SDK of its own): the phone SDKs answer on the Unity
// main loop, a frame after the call; this queue is drained by a hidden host object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class SdkLoop
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static SdkCallbacks host;

    /// <summary>Runs the action in a later frame's Update.</summary>
    public static void Post(Action action)
    {
        if (host == null)
        {
            // No host, or the engine was reset: anything still queued belongs to the old run.
            queue.Clear();
            GameObject go = new GameObject("SdkStandIn");
            UnityEngine.Object.DontDestroyOnLoad(go);
            host = go.AddComponent<SdkCallbacks>();
        }
        queue.Enqueue(action);
    }

    internal sealed class SdkCallbacks : MonoBehaviour
    {
        void Update()
        {
            // Only what was queued before this frame; answers posted now wait for the next one.
            for (int n = queue.Count; n > 0 && queue.Count > 0; n--)
            {
                queue.Dequeue()();
            }
        }
    }
}
