/*
 * Copies one TextMeshPro label's text into its shadow label at Start and on each UpdateText call;
 * later edits to the word label are not copied until UpdateText runs again.
 */
using UnityEngine;
using TMPro;

namespace Probinsyano2
{
    public class TextMeshCopy : MonoBehaviour
    {

        public TextMeshProUGUI shadow;
        public TextMeshProUGUI word;

        // Use this for initialization
        public void Start()
        {
            shadow.text = word.text;
        }

        public void UpdateText()
        {
            shadow.text = word.text;
        }
    }
}
