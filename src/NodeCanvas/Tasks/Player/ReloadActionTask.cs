/*
 * Behaviour-graph action that calls Reload once on the blackboard's WeaponReloader and ends
 * successfully in that same execute call.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Player
{
    [Category("AP2/Player")]
    public class ReloadActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<Probinsyano2.WeaponReloader> reloader;

        protected override void OnExecute()
        {
            reloader.value.Reload();
            EndAction(true);
        }
    }
}
