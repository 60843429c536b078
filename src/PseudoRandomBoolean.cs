/*
 * Random boolean that is read by converting the object to bool. Its chance of true grows after
 * each false and drops back to the base after a true. Each conversion rolls once and changes the
 * state, so reading the value twice means two rolls.
 */
using System;
using UnityEngine;

public class PseudoRandomBoolean
{
	private float _baseProbability;
	private float _currentProbability;
	private int iteration;
	
	/// <summary>
	/// Both probabilities start at 0, so every conversion returns false until baseProbability is
	/// set.
	/// </summary>
	public PseudoRandomBoolean ()
	{
	}
	
	public PseudoRandomBoolean(float probability) {
		this.baseProbability = probability;
	}
	
	public float baseProbability {
		get {
			return this._baseProbability;
		}
		set {
			// Setting the base also resets the current probability and the iteration count.
			this._baseProbability = value;
			this.Reset();
		}
	}
	
	public static implicit operator bool(PseudoRandomBoolean b)
	{
		if (UnityEngine.Random.Range(0f, 1f) < b._currentProbability) {
			b.Reset();
			return true;
		}
		
		// Each miss closes part of the gap to 1. With base 0.2, the chances run 0.2, 0.36, 0.488
		// and keep approaching 1.
		b._currentProbability += (1 - b._currentProbability) * b._baseProbability;
		b.iteration++;
		return false;
	}
	
	public float GetCurrentProbability() {
		return this._currentProbability;
	}
	
	public void Reset() {
		_currentProbability = _baseProbability;
		iteration = 0;
	}
	
	public int GetIterationCount() {
		return iteration;
	}
}
