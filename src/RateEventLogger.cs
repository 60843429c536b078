using UnityEngine;

/// <summary>
/// UnityEvent-facing wrappers around the UniRate event counter and the first-rate flag.
/// </summary>
public class RateEventLogger : MonoBehaviour
{
    [SerializeField]
    RateConfig rateConfig;

    // Use this for initialization
    void Start()
    {

    }

    public void LogEvent()
    { 
         UniRate.Instance.LogEvent(true);
    }

    public void ResetEventCount()
    {
        // Zeroing the count restarts the countdown toward the next prompt.
        UniRate.Instance.eventCount = 0;
    }

    public void UpdateEventsUntilPromptValue()
    {
        UniRate.Instance.eventsUntilPrompt = rateConfig.succeedingEventsUntilPrompt;            // Set based on the data stored on the inspector
    }

    public void SaveFirstRateShown()                // When first rate is shown, the prefs will save it
    {
        // Read by EventsUntilPromptUpdater on the next start to choose the succeeding threshold.
        PlayerPrefsPlus.SetBool("FirstRateShown", true);
    }
}
