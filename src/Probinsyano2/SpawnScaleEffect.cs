using DG.Tweening;
using UnityEngine;

namespace Probinsyano2 {

    /// <summary>
    /// Grows the object in from nothing to its own scale, or shrinks it out to nothing.
    /// </summary>
    public class SpawnScaleEffect : MonoBehaviour {

        [SerializeField] private float duration = 0.3f;

        private Vector3 scale;

        private void Awake () {
            scale = transform.localScale;
        }

        public void PlayScaleEffect () {
            transform.DOKill ();
            transform.localScale = Vector3.zero;
            transform.DOScale (scale, duration);
        }

        public void PlayScaleEffectReverse () {
            transform.DOKill ();
            transform.DOScale (Vector3.zero, duration);
        }
    }
}
