/*
 * Behaviour-graph action that sets every collider in the blackboard list to enabled or disabled to
 * match isCollision, then ends successfully in the same call.
 */
using System.Collections.Generic;
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("AP2/Player")]
public class ColliderController : ActionTask
{
    public BBParameter<List<Collider>> playerCollider;
    public BBParameter<bool> isCollision;

    protected override void OnExecute()
    {
        foreach (var coll in playerCollider.value)
        {
            coll.enabled = isCollision.value;
        }
        EndAction(true);
    }
}
