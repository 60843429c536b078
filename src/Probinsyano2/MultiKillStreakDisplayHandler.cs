/*
 * Shows the multi-kill effect for one second per call. Any pending hide timer is cleared first, so
 * a new multi-kill restarts the window instead of hiding the effect early.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using Timers;

namespace Probinsyano2
{
    public class MultiKillStreakDisplayHandler : MonoBehaviour
    {
        [SerializeField] GameObject multiKillEffect;

        void Start()
        {

        }

        public void ShowMultiKillEffect()
        {
            TimersManager.ClearTimer(HideMultiKillEffect);

            multiKillEffect.SetActive(true);
            
            TimersManager.SetTimer(this, 1f, HideMultiKillEffect);
        }

        void HideMultiKillEffect()
        {
            multiKillEffect.SetActive(false);
        }
    }
}
