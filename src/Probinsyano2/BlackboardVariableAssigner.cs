/*
 * On spawn, finds the object carrying fsmTag and writes this GameObject into its blackboard
 * variable named variableName; if nothing has that tag, nothing is written.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace Probinsyano2
{
	public class BlackboardVariableAssigner : MonoBehaviour 
	{
		[SerializeField] string fsmTag;
		[SerializeField] string variableName;

		// Use this for initialization
		void Start () 
		{
		}

		void OnSpawned()
		{
			GameObject item = GameObject.FindWithTag(fsmTag);
			if (item != null) {
				item.GetComponent<Blackboard>().GetVariable(variableName).value = gameObject;
			}
		}
	}
}
