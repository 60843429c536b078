// Stand-in for UniRate: plain, the rating prompt is the platform's; counts logged events (in PlayerPrefs) and records a prompt each time a promptable event finds the count at the threshold.
using UnityEngine;

public class UniRate : MonoBehaviour
{
    const string EventCountKey = "UniRateEventCount";

    static UniRate instance;

    static UniRate() { EngineHost.OnReset(() => instance = null); }

    /// <summary>The live UniRate in the scene; one is created on a new GameObject when there is none.</summary>
    public static UniRate Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<UniRate>();
            if (instance == null) instance = new GameObject("UniRateManager").AddComponent<UniRate>();
            return instance;
        }
    }

    /// <summary>Events to log before the prompt may show.</summary>
    public int eventsUntilPrompt = 10;

    /// <summary>Plain: how many times the rating prompt was shown.</summary>
    public int promptShownCount;

    /// <summary>Events logged so far; kept in PlayerPrefs as UniRate keeps it.</summary>
    public int eventCount
    {
        get { return PlayerPrefs.GetInt(EventCountKey, 0); }
        set { PlayerPrefs.SetInt(EventCountKey, value); }
    }

    public void LogEvent(bool canPromptForRating)
    {
        eventCount++;
        if (canPromptForRating && eventCount >= eventsUntilPrompt) promptShownCount++;
    }
}
