/*
 * Sets the text to onColor when value is true and offColor when false; with isTween on, Toggle
 * leaves the color unchanged.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using com.ootii.Messages;
using TMPro;
using UnityEngine.UI;

namespace GarleLin {
	public class ToggleTextColor : MonoBehaviour {
		[SerializeField]
		private TextMeshProUGUI textMesh;
		[SerializeField]
		private Color onColor;
		[SerializeField]
		private Color offColor;
		[SerializeField]
		private bool isTween;

		public void Toggle(bool value) {
			if (!isTween) {
				textMesh.color = value == false ? offColor : onColor;
				return;
			}
		}
	}
}
