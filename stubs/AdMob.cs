// Stand-in for the AdMob plug-in (namespace admob): plain, with no ad network; it prints what it
// would show.
using UnityEngine;

namespace admob
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public static class AdPosition
    {
        public const int BOTTOM_CENTER = 5;
    }

    public class Admob
    {
        static Admob instance;
        bool interstitialLoaded;
        readonly System.Collections.Generic.HashSet<string> banners = new System.Collections.Generic.HashSet<string>();

        public static Admob Instance() { return instance ?? (instance = new Admob()); }

        /// <summary>
        /// The plug-in sets up its ad units with these IDs; here the call does nothing.
        /// </summary>
        public void initAdmob(string bannerID, string fullID) { }

        /// <summary>
        /// Ready at once, whereas the plug-in loads the ad over the network.
        /// </summary>
        public void loadInterstitial() { interstitialLoaded = true; }

        public bool isInterstitialReady() { return interstitialLoaded; }

        public void showInterstitial()
        {
            if (!interstitialLoaded) return;
            Player.Print("ad: interstitial");
            interstitialLoaded = false;
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            if (banners.Add(instanceName)) Player.Print("ad: banner " + instanceName);
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName)) Player.Print("ad: banner removed " + instanceName);
        }
    }
}
