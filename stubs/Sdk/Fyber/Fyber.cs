// Stand-in for FyberPlugin (Fyber ads SDK): every request answers, on the next frame, with an ad
// available; a started rewarded video then finishes (status OK, "CLOSE_FINISHED") on later
// frames. Banners and interstitials show nothing. While StandIn.Network.Offline (setting
// FYBER_OFFLINE=1) every request fails instead (RequestFail), as on a network error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { BANNER, INTERSTITIAL, REWARDED_VIDEO }

    public enum AdStatus { OK }

    public class Settings
    {
    }

    public class Fyber
    {
        readonly string appId;

        Fyber(string appId) { this.appId = appId; }

        public static Fyber With(string appId) { return new Fyber(appId); }

        public Fyber WithSecurityToken(string securityToken) { return this; }

        public Fyber WithManualPrecaching() { return this; }

        public Settings Start()
        {
            Debug.Log("Fyber> Start " + appId);
            return new Settings();
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<RequestError> RequestFail;
        /// <summary>
        /// Nothing here raises VirtualCurrencySuccess, VirtualCurrencyError, AdNotAvailable or
        /// NativeError, while the SDK does. Only AdAvailable, AdStarted, AdFinished and RequestFail
        /// ever fire, so handlers for the others are never run in tests.
        /// </summary>
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
        public static event Action<string> NativeError;

        internal static void Available(Ad ad) { AdAvailable?.Invoke(ad); }

        internal static void Started(Ad ad) { AdStarted?.Invoke(ad); }

        internal static void Finished(AdResult result) { AdFinished?.Invoke(result); }

        internal static void Failed(RequestError error) { RequestFail?.Invoke(error); }
    }

    public class Ad
    {
        internal Ad(AdFormat format) { AdFormat = format; }

        public AdFormat AdFormat { get; }

        /// <summary>Plays a rewarded video to its end; other formats show nothing.</summary>
        public virtual void Start()
        {
            Debug.Log("Fyber> Start " + AdFormat);
            if (AdFormat == AdFormat.REWARDED_VIDEO)
            {
                SdkLoop.Post(() =>
                {
                    FyberCallback.Started(this);
                    SdkLoop.Post(() => FyberCallback.Finished(new AdResult(AdFormat, AdStatus.OK, "CLOSE_FINISHED")));
                });
            }
        }

        public override string ToString() { return AdFormat.ToString(); }
    }

    public class BannerAd : Ad
    {
        internal BannerAd() : base(AdFormat.BANNER) { }

        public BannerAd DisplayAtTop() { return this; }

        public void Show() { }

        public void Hide() { }

        public void Destroy() { }
    }

    public class AdResult
    {
        internal AdResult(AdFormat format, AdStatus status, string message)
        {
            AdFormat = format;
            Status = status;
            Message = message;
        }

        public AdFormat AdFormat { get; }
        public AdStatus Status { get; }
        public string Message { get; }
    }

    public class RequestError
    {
        internal RequestError(string description) { Description = description; }

        public string Description { get; }
    }

    public class VirtualCurrencyResponse
    {
        public double DeltaOfCoins { get; }
        public string CurrencyId { get; }
        public string CurrencyName { get; }
        public string LatestTransactionId { get; }
    }

    public class VirtualCurrencyErrorResponse
    {
        public string Type { get; }
        public string Code { get; }
        public string Message { get; }
    }

    public class NetworkBannerSize
    {
    }

    public class FacebookNetworkBannerSizes
    {
        public static readonly NetworkBannerSize BANNER_50 = new NetworkBannerSize();
    }

    public class AdMobNetworkBannerSizes
    {
        public static readonly NetworkBannerSize SMART_BANNER = new NetworkBannerSize();
    }

    public abstract class Requester<T> where T : Requester<T>
    {
        readonly AdFormat format;
        readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        protected Requester(AdFormat format) { this.format = format; }

        public T AddParameters(Dictionary<string, string> parameters)
        {
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                this.parameters[pair.Key] = pair.Value;
            }
            return (T)this;
        }

        /// <summary>An ad of this format becomes available on the next frame (offline: the request fails).</summary>
        public void Request()
        {
            Debug.Log("Fyber> Request " + format + (parameters.Count > 0 ? " " + string.Join(",", parameters) : ""));
            if (StandIn.Network.Offline)
            {
                SdkLoop.Post(() => FyberCallback.Failed(new RequestError("A network error occurred")));
                return;
            }
            Ad ad = format == AdFormat.BANNER ? new BannerAd() : new Ad(format);
            SdkLoop.Post(() => FyberCallback.Available(ad));
        }
    }

    public class RewardedVideoRequester : Requester<RewardedVideoRequester>
    {
        RewardedVideoRequester() : base(AdFormat.REWARDED_VIDEO) { }

        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
    }

    public class InterstitialRequester : Requester<InterstitialRequester>
    {
        InterstitialRequester() : base(AdFormat.INTERSTITIAL) { }

        public static InterstitialRequester Create() { return new InterstitialRequester(); }
    }

    public class BannerRequester : Requester<BannerRequester>
    {
        BannerRequester() : base(AdFormat.BANNER) { }

        public static BannerRequester Create() { return new BannerRequester(); }

        /// <summary>
        /// The size is ignored; the SDK uses it to size the banner of that ad network.
        /// </summary>
        public BannerRequester WithNetworkSize(NetworkBannerSize networkBannerSize) { return this; }
    }
}

namespace FyberPlugin.StandIn
{
    /// <summary>Test control of the stand-in: while Offline, every ad request fails (RequestFail).</summary>
    public static class Network
    {
        public static bool Offline { get; set; } = Environment.GetEnvironmentVariable("FYBER_OFFLINE") == "1";
    }
}
