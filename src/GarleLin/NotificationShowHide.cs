using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// Sits on a notification panel; Show brings the panel up.
	/// </summary>
	public class NotificationShowHide : MonoBehaviour {
		public void Show() {
			gameObject.SetActive(true);
		}
	}
}
