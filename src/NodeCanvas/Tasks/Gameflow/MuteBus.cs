/*
 * Action that mutes the named MasterAudio bus only while AudioSettingsManager's SfxStatus is true,
 * and ends at once either way.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using DarkTonic.MasterAudio;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
	
	[Category("AP2/Gameflow")]
	public class MuteBus : ActionTask {
        [RequiredField]
		public string busName;

		protected override void OnExecute() {
            if (AudioSettingsManager.Instance.SfxStatus) {
                MasterAudio.MuteBus(busName);
            }
			EndAction();
		}
	}
}
