/*
 * Shared enums for helicopter state and collider side, plus a serializable pairing of an integer
 * threshold with a speed factor.
 */
using UnityEngine;

public enum HELICOPTER_STATE{

	FINDING_OPPONENT_CAR,
	REACHED_NEAR_CAR


}

public enum COLLIDER_POSITION{

	LEFT,
	RIGHT
}

/// <summary>
/// Serializable, so Unity can show and save these fields in the Inspector.
/// </summary>
[System.Serializable]
public struct OpponentSpeedFactorThreshold{

	[SerializeField] public int zThresholdsForSpeedUp; 
	[SerializeField] public float speedFactor;



}
