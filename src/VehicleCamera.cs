/*
 * Publishes the last-awoken camera statically, holding the player's car script.
 */
using UnityEngine;

public class VehicleCamera : MonoBehaviour {
	public static VehicleCamera instance;

	// The player's car.
	public CarController carScript;

	void Awake(){
		instance = this;
	}
}
