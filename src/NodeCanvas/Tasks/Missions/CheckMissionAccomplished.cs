/*
 * A NodeCanvas action that asks the blackboard's missions handler to evaluate and store the earned
 * medal, then ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Probinsyano2;

namespace NodeCanvas.Tasks.Missions
{
    [Category("AP2/Missions")]
    public class CheckMissionAccomplished : ActionTask
    {
        [RequiredField]
        public BBParameter<MissionsHandler> missionsHandler;

        protected override void OnExecute()
        {
            missionsHandler.value.CheckMissionAccomplished();
            EndAction(true);
        }
    }
}
