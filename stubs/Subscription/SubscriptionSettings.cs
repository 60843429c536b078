// Stand-in for the Subscription SDK's settings (Subscription.SubscriptionSettings): plain, the project's configuration; the host sets the APK type and the leaderboard id on Instance.
using UnityEngine;

namespace Subscription
{
    /// <summary>The build flavour. GOOGLE_PLAY is the stand-in's name for the default (non-WOOT) build.</summary>
    public enum SubscriptionAPKType { GOOGLE_PLAY, WOOT }

    public class SubscriptionSettings : ScriptableObject
    {
        static SubscriptionSettings instance;

        static SubscriptionSettings() { EngineHost.OnReset(() => instance = null); }

        /// <summary>The one settings asset, made on first use with the defaults (GOOGLE_PLAY, no leaderboard id).</summary>
        public static SubscriptionSettings Instance
        {
            get
            {
                if (instance == null) instance = CreateInstance<SubscriptionSettings>();
                return instance;
            }
        }

        public SubscriptionAPKType APK;
        /// <summary>The Google Play leaderboard the game submits to and loads from.</summary>
        public string LeaderboardId = "";
    }
}
