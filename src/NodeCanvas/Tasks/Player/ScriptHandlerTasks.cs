/*
 * Two behaviour-graph actions that switch a character's aiming on or off as a unit. One enables
 * and the other disables the same three blackboard components: SimpleAimingSystem, LookAtIK and
 * AimIK. Each finishes successfully inside its execute call, so the graph moves on in the same
 * step.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Player
{
    [Category("AP2/Player")]
    public class EnableableAimingScriptActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<RootMotion.Demos.SimpleAimingSystem> scriptContainer;
        [RequiredField]
        public BBParameter<RootMotion.FinalIK.LookAtIK> lookAtContainer;
        [RequiredField]
        public BBParameter<RootMotion.FinalIK.AimIK> aimIKContainer;

        protected override void OnExecute()
        {
            // All three are switched together, so the aiming script and both IK solvers are never
            // left in mixed states by this task.
            scriptContainer.value.enabled = true;
            lookAtContainer.value.enabled = true;
            aimIKContainer.value.enabled = true;
            EndAction(true);
        }
    }

    [Category("AP2/Player")]
    public class DisableAimingScriptActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<RootMotion.Demos.SimpleAimingSystem> scriptContainer;
        [RequiredField]
        public BBParameter<RootMotion.FinalIK.LookAtIK> lookAtContainer;
        [RequiredField]
        public BBParameter<RootMotion.FinalIK.AimIK> aimIKContainer;

        protected override void OnExecute()
        {
            // Mirrors the enable task component for component, so running one after the other
            // restores the starting state.
            scriptContainer.value.enabled = false;
            lookAtContainer.value.enabled = false;
            aimIKContainer.value.enabled = false;
            EndAction(true);
        }
    }
}
