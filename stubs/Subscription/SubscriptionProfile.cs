// Stand-in for the Subscription SDK's player profile (Subscription.Internal): working, the profile's fields are kept in PlayerPrefs and read back by ReloadPrefs.
using UnityEngine;

namespace Subscription.Internal
{
    public class SubscriptionProfileManager
    {
        static SubscriptionProfileManager current;

        static SubscriptionProfileManager() { EngineHost.OnReset(() => current = null); }

        /// <summary>The one manager; its profile is loaded from PlayerPrefs when first made.</summary>
        public static SubscriptionProfileManager instance
        {
            get
            {
                if (current == null) current = new SubscriptionProfileManager();
                return current;
            }
        }

        SubscriptionProfileManager() { profile = new SubscriptionProfile(); }

        public SubscriptionProfile profile { get; private set; }
    }

    /// <summary>
    /// The signed-in player's profile. Setting a field writes it to PlayerPrefs at once; the getters answer the
    /// values loaded last (ReloadPrefs reads PlayerPrefs again, e.g. after the host changed them).
    /// </summary>
    public class SubscriptionProfile
    {
        /// <summary>The PlayerPrefs keys of the profile's fields.</summary>
        public const string MobileNumberKey = "Subscription.MobileNumber", FacebookIdKey = "Subscription.FacebookId", DailyRewardKey = "Subscription.DailyReward";

        string mobileNumber, facebookId;
        int dailyReward;

        internal SubscriptionProfile() { ReloadPrefs(); }

        public string MobileNumber
        {
            get { return mobileNumber; }
            set { mobileNumber = value ?? ""; PlayerPrefs.SetString(MobileNumberKey, mobileNumber); }
        }

        public string FacebookId
        {
            get { return facebookId; }
            set { facebookId = value ?? ""; PlayerPrefs.SetString(FacebookIdKey, facebookId); }
        }

        public int DailyReward
        {
            get { return dailyReward; }
            set { dailyReward = value; PlayerPrefs.SetInt(DailyRewardKey, value); }
        }

        /// <summary>True when the player registered with a mobile number or with Facebook.</summary>
        public bool IsRegistered { get { return mobileNumber.Length > 0 || facebookId.Length > 0; } }

        public void ReloadPrefs()
        {
            mobileNumber = PlayerPrefs.GetString(MobileNumberKey, "");
            facebookId = PlayerPrefs.GetString(FacebookIdKey, "");
            dailyReward = PlayerPrefs.GetInt(DailyRewardKey, 0);
        }
    }
}
