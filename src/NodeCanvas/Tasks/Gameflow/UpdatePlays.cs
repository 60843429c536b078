/*
 * Action that counts plays in the AP2_Plays pref up to 5. At 5 or more it resets to 0 only when
 * the MysteryBox world variable is 1; otherwise the count holds, so 4 becomes 5 and then stays. It
 * logs a UniRate event on every run.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using DarkTonic.CoreGameKit;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    [Category("AP2/Gameflow")]
    public class UpdatePlays : ActionTask {
        protected override void OnExecute() {
            int plays = PlayerPrefsPlus.GetInt("AP2_Plays", 0);
            if (plays < 5) {
                PlayerPrefsPlus.SetInt("AP2_Plays", ++plays);
            }
            else if (plays >= 5 && WorldVariableTracker.GetWorldVariable("MysteryBox").CurrentIntValue == 1) {
                PlayerPrefsPlus.SetInt("AP2_Plays", 0);
            }

            UniRate.Instance.LogEvent(true);
            EndAction();
        }
    }
}
