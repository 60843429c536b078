/*
 * Rebroadcasts changes of the world variable named by the base class as WORLD_VARIABLE_CHANGED_
 * plus the upper-cased name, carrying a WorldVariableData with new and old values; listeners such
 * as WorldVariableListenerTMPProInt subscribe under that name. With isDispatchOnStart it also
 * sends one message after the tracker has finished initializing, with both values equal to the
 * current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;


namespace GarleLin {
	public class WorldVariableDispatcher : WorldVariableListener {
		[SerializeField]
		private bool isDispatchOnStart;
		/*********************************************************************
 * monobehaviour message
 *************************************************/
		private void Start() {
			if (isDispatchOnStart)
				StartCoroutine(CoSync());
		}
		private IEnumerator CoSync() {
			while (WorldVariableTracker.IsInitializing)
				yield return null;

			var data = new WorldVariableData<int>() {
				newValue = WorldVariableTracker.GetWorldVariable(base.variableName).CurrentIntValue,
				oldValue = WorldVariableTracker.GetWorldVariable(base.variableName).CurrentIntValue
			};
			MessageDispatcher.SendMessage(this, "WORLD_VARIABLE_CHANGED_" + base.variableName.ToUpper(), data, 0f);
		}

		public override void UpdateValue(int newValue, int oldVal) {
			var data = new WorldVariableData<int>() {
				newValue = newValue,
				oldValue = oldVal
			};
			MessageDispatcher.SendMessage(this, "WORLD_VARIABLE_CHANGED_" + base.variableName.ToUpper(), data, 0f);
		}
		
		/// <summary>
		/// Float changes use the same message name but a WorldVariableData&lt;float&gt; payload, so
		/// listeners must expect that type.
		/// </summary>
		public override void UpdateFloatValue(float newValue, float oldVal) {
			var data = new WorldVariableData<float>() {
				newValue = newValue,
				oldValue = oldVal
			};
			MessageDispatcher.SendMessage(this, "WORLD_VARIABLE_CHANGED_" + base.variableName.ToUpper(), data, 0f);
		}
	}

	public class WorldVariableData<T> {
		public T newValue;
		public T oldValue;
	}
}
