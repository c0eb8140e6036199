// Stand-in for GameSparks.Platforms.DefaultPlatform (GameSparks Unity SDK): the component that
// keeps the connection. Here it marks the SDK available and hands out the server stand-in's
// replies once a frame.
using UnityEngine;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : MonoBehaviour
    {
        private void Awake()
        {
            // Like the SDK's platform, the GameSparks object survives scene loads.
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            StandIn.Server.PlatformStarted = true;
        }

        private void Update()
        {
            StandIn.Server.Update();
        }

        private void OnDestroy()
        {
            StandIn.Server.PlatformStarted = false;
        }
    }
}
