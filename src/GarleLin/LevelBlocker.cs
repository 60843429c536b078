using System;
using MadLevelManager;
using SIS;
using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// Stands on the map before a level that is bought with coins. Its animator shows the state:
	/// "Blocked" while the level before it is not completed, "Active" while it can be bought, and
	/// "Unblocked" once bought, when the level is unlocked.
	/// </summary>
	public class LevelBlocker : MonoBehaviour {
		public LevelBlockerConfig config;
		[SerializeField] private Animator animator;

		public void SetBlocked() {
			animator.SetTrigger("Blocked");
		}

		public void SetActive() {
			animator.SetTrigger("Active");
		}

		/// <summary>
		/// Pays the price and unlocks the level if it is still locked.
		/// </summary>
		public void SetUnblocked() {
			if (MadLevelProfile.IsLocked(config.levelName)) {
				DBManager.SetFunds(LevelBlockerConfig.currency, DBManager.GetFunds(LevelBlockerConfig.currency) - config.price);
				MadLevelProfile.SetLocked(config.levelName, false);
			}
			animator.SetTrigger("Unblocked");
		}
	}

	/// <summary>
	/// The level a blocker gates, its price in coins and its two prompts. A prompt template takes
	/// {0} the level, {1} the price and {2} the level that must be completed first.
	/// </summary>
	[Serializable]
	public class LevelBlockerConfig {
		public const string currency = "coins";

		public string levelName;
		public int price;
		public string purchaseLevelMessage = "Unlock {0} for {1} coins?";
		public string unlockLevelMessage = "Complete {2} to unlock {0}.";

		public bool CanPurchase {
			get { return DBManager.GetFunds(currency) >= price; }
		}

		/// <summary>
		/// The level before this one, in the map's order, is completed (the first level needs none).
		/// </summary>
		public bool CanUnlockNow {
			get {
				string previous = PreviousLevelName();
				return previous == null || MadLevelProfile.IsCompleted(previous);
			}
		}

		public string GetPurchaseLevelMessage() {
			return string.Format(purchaseLevelMessage, levelName, price, PreviousLevelName());
		}

		public string GetUnlockLevelMessage() {
			return string.Format(unlockLevelMessage, levelName, price, PreviousLevelName());
		}

		private string PreviousLevelName() {
			var levels = MadLevelConfiguration.GetActive().levels;
			int index = levels.FindIndex(x => x.name == levelName);
			return index > 0 ? levels[index - 1].name : null;
		}
	}
}
