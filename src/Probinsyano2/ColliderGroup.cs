/*
 * Switches a fixed set of colliders on or off together: either just the collider components, or
 * the whole GameObjects that hold them, which toggles everything else on those objects too.
 */
namespace Probinsyano2
{
    using UnityEngine;

    public class ColliderGroup : MonoBehaviour {
		[SerializeField]
		private Collider[] colliders;

		public void SetEnabled(bool enabled) {
            for (int i = 0; i < colliders.Length; i++) {
                colliders[i].enabled = enabled;
            }
        }

        public void SetGameObjectEnabled(bool enable) {
            for (int i = 0; i < colliders.Length; i++) {
                colliders[i].gameObject.SetActive(enable);
            }
        }
	}
}
