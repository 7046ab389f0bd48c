/*
 * Holds a car's nitro value and a booster particle effect as public fields.
 */
using UnityEngine;

public class CarController : MonoBehaviour {

	// Nitro, from 0 to 100.
	public float PowerShiftValue;
	public ParticleSystem BoosterCollectEffect;
}
