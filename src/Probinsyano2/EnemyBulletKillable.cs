/*
 * Chooses which bullet-hole message to send, at this bullet's position, when its TakingDamage
 * reports a Killable. On the HidingArea layer, names containing ROCK in any case get the cement
 * variant and others get the normal hiding-place hole. The Player layer also gets the normal hole,
 * and any other layer sends nothing.
 */
using UnityEngine;

namespace Probinsyano2 {
    public class EnemyBulletKillable : DarkTonic.CoreGameKit.KillableListener {

        public override void TakingDamage(int damagePoints, DarkTonic.CoreGameKit.Killable enemy) {
            if(LayerMask.LayerToName(enemy.gameObject.layer) == "HidingArea") {
                if(enemy.gameObject.name.ToUpper().Contains("ROCK")) {
                    com.ootii.Messages.MessageDispatcher.SendMessageData("SpawnCementHidingPlaceBulletHole", transform.position);
                } else {
                    com.ootii.Messages.MessageDispatcher.SendMessageData("SpawnHidingPlaceBulletHole", transform.position);
                }
            } else if(LayerMask.LayerToName(enemy.gameObject.layer) == "Player") {
                com.ootii.Messages.MessageDispatcher.SendMessageData("SpawnHidingPlaceBulletHole", transform.position);
            }
        }
    }
}
