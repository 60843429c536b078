/*
 * Exposes one public call that plays the assigned particle system.
 */
using UnityEngine;

namespace Probinsyano2
{
	public class AnimationEventHandler : MonoBehaviour 
	{
		[SerializeField] ParticleSystem particle;

		public void PlayParticle()
		{
			particle.Play();
		}
	}
}
