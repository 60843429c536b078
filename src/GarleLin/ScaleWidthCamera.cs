using UnityEngine;

namespace GarleLin {
	/// <summary>
	/// Simple camera script that will fix camera relative to width. Which mean
	/// that the height will be scaled to fit the width.
	///
	/// This one script will works as long as you are aiming for ratio:
	/// - 640w 960h (portrait)
	/// - 960w 640h (landscape)
	/// </summary>
	[ExecuteInEditMode]
	public class ScaleWidthCamera : MonoBehaviour {

		public ScreenOrientation orientation;
		public int targetWidth = 640;
		public float pixelsToUnits = 100;

		/// <summary>
		/// Any targetWidth set in the inspector is always overwritten here.
		/// </summary>
		void Start () {
			// screen is 4:3
			if (Mathf.Min(Screen.width, Screen.height) * 1.0f / (Mathf.Max(Screen.width, Screen.height) * 1.0f) == 0.75f) {
				if (orientation == ScreenOrientation.Portrait) {
					targetWidth = 720;
				} else {
					targetWidth = 1140;
				}
			} else {
				if (orientation == ScreenOrientation.Portrait) {
					targetWidth = 640;
				} else {
					targetWidth = 960;
				}
			}
		}
	
		// Update is called once per frame
		void Update () {
			// Height in target pixels: 640 on a 1080x1920 screen gives 1138, so the size is 5.69.
			int pixelHeight = Mathf.RoundToInt(targetWidth / (float)Screen.width * Screen.height);
			GetComponent<Camera> ().orthographicSize = pixelHeight / pixelsToUnits / 2;
		}

		void OnEnable() {

		}
	}
}
