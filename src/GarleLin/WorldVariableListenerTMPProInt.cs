/*
 * Shows an integer world variable as prefix plus number. It reads the value at Start, then, while
 * enabled, follows the WORLD_VARIABLE_CHANGED_ messages that WorldVariableDispatcher sends under
 * the same upper-cased name. Each message first raises onUpdated; with isTween set, the text is
 * left for that handler to change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;
using TMPro;

namespace GarleLin {
	public class WorldVariableListenerTMPProInt : MonoBehaviour {
		[SerializeField]
		private TextMeshProUGUI textMesh;
		[SerializeField]
		private string prefix;
		[SerializeField]
		private string variableName;
		[System.Serializable]
		public class UpdatedEvent : UnityEngine.Events.UnityEvent<int, int> {}

		public UpdatedEvent onUpdated;
		[SerializeField]
		private bool isTween;
		private void Start() {
			UpdateText(WorldVariableTracker.GetWorldVariable(variableName).CurrentIntValue);
		}
		private IEnumerator CoUpdateText() {
			while (WorldVariableTracker.IsInitializing)
				yield return null;
			UpdateText(WorldVariableTracker.GetWorldVariable(variableName).CurrentIntValue);
		}
		
		private void OnEnable() {
			MessageDispatcher.AddListener("WORLD_VARIABLE_CHANGED_" + variableName.ToUpper(), OnMessageRecieved, true);
		}
		private void OnDisable() {
			MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_" + variableName.ToUpper(), OnMessageRecieved);
		}
		private void OnDestroy() {
			MessageDispatcher.RemoveListener("WORLD_VARIABLE_CHANGED_" + variableName.ToUpper(), OnMessageRecieved);
		}
		public void UpdateText(int value) {
			textMesh.text = prefix + value.ToString();
		}
		private void OnMessageRecieved(IMessage message) {
			// The payload must be a WorldVariableData<int>; e.g. old 10 and new 15 invoke
			// onUpdated(10, 15), then show prefix plus 15.
			int oldValue = (((WorldVariableData<int>)message.Data).oldValue);
			int newValue = (((WorldVariableData<int>)message.Data).newValue);
			if (onUpdated != null)
				onUpdated.Invoke(oldValue, newValue);
			if (isTween) {
				return;
			}
			UpdateText(newValue);
		}
	}
}
