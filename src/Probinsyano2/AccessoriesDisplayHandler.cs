/*
 * Listens for the "ShowAccessory" message only while enabled and answers each one by punching the
 * accessory's scale by 1.5 on every axis for half a second.
 */
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;

namespace Probinsyano2
{
	public class AccessoriesDisplayHandler : MonoBehaviour 
	{
		[SerializeField] GameObject accessory;

		// Use this for initialization
		void Start () 
		{
		}

		void OnEnable()
		{
			MessageDispatcher.AddListener("ShowAccessory", ShowEquippedAccessory);
		}

		void OnDisable()
		{
			MessageDispatcher.RemoveListener("ShowAccessory", ShowEquippedAccessory);
		}

		void OnDestroy()
		{
			MessageDispatcher.RemoveListener("ShowAccessory", ShowEquippedAccessory);
		}

		void ShowEquippedAccessory(IMessage msg)
		{
			// The message's content is not read.
			accessory.transform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f, 1, 1f);
		}
	}
}
