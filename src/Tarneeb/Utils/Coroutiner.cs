using System.Collections;
using UnityEngine;

namespace Tarneeb.Utils
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour. The host object is made on first use
    /// and kept across scene loads.
    /// </summary>
    public static class Coroutiner
    {
        private static CoroutinerHost host;

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (host == null)
            {
                GameObject go = new GameObject("Coroutiner");
                Object.DontDestroyOnLoad(go);
                host = go.AddComponent<CoroutinerHost>();
            }
            return host.StartCoroutine(routine);
        }

        private class CoroutinerHost : MonoBehaviour
        {
        }
    }
}
