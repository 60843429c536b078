/*
 * Sets the assigned EnergyBar's current value to the integer passed to UpdateBar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Probinsyano2
{
    public class GachaBarHandler : MonoBehaviour
    {
        public EnergyBar thisBar;

        public void UpdateBar(int value)
        {
            thisBar.SetValueCurrent(value);
        }
    }
}
