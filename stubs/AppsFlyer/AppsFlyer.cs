// Stand-in for the AppsFlyer SDK: plain, attribution is the service's; keeps the settings and listeners it is told and counts the app launches tracked.
using UnityEngine;

public static class AppsFlyer
{
    static AppsFlyer() { EngineHost.OnReset(Clear); }

    public static string appsFlyerKey { get; private set; }
    public static string appID { get; private set; }
    public static bool isDebug { get; private set; }
    /// <summary>Callback object and method names given to createValidateInAppListener: object, success, failure.</summary>
    public static string[] validateInAppListener { get; private set; }
    /// <summary>Callback object and method names given to loadConversionData: object, success, error.</summary>
    public static string[] conversionDataListener { get; private set; }
    public static int appLaunchesTracked { get; private set; }

    public static void setAppsFlyerKey(string key) { appsFlyerKey = key; }
    public static void setAppID(string appleAppId) { appID = appleAppId; }
    public static void setIsDebug(bool shouldEnable) { isDebug = shouldEnable; }

    public static void createValidateInAppListener(string objectName, string callbackMethod, string callbackFailedMethod)
    {
        validateInAppListener = new[] { objectName, callbackMethod, callbackFailedMethod };
    }

    public static void loadConversionData(string objectName, string callbackMethod, string callbackFailedMethod)
    {
        conversionDataListener = new[] { objectName, callbackMethod, callbackFailedMethod };
    }

    public static void trackAppLaunch() { appLaunchesTracked++; }

    static void Clear()
    {
        appsFlyerKey = appID = null;
        isDebug = false;
        validateInAppListener = conversionDataListener = null;
        appLaunchesTracked = 0;
    }
}
