/*
 * Sends the named damage event through a DamageDataDispatcher taken from the blackboard, then ends
 * in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;

namespace NodeCanvas.Tasks.Enemy
{
    using Node = NodeCanvas.Framework.Node;

    [Category("AP2/Message Events")]
    public class DispatchDamageData : ActionTask
    {
        public BBParameter<string> eventName;
        public BBParameter<DamageDataDispatcher> damageDataDispatcher;

        protected override string info =>
            "Dispatch damage data: " + eventName;

        protected override void OnExecute()
        {
            // The dispatcher is dereferenced without a check, so it must be assigned.
            damageDataDispatcher.value.SendDamageEvent(eventName.value);
            EndAction();
        }
    }
}
