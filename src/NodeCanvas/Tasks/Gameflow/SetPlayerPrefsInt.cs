/*
 * Action that writes the fixed integer value under key through PlayerPrefsPlus, then ends at once.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

	[Category("AP2/Gameflow")]
	public class SetPlayerPrefsInt : ActionTask {
        [RequiredField]
		public string key;

        [RequiredField]
		public int value;

		protected override void OnExecute () {
            PlayerPrefsPlus.SetInt(key, value);
            EndAction();
		}
	}
}
