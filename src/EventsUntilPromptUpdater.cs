using UnityEngine;

/// <summary>
/// Picks the rating-prompt threshold at startup, depending on whether the first prompt has been
/// shown.
/// </summary>
public class EventsUntilPromptUpdater : MonoBehaviour                             // Rating system, when the game starts
{
    [SerializeField]
    RateConfig rateConfig;

    // Use this for initialization
    void Start()
    {
        UpdateEventsUntilPromptValue();
    }

    private void UpdateEventsUntilPromptValue()                 
    {
        // The flag defaults to false, so a new install uses the first-prompt threshold.
        if (!PlayerPrefsPlus.GetBool("FirstRateShown", false))
        {
            UniRate.Instance.eventsUntilPrompt = rateConfig.firstEventsUntilPrompt;          // Based on config data set on the Inspector
        }
        else
        {
            UniRate.Instance.eventsUntilPrompt = rateConfig.succeedingEventsUntilPrompt;        
        }
    }
}
