/*
 * Sets the wave blackboard's isBossKilled flag to true when a BOSS_KILLED message is dispatched.
 * The listener is added in OnEnable and removed in both OnDisable and OnDestroy, so a disabled
 * handler ignores the message. Nothing here sets the flag back to false.
 */
using UnityEngine;
using com.ootii.Messages;
using NodeCanvas.Framework;

namespace Probinsyano2 {
    public class BossKilledHandler : MonoBehaviour {
        [SerializeField]
        private Blackboard waveBlackboard;

        void Start() {

        }

        private void OnEnable() {
            MessageDispatcher.AddListener(MessageEvents.BOSS_KILLED, OnBossKilled);
        }

        private void OnDisable() {
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_KILLED, OnBossKilled);
        }

        private void OnDestroy() {
            MessageDispatcher.RemoveListener(MessageEvents.BOSS_KILLED, OnBossKilled);
        }

        private void OnBossKilled(IMessage msg) {
            waveBlackboard.GetVariable<bool>("isBossKilled").value = true;
        }
    }
}
