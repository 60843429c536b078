/*
 * Shares one RectTransform across all instances through a static field. Save stores the value from
 * this.rectTransform(), and Load passes the stored value to the OnLoadEvent listeners, either when
 * called or on Awake if isLoadOnAwake is set. A later Save from any instance replaces what every
 * instance loads, and a Load before any Save passes null.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

namespace Gacha {
	public class RectTransformCache : MonoBehaviour {
		public static RectTransform cache;
		[Serializable]
		public class LoadEvent : UnityEvent<RectTransform> { }

		public LoadEvent OnLoadEvent;
		[SerializeField] bool isLoadOnAwake;

		void Awake() {
			if (isLoadOnAwake) {
				Load();
			}
		}

		public void Save() {
			cache = this.rectTransform();
		}

		public void Load() {
			if (OnLoadEvent != null) {
				OnLoadEvent.Invoke(cache);
			}
		}

		protected Vector2 GetMainCanvasPosition() {
			Vector2 sourcePosition = GetComponent<RectTransform>().anchoredPosition;
			RectTransform sourceRect = GetComponent<RectTransform>();
			Vector3[] v = new Vector3[4];
			sourceRect.GetWorldCorners(v);
			var mainCanvasRect = sourceRect.root.GetComponent<RectTransform>();
			for (int i = 0; i < v.Length; i++) {
				v[i] = mainCanvasRect.InverseTransformPoint(v[i]);
			}
			// GetWorldCorners fills the array as bottom-left, top-left, top-right, bottom-right,
			// so index 2 is the top-right corner, given in the root transform's local space.
			return new Vector2(v[2].x, v[2].y);
		}
	}
}
