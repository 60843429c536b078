/*
 * PlayMaker action that sends the string in message through MessageDispatcher with zero delay,
 * then finishes.
 */
using UnityEngine;

namespace GarleLin {
	using HutongGames.PlayMaker;
	using com.ootii.Messages;

	[ActionCategory("GarleLin")]
	public class GenericMessageDispatcherAction : FsmStateAction {
		public FsmString message;

		public override void OnEnter() {
			MessageDispatcher.SendMessage(message.Value, 0f);	
			Finish();
		}
	}
}
