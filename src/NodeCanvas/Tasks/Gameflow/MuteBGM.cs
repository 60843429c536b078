/*
 * Action that mutes the named MasterAudio playlist only while AudioSettingsManager's BgmStatus is
 * true, and ends at once either way.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using DarkTonic.MasterAudio;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
	
	[Category("AP2/Gameflow")]
	public class MuteBGM : ActionTask {
        [RequiredField]
		public string playlistName;

		protected override void OnExecute() {
            if (AudioSettingsManager.Instance.BgmStatus) {
                MasterAudio.MutePlaylist(playlistName);
            }
			EndAction();
		}
	}
}
