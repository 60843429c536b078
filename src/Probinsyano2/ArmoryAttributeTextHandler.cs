/*
 * Joins the value and name texts into the container text on each spawn or on request, e.g. "5" and
 * "Powerup Drop" give "5% Powerup Drop", while other names get a plain space.
 */
using TMPro;
using UnityEngine;

namespace Probinsyano2
{
	public class ArmoryAttributeTextHandler : MonoBehaviour 
	{
		public TextMeshProUGUI attributeName;
		public TextMeshProUGUI attributeValue;

		public TextMeshProUGUI attributeContainer;

		void OnSpawned ()
		{
			UpdateAttributeText();
		}

		public void UpdateAttributeText ()
		{
			if (attributeName.text == "Powerup Drop") {
				attributeContainer.text = attributeValue.text + "% " + attributeName.text;
			} else {
				attributeContainer.text = attributeValue.text + " " + attributeName.text;
			}
		}
	}
}
