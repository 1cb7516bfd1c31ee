// Stand-in for the Google Mobile Ads plug-in (an ad service, not rebuilt): an ad unit loads a
// request, and showing it prints the unit and the request's test devices and uses the loaded ad up.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        SmartBanner
    }

    public enum AdPosition
    {
        TopLeft
    }

    /// <summary>
    /// Placeholder for the ad that CustomNativeEventArgs carries.
    /// </summary>
    public class CustomNativeTemplateAd
    {
    }

    public class AdRequest
    {
        private readonly List<string> testDevices = new List<string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }

        public override string ToString() => "test devices " + string.Join(", ", testDevices);
    }

    public class InterstitialAd
    {
        private readonly string unit;
        private AdRequest loaded;

        public InterstitialAd(string adUnitId)
        {
            unit = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = request;
            Console.WriteLine("Ads: " + unit + " loaded");
        }

        public void Show()
        {
            Console.WriteLine(loaded == null ? "Ads: " + unit + " has nothing loaded" : "Ads: showing " + unit + ", " + loaded);
            loaded = null;
        }
    }

    /// <summary>
    /// Loads and shows as the interstitial does; size and position are not drawn.
    /// </summary>
    public class BannerView : InterstitialAd
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId)
        {
        }
    }
}
