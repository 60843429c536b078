/*
 * Shows an integer world variable in a text and can count up to it with a DOTweenAnimateInt. With
 * isTween, Awake first shows the starting fraction; Tween plays from that fraction to the full
 * value and writes each step to the text.
 */
using UnityEngine;
using UnityEngine.Events;
using DarkTonic.CoreGameKit;
using TMPro;
using DG.Tweening;
using EasyEditor;


namespace GarleLin {
	public class WorldVariableResultInt : MonoBehaviour {
		[SerializeField]
		private string variableName;
		[SerializeField]
		private TextMeshProUGUI textMesh;
		[SerializeField]
		private string prefix;
		[SerializeField]
		private bool isTweenOnStart;
		
		[SerializeField]
		private float tweenStartPercent;
		[SerializeField]
		private DOTweenAnimateInt tweener;
		[SerializeField]
		private bool isTween;
		private void Awake() {
			int value = WorldVariableTracker.GetWorldVariable(variableName).CurrentIntValue;
			if (isTween) {
				// E.g. value 200 and tweenStartPercent 0.25 show prefix plus 50; the cast
				// truncates.
				textMesh.text = prefix + ((int)(value * tweenStartPercent)).ToString();
			} else {
				textMesh.text = prefix + value.ToString();
			}
		}
		private void Start() {
			if (isTweenOnStart) {
				Tween();
			}
			
		}

		[Inspector]
		public void Tween() {
			int value = WorldVariableTracker.GetWorldVariable(variableName).CurrentIntValue;
			tweener.DoPlay((int)(value * tweenStartPercent), value);
			// Removing before adding keeps a single listener across repeated Tween calls.
			tweener.onUpdate.RemoveListener(OnUpdateTweenValue);
			tweener.onUpdate.AddListener(OnUpdateTweenValue);
		}

		public void Tween(UnityAction completeCallback) {
			tweener.onComplete.RemoveListener(completeCallback);
			tweener.onComplete.AddListener(completeCallback);
			Tween();
		}

		public void OnUpdateTweenValue(int value) {
			textMesh.text = prefix + value.ToString();
		}
	}
}
