/*
 * A pickup that any collider whose root is tagged Player or Opponent collects on entry. It hides
 * the item and its collider, plays an effect, and restores both after three seconds. Only a Player
 * collection adds 40 to the camera-tracked car's PowerShiftValue, capped at 100.
 */
using UnityEngine;

public class NitroItemController : MonoBehaviour {

	public GameObject NitroItem;
	public BoxCollider NitroCollider;
	public ParticleSystem CollectedEffect;

	void OnTriggerEnter(Collider other ){
		
		Debug.Log ("---------- Nitro Triggered tag=" + other.transform.root.tag);
		if (other.transform.root.CompareTag ("Player") || other.transform.root.CompareTag ("Opponent")) {

			NitroItem.SetActive (false);
			NitroCollider.enabled = false;
			CollectedEffect.Play ();

			this.Invoke ("ReActivateItem", 3.0f);

			if (other.transform.root.CompareTag ("Player")) {
				Debug.Log ("Nitro triggered with Player");
				// Example: 75 + 40 = 115 is clamped to 100.
				VehicleCamera.instance.carScript.PowerShiftValue = Mathf.Clamp (VehicleCamera.instance.carScript.PowerShiftValue + 40.0f, 0, 100.0f);
				VehicleCamera.instance.carScript.BoosterCollectEffect.Clear ();
				VehicleCamera.instance.carScript.BoosterCollectEffect.Play ();
				RGSK.RaceManager.instance.SoundSFX ("BoosterCollect");
			} else {
				Debug.Log ("Nitro triggered with Opponent");
			}
		}
	}

	void ReActivateItem(){
		NitroItem.SetActive (true);
		NitroCollider.enabled = true;
		CollectedEffect.Clear ();
	}

}
