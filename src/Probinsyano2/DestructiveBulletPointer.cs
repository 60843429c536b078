/*
 * On each enable, shows the pointer and starts an endless upward punch loop if the saved flag is
 * true or unset, else hides it; disabling kills this transform's tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;
using DG.Tweening;

namespace Probinsyano2
{
	public class DestructiveBulletPointer : MonoBehaviour 
	{
		[SerializeField] Image pointer;

		// Use this for initialization
		void Start () 
		{
		}

		void OnEnable()
		{
			if (PlayerPrefsPlus.GetBool("ShowDestructiveBulletPointer", true)) {
				pointer.enabled = true;
				transform.DOPunchPosition(new Vector3(0f,70f,0f), 1f, 1, 0f, false).SetLoops(-1, LoopType.Incremental);
			} else {
				pointer.enabled = false;
			}

		}

		void OnDisable()
		{
			transform.DOKill();
		}
	}
}
