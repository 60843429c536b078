using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// Simple camera script that forces it's size to be in specific
	/// pixel density.
	/// </summary>
	[ExecuteInEditMode]
	public class PixelDensityCamera : MonoBehaviour {
		public float pixelsToUnits = 100;
	
		// Update is called once per frame
		void Update () {
			// Orthographic size is half the view height in units, so 1280 px at 100 pixels per
			// unit gives 6.4.
			GetComponent<Camera> ().orthographicSize = Screen.height / pixelsToUnits / 2;
		}
	}
}
