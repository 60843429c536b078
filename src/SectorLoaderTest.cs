using UnityEngine;

/// <summary>
/// Has no behaviour beyond an empty Start.
/// </summary>
public class SectorLoaderTest : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
}
