/*
 * Action that adds CoinsCollected and BonusFinalStars to the Coins world variable and saves the
 * total as "coins" funds. For example, 100 + 20 + 3 saves 123; running it again adds both amounts
 * a second time.
 */
namespace NodeCanvas.Tasks.Gameflow
{
    using DarkTonic.CoreGameKit;
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;
	
	[Category("AP2/Gameflow")]
	public class SaveCollectedCoins : ActionTask {
		protected override void OnExecute () {
            WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue += WorldVariableTracker.GetWorldVariable("CoinsCollected").CurrentIntValue;
            WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue += WorldVariableTracker.GetWorldVariable("BonusFinalStars").CurrentIntValue;

            SIS.DBManager.SetFunds("coins", WorldVariableTracker.GetWorldVariable("Coins").CurrentIntValue);
            EndAction();
		}
	}
}
