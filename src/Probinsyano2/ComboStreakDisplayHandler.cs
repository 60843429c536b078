/*
 * Shows the running combo as "combo points x streak", read from CoreGameKit world variables, and
 * banks it into the score. UpdateText slides the label in and refreshes the text. MoveText takes
 * the product of the two variables, zeroes both, and tweens the combo object toward a target. When
 * that tween ends, UpdateScore adds the product to CurrentScore and puts the object back. The
 * isMoving flag stays set for the length of that tween and turns UpdateText into a no-op
 * meanwhile.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using DG.Tweening;
using TMPro;

namespace Probinsyano2
{
    public class ComboStreakDisplayHandler : MonoBehaviour
    {
        [SerializeField] GameObject comboLabel;
        [SerializeField] GameObject combo;

        [SerializeField] GameObject comboLabelTarget;
        [SerializeField] GameObject comboTarget;

        [SerializeField] TextMeshProUGUI comboStreakText;
        [SerializeField] TextMeshProUGUI scoreText;

        [SerializeField] UnityEngine.Events.UnityEvent onMoveText;

        int comboStreakProduct;

        bool isMoving;

        /// <summary>
        /// comboStreakText's starting position, which UpdateScore uses as the spot the combo object
        /// snaps back to.
        /// </summary>
        Vector3 comboStreakTextOrigPos;
        float comboLabelOrigYPos;

        // Use this for initialization
        void Start()
        {
            isMoving = false;
            comboStreakTextOrigPos = comboStreakText.transform.position;
            comboLabelOrigYPos = comboLabel.transform.position.y;
            // The label starts at its target position, the same place UpdateScore returns it to
            // when the combo empties; UpdateText slides it back up to its original height.
            comboLabel.transform.position = comboLabelTarget.transform.position;
            comboLabel.SetActive(false);
            combo.SetActive(false);
        }

        public void UpdateText(bool show)
        {
            combo.transform.DOScale(1f, 0f);

            if (!isMoving)
            {
                if (show)
                {
                    comboLabel.SetActive(true);
                    comboLabel.transform.DOMoveY(comboLabelOrigYPos, 0.15f);
                    combo.SetActive(true);
                    combo.transform.DOPunchScale(new Vector3(1.001f, 1.001f, 1), 0.2f, 0);
                }
                
                combo.transform.DOScale(new Vector3(1f, 1f, 1f), 0f);
                // While CoreGameKit is still initializing, no world variables are read and the
                // text is left unchanged.
                if (WorldVariableTracker.IsInitializing)
                {
                    return;
                }
                comboStreakText.text = WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue + " x " + WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue;
            }
        }

        public void MoveText()
        {
            if (WorldVariableTracker.IsInitializing)
            {
                return;
            }
            // With zero combo points there is nothing to bank, so no tween starts and isMoving
            // stays unchanged.
            if (WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue == 0)
            {
                return;
            }

            isMoving = true;

            // For example, 3 combo points and a streak of 4 give 12, which is added to
            // CurrentScore once the move finishes.
            comboStreakProduct = WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue * WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue;

            // They are zeroed before the tween, so that UpdateScore can tell whether new points or
            // streak arrived during the move.
            WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue = 0;
            WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue = 0;

            combo.transform.DOMove(new Vector3(comboTarget.transform.position.x, comboTarget.transform.position.y, 0f), 0.2f).OnComplete(UpdateScore).SetEase(Ease.Linear);

            onMoveText.Invoke();
        }

        void UpdateScore()
        {
            isMoving = false;

            if (!WorldVariableTracker.IsInitializing)
            {
                WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue += comboStreakProduct;
            }

            combo.transform.DOMove(comboStreakTextOrigPos, 0f);

            // If anything was earned during the move, the text is refreshed without replaying the
            // slide-in; otherwise the label slides away and the combo object is hidden.
            if ((WorldVariableTracker.GetWorldVariable("CurrentComboPoints").CurrentIntValue > 0) || (WorldVariableTracker.GetWorldVariable("CurrentStreak").CurrentIntValue > 0))
            {
                UpdateText(false);
            }
            else
            {
                comboLabel.transform.DOMoveY(comboLabelTarget.transform.position.y, 0.1f);
                combo.SetActive(false);
            }
        }
    }
}
