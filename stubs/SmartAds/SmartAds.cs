// Stand-in for the maker's SmartAds Android plugin (ads and the remove-ads purchase): init and banner events fire
// in the next frame; attributes and banner metrics come from the device settings; ads print what would show.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Renvarix.Android
{
    public class SmartAds
    {
        public static event EventHandler OnInitCompleted;
        public static event EventHandler OnBannerAvailable;

        private static bool removeAdsPurchased;
        private bool inGameInterstitialEnabled = true;

        public SmartAds()
        {
            new GameObject("SmartAds").AddComponent<SmartAdsCallbacks>().ads = this;
        }

        // Only tests call this; otherwise the remove-ads purchase stays unpaid.
        public static void SetRemoveAdsPurchasedForTest(bool purchased)
        {
            removeAdsPurchased = purchased;
        }

        public bool InGameInterstitialEnabled
        {
            set
            {
                inGameInterstitialEnabled = value;
                Console.WriteLine("[ads] in-game fullscreen ads " + (value ? "on" : "off"));
            }
        }

        public void SetBannerHidden(bool hidden)
        {
            Console.WriteLine("[ads] banner " + (hidden ? "hidden" : "shown"));
        }

        public void SetupBannerContainerSize(int width, int height)
        {
            Console.WriteLine("[ads] banner container size " + width + " x " + height);
        }

        public void SetupBannerContainerGravity(int gravity)
        {
            Console.WriteLine("[ads] banner container gravity " + gravity);
        }

        public void EnableBanner()
        {
            Console.WriteLine("[ads] banner enabled");
        }

        public void RestorePurchases()
        {
            Console.WriteLine("[ads] purchases restored: remove-ads " + (removeAdsPurchased ? "purchased" : "not purchased"));
        }

        public bool IsRemoveAdsPurchased()
        {
            return removeAdsPurchased;
        }

        public string GetAttribute(string key)
        {
            JToken value = Settings()?["attributes"]?[key];
            return value == null || value.Type == JTokenType.Null ? null : (string)value;
        }

        public Rect GetBannerMetrics()
        {
            JToken m = Settings()?["bannerMetrics"];
            if (m == null || m.Type != JTokenType.Object)
                return new Rect(0, 0, 0, 0);
            return new Rect((float)(m["x"] ?? 0), (float)(m["y"] ?? 0), (float)(m["width"] ?? 0), (float)(m["height"] ?? 0));
        }

        public void ShowStartMatch()
        {
            ShowInGame("start of match");
        }

        public void ShowEndMatch()
        {
            ShowInGame("end of match");
        }

        private void ShowInGame(string when)
        {
            if (removeAdsPurchased)
                Console.WriteLine("[ads] no fullscreen ad: " + when + " (remove-ads purchased)");
            else if (!inGameInterstitialEnabled)
                Console.WriteLine("[ads] no fullscreen ad: " + when + " (in-game ads off)");
            else
                Console.WriteLine("[ads] fullscreen ad: " + when);
        }

        private static JToken Settings()
        {
            return DeviceSettings.Data?["smartAds"];
        }

        internal void Ready()
        {
            Console.WriteLine("[ads] init completed");
            OnInitCompleted?.Invoke(this, EventArgs.Empty);
            if (!removeAdsPurchased)
            {
                Console.WriteLine("[ads] banner available");
                OnBannerAvailable?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    // A hidden helper: in its first Update (the frame after SmartAds was created) it tells the game that the
    // plugin is ready, then goes away.
    internal class SmartAdsCallbacks : MonoBehaviour
    {
        internal SmartAds ads;

        private void Update()
        {
            Destroy(gameObject);
            ads.Ready();
        }
    }

    public class LayoutParams
    {
        public const int MATCH_PARENT = -1;
    }

    public class Gravity
    {
        public const int BOTTOM = 80;
    }
}
