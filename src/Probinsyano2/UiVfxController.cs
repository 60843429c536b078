/*
 * Plays a list of particle systems on request, with the option to skip the first request after
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
    public class UiVfxController : MonoBehaviour
    {
        [SerializeField] private List<ParticleSystem> particles;
        [SerializeField] private bool ignoreFirstPlay;
        private bool hasFirstPlay;

        // Use this for initialization
        private void Start()
        {
            this.hasFirstPlay = false;
        }

        public void PlayVFX()
        {
            // With ignoreFirstPlay set, the first call only marks hasFirstPlay, and later calls
            // play every system.
            if (ignoreFirstPlay && !hasFirstPlay)
            {
                hasFirstPlay = true;
                return;
            }

            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Play();
            }
        }
    }
}
