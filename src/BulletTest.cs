/*
 * Offers three inspector buttons that push the attached Rigidbody toward target: by setting its
 * velocity, by facing it and adding local forward force, or by adding world force.
 */
using UnityEngine;

public class BulletTest : MonoBehaviour 
{
	public Transform target;
	
	// Use this for initialization
	void Start () 
	{
		
	}

	[EasyEditor.Inspector]
	public void Move1()
	{
		GetComponent<Rigidbody>().velocity = (target.position - transform.position).normalized * 3f;
	}

	[EasyEditor.Inspector]
	public void Move2()
	{
		transform.LookAt(target);
		GetComponent<Rigidbody>().AddRelativeForce(0, 0, 500);
	}

	[EasyEditor.Inspector]
	public void Move3()
	{
		GetComponent<Rigidbody>().AddForce((target.position - transform.position).normalized * 500);
	}
}
