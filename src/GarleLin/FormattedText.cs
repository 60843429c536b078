using TMPro;
using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// Shows values through a format template in the TextMeshPro text on this object, e.g. the
	/// template "{0}/{1}" with 40 and 100 shows "40/100".
	/// </summary>
	public class FormattedText : MonoBehaviour {
		[SerializeField] private string format = "{0}";

		public void SetText(params object[] values) {
			GetComponent<TextMeshProUGUI>().text = string.Format(format, values);
		}
	}
}
