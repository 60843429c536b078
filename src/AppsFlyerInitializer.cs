using UnityEngine;

public class AppsFlyerInitializer : MonoBehaviour {

    public bool enableAppsFlyer;
    public string appID = "YOUR_APP_ID";

    // Start is called before the first frame update
    void Start() {
        // AppsFlyer stays off unless this flag is enabled in the inspector.
        if(enableAppsFlyer) {
            InitializeAppsFlyer();
        }
    }

    private void InitializeAppsFlyer() {
        //Mandatory - set your AppsFlyer’s Developer key.
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        /* Mandatory - set your app ID */
        AppsFlyer.setAppID(appID);
        // Debug logging is turned on for every build that enables AppsFlyer.
        AppsFlyer.setIsDebug(true);

        //For in-app purchase validation
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        // The callback object and method names are strings that must match a scene object and its
        // methods.
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");


        //Start SDK - Mandatory
        AppsFlyer.trackAppLaunch();
    }
}
