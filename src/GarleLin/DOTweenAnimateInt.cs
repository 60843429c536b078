using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GarleLin {
	/// <summary>
	/// Counts an int from one value to another over the duration: onUpdate gets each value as the
	/// tween runs, onComplete fires at the end.
	/// </summary>
	public class DOTweenAnimateInt : MonoBehaviour {
		[SerializeField] private float duration = 1f;
		public UnityEvents.I onUpdate;
		public UnityEvent onComplete;

		private Tween tween;

		public void DoPlay(int from, int to) {
			if (tween != null) {
				tween.Kill();
			}
			int value = from;
			tween = DOTween.To(() => value, x => { value = x; onUpdate.Invoke(value); }, to, duration)
				.OnComplete(onComplete.Invoke);
		}
	}
}
