// Replacement for Unbiased Time: UnbiasedTime - the time read from the device clock (DateTime.Now), through the live component.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    static UnbiasedTime instance;

    static UnbiasedTime() { EngineHost.OnReset(() => instance = null); }

    /// <summary>The live UnbiasedTime in the scene; one is created on a new GameObject when there is none.</summary>
    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UnbiasedTime>();
            if (instance == null) instance = new GameObject("UnbiasedTimeSingleton").AddComponent<UnbiasedTime>();
            return instance;
        }
    }

    public DateTime Now() { return DateTime.Now; }
}
