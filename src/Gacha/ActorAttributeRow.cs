/*
 * Fills one attribute row with a label, a value text and an icon, and hides the row when it shows
 * a Health value of exactly "0".
 */
using GarleLin;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gacha {
    public class ActorAttributeRow : MonoBehaviour{
        [SerializeField] FormattedText name;
        [SerializeField] FormattedText amount;
        [SerializeField] Image icon;

        [SerializeField] UnityEvent OnInit;

        public void Init(string name, string amount, Sprite sprite){
            // Only "Powerup Drop Rate" gets a percent sign added, so an amount of "5" shows as
            // "5%"; every other attribute shows the amount unchanged.
            if (name == "Powerup Drop Rate") {
                this.name.SetText (name);
                this.amount.SetText (amount + "%");
            } else {
                this.name.SetText(name);
                this.amount.SetText(amount);
            }

            // The row is hidden but still finishes setup: OnInit fires and the sprite is assigned.
            if (name == "Health" && amount == "0") {
                gameObject.SetActive (false);
            }
            this.OnInit.Invoke ();
            icon.sprite = sprite;
        }

        void OnEnable () {
            // Every time the row is enabled, its local z is reset to 0 while x and y are kept.
            transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
        }
    }
}
