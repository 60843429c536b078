/*
 * Calls the Firebase Analytics.Init once, from this component's Start.
 */
using SA.AndroidNative.Firebase;
using UnityEngine;

public class FirebaseAnalyticsInitializer : MonoBehaviour {

    void Start() {
        Analytics.Init();
    }
}
