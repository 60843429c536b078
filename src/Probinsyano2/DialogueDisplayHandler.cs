/*
 * Shows dialogue text in a popup and, in boss dialogues, highlights whichever of the Cardo or boss
 * portraits is speaking. Start records both portraits' original world x positions. UpdateCardo and
 * UpdateBoss tween relative to those stored positions, so repeated calls do not drift. Plain
 * dialogue only needs UpdateDialogue, which can also resize the text container to fit.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Probinsyano2 {
    public class DialogueDisplayHandler : MonoBehaviour {
        [SerializeField]
        private TextMeshProUGUI dialogueText;

        [SerializeField]
        [Header("Boss Dialogue Only")]
        private TextMeshProUGUI cardoName;
        [SerializeField]
        private TextMeshProUGUI bossName;
        [SerializeField]
        private Image cardoImage;
        [SerializeField]
        private Image bossImage;

        [Header("Text Container Adjusts Based on Text Length")]
        [SerializeField]
        private bool adjust;
        [SerializeField]
        private RectTransform textContainer;
        [SerializeField]
        private float padding;

        private float cardoOrigXPosition;
        private float bossOrigXPosition;

        void Start() {
            // Popups without the boss-only portraits skip recording positions, and UpdateCardo and
            // UpdateBoss need those fields assigned.
            if(cardoImage == null) {
                return;
            }

            cardoOrigXPosition = cardoImage.transform.position.x;
            bossOrigXPosition = bossImage.transform.position.x;
        }

        public void UpdateDialogue(string text) {
            dialogueText.text = text;

            if(!adjust) {
                return;
            }

            // Only the height changes, to the preferred text height plus padding, and the width is
            // kept. For example, 120 preferred with padding 20 gives a container 140 high.
            textContainer.sizeDelta = new Vector2(textContainer.sizeDelta.x, dialogueText.preferredHeight + padding);
        }

        /// <summary>
        /// Cardo as speaker is shown white at font size 90 and full scale, moving 3 units right of
        /// its original x. The boss is greyed at size 70, scaled to 0.8 and returned to its
        /// original x. Every tween takes 0.2 seconds.
        /// </summary>
        public void UpdateCardo(string text) {
            dialogueText.text = text;

            cardoImage.color = Color.white;
            cardoName.color = Color.white;
            cardoName.fontSize = 90f;

            bossImage.color = Color.gray;
            bossName.color = Color.gray;
            bossName.fontSize = 70f;

            cardoImage.transform.DOMoveX(cardoOrigXPosition + 3f, .2f);
            cardoImage.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);

            bossImage.transform.DOMoveX(bossOrigXPosition, .2f);
            bossImage.transform.DOScale(new Vector3(0.8f, 0.8f, 1f), .2f);
        }

        public void UpdateBoss(string text) {
            dialogueText.text = text;

            cardoImage.color = Color.gray;
            cardoName.color = Color.gray;
            cardoName.fontSize = 70f;

            bossImage.color = Color.white;
            bossName.color = Color.white;
            bossName.fontSize = 90f;

            cardoImage.transform.DOMoveX(cardoOrigXPosition, .2f);
            cardoImage.transform.DOScale(new Vector3(0.8f, 0.8f, 1f), .2f);

            // When speaking, the boss moves 3 units left of its original x, mirroring the Cardo
            // shift in UpdateCardo.
            bossImage.transform.DOMoveX(bossOrigXPosition - 3f, .2f);
            bossImage.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
        }

        #region Inspector Helper Method Script
        /// <summary>
        /// Inspector buttons for previewing each highlight state; they clear the dialogue text.
        /// </summary>
        [EasyEditor.Inspector]
        public void Cardo() {
            UpdateCardo(string.Empty);
        }

        [EasyEditor.Inspector]
        public void Boss() {
            UpdateBoss(string.Empty);
        }
        #endregion
    }
}
