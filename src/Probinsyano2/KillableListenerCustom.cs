using DarkTonic.CoreGameKit;
using UnityEngine.Events;

namespace Probinsyano2 {

    /// <summary>
    /// Raises UnityEvents when its Killable's health is depleted and when it despawns. A spawn
    /// task adds its listeners after each spawn, so the listeners of the previous use are cleared
    /// when the pooled object is spawned again.
    /// </summary>
    public class KillableListenerCustom : KillableListener {

        public UnityEvent OnHealthDepleted;
        public UnityEvent OnDespawning;

        public override void Spawned (Killable killable) {
            OnHealthDepleted.RemoveAllListeners ();
            OnDespawning.RemoveAllListeners ();
        }

        public override void HealthDepleted () {
            OnHealthDepleted.Invoke ();
        }

        public override void Despawned () {
            OnDespawning.Invoke ();
        }
    }
}
