// Replacement for Energy Bar Toolkit: EnergyBar - the bar's value, kept within its range (drawing the bar is the UI's).
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueCurrent = 50;
    public int valueMin = 0;
    public int valueMax = 100;

    public void SetValueCurrent(int value) { valueCurrent = InRange(value); }

    public void SetValueMax(int value)
    {
        valueMax = value;
        valueCurrent = InRange(valueCurrent);
    }

    int InRange(int value) { return value < valueMin ? valueMin : value > valueMax ? valueMax : value; }
}
