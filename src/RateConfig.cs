/*
 * Asset holding two integer event counts for the first prompt and later prompts.
 */
using UnityEngine;

public class RateConfig : ScriptableObject 
{ 
#region variables
    public int firstEventsUntilPrompt;
    public int succeedingEventsUntilPrompt;
    #endregion
}
