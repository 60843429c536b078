// Stand-in for Ultimate Status Bar: UltimateStatusBar - plain, drawing the bar is the UI's; keeps the last status it is given.
using UnityEngine;

public class UltimateStatusBar : MonoBehaviour
{
    public float currentValue { get; private set; }
    public float maxValue { get; private set; }

    public void UpdateStatus(float currentValue, float maxValue)
    {
        this.currentValue = currentValue;
        this.maxValue = maxValue;
    }
}
