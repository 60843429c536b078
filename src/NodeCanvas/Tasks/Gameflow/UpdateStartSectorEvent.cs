/*
 * Action that advances the sector number and names the matching event, so sector 2 becomes 3 and
 * the event becomes "StartSector3".
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
	
	[Category("AP2/Gameflow")]
	public class UpdateStartSectorEvent : ActionTask {
		public BBParameter<int> currentSectorNum;

		public BBParameter<string> startSectorEvent;

		protected override void OnExecute () {
			currentSectorNum.value++;
			startSectorEvent.value = "StartSector" + currentSectorNum.value;
			EndAction();
		}
	}
}
