// Stand-in for the rest of the Google Mobile Ads API that the game names, and for the ad service: a
// client that loads at once and, when shown, opens and closes at once. Not an ad service.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize { }

    public class InterstitialAd : IAdListener
    {
        readonly IGoogleMobileAdsInterstitialClient client;
        public event EventHandler<EventArgs> AdLoaded, AdClosed;

        public InterstitialAd(string adUnitId)
        {
            client = new StandInInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public bool IsLoaded() => client.IsLoaded();
        public void Show() => client.ShowInterstitial();
        public void Destroy() => client.DestroyInterstitial();

        void IAdListener.FireAdLoaded() => AdLoaded?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdFailedToLoad(string message) { }
        void IAdListener.FireAdOpened() { }
        void IAdListener.FireAdClosing() { }
        void IAdListener.FireAdClosed() => AdClosed?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdLeftApplication() { }
    }
}

namespace GoogleMobileAds.Common
{
    /// <summary>The ad service stand-in: one `[ad] …` line for each step.</summary>
    internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        readonly IAdListener listener;
        string unitId;
        bool loaded;

        public StandInInterstitialClient(IAdListener listener) { this.listener = listener; }

        public void CreateInterstitialAd(string adUnitId) => unitId = adUnitId;

        public void LoadAd(GoogleMobileAds.Api.AdRequest request)
        {
            loaded = true;
            Engine.Out.WriteLine("[ad] loaded " + unitId);
            listener.FireAdLoaded();
        }

        public bool IsLoaded() => loaded;

        public void ShowInterstitial()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Out.WriteLine("[ad] shown " + unitId);
            listener.FireAdOpened();
            listener.FireAdClosing();
            Engine.Out.WriteLine("[ad] closed " + unitId);
            listener.FireAdClosed();
        }

        public void DestroyInterstitial() => loaded = false;
    }
}
