/*
 * Public calls that pause the game clock or restore normal speed.
 */
using UnityEngine;

public class TimeScaleHandler : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}

	public void SetTimeScaleTo0()
	{
		Time.timeScale = 0f;
	}

	public void SetTimeScaleTo1()
	{
		Time.timeScale = 1f;
	}
}
