// Stands in for the admob ad plugin: no ad network, only the members AdManager calls. Nothing
// works before initAdmob; one load readies one interstitial, which showing uses up.
using System;

namespace admob
{
    public enum AdSize { Banner }
    public enum AdPosition { BOTTOM_CENTER }

    public class Admob
    {
        static Admob instance;
        bool initialised;
        bool interstitialReady;

        public static Admob Instance() => instance ??= new Admob();

        public void initAdmob(string bannerID, string fullID) => initialised = true;
        public void loadInterstitial() => interstitialReady = initialised;
        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                Console.WriteLine("ad: interstitial");
            }
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            if (initialised)
            {
                Console.WriteLine($"ad: banner {size} at {position}");
            }
        }
    }
}
