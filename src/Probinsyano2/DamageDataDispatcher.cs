/*
 * Dispatches the DamageBuffer's shared DamageData as message data, under either a given event name
 * or the configured one. Receivers get the buffer's current, reused object.
 */
using UnityEngine;
using com.ootii.Messages;

namespace Probinsyano2 {
    public class DamageDataDispatcher : MonoBehaviour {
        [SerializeField]
        private string eventName;

        [SerializeField]
        private DamageBuffer damageBuffer;

        public void SendDamageEvent(string eventName) {
            MessageDispatcher.SendMessageData(eventName, damageBuffer.DamageData);
        }

        public void SendDamageEvent() {
            SendDamageEvent(eventName);
        }
    }
}
