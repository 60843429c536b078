/*
 * Fills one leaderboard row's rank, name and score texts from a GPScore and colors them; rank and
 * name use mineTextColor on the local player's row.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace GarleLin {
	public class LeaderboardItem : MonoBehaviour {
		[SerializeField]
		public TextMeshProUGUI rankText;
		[SerializeField]
		public TextMeshProUGUI nameText;
		[SerializeField]
		public TextMeshProUGUI scoreText;
		[SerializeField]
		public Image panelImage;
		
		[SerializeField]
		private Color oddPanelColor;
		[SerializeField]
		private Color evenPanelColor;
		[SerializeField]
		private Color mineTextColor;
		[SerializeField]
		private Color otherTextColor;
		[SerializeField]
		private Color scoreTextColor;
		public void Repaint(GPScore score, bool isMine) {
			// Odd ranks get evenPanelColor and even ones oddPanelColor: rank 3 or -1 gives
			// evenPanelColor, rank 2 gives oddPanelColor.
			panelImage.color = score.Rank % 2 != 0 ? evenPanelColor : oddPanelColor;
			// A rank or score of -1 is shown as "--".
			if (score.Rank == -1) {
				rankText.SetText("--");
			} else {
				rankText.SetText(score.Rank.ToString());	
			}
			
			nameText.SetText(score.Player.name);
			if (score.LongScore == -1) {
				scoreText.SetText("--");
			} else {
				scoreText.SetText(score.LongScore.ToString());
			}

			rankText.color = isMine == false ? otherTextColor : mineTextColor;
			nameText.color = isMine == false ? otherTextColor : mineTextColor;
			scoreText.color = scoreTextColor;
		}
	}
}
