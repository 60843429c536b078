/*
 * Condition that is always false when polled, but reports true through YieldReturn when a
 * PLAYER_ARRIVED_RUN message arrives. The listener exists only while the task is enabled, so any
 * message sent outside that window is missed.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using com.ootii.Messages;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using Probinsyano2;

    [Category("AP2/Player")]
	public class HasPlayerArrivedOnRunPoint : ConditionTask {
		TriggerPointType pointType;

		protected override void OnEnable() {
			MessageDispatcher.AddListener(MessageEvents.PLAYER_ARRIVED_RUN, EventReceived);
		}

		protected override void OnDisable() {
			MessageDispatcher.RemoveListener(MessageEvents.PLAYER_ARRIVED_RUN, EventReceived);
		}

		protected override bool OnCheck() {
			return false;
		}

		private void EventReceived(IMessage rMessage) {
			YieldReturn(true);
		}

		protected override string info {
			get { return "PlayerArrivedRun event is received"; }
		}
	}
}
