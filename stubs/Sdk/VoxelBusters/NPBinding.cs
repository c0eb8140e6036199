// Stand-in for VoxelBusters.NativePlugins (Cross Platform Native Plugins) and its global NPBinding:
// connectivity does nothing; picking an image answers SELECTED with a blank picture on the next frame.
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static NetworkConnectivity NetworkConnectivity { get; } = new NetworkConnectivity();

    public static MediaLibrary MediaLibrary { get; } = new MediaLibrary();
}

namespace VoxelBusters.NativePlugins
{
    public enum eImageSource { ALBUM }

    public enum ePickImageFinishReason { SELECTED }

    public class NetworkConnectivity
    {
        bool started;

        public void Initialise()
        {
            if (!started)
            {
                started = true;
                Debug.Log("NP> NetworkConnectivity.Initialise");
            }
        }
    }

    public class MediaLibrary
    {
        public delegate void PickImageCompletion(ePickImageFinishReason _reason, Texture2D _image);

        public void PickImage(eImageSource _source, float _scaleFactor, PickImageCompletion _onCompletion)
        {
            Debug.Log("NP> PickImage " + _source + " " + _scaleFactor);
            SdkLoop.Post(() => _onCompletion(ePickImageFinishReason.SELECTED, new Texture2D(256, 256)));
        }
    }
}
