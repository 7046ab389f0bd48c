/*
 * Rotates the dragged object about world Y in the vehicle-select state and tells MenuManager a
 * drag rotation happened.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour {

	public float multiplier = 10;

	void Start () {
	
	}
	
	void Update () {

	}

	void OnMouseDrag(){

		if (RGSK.MenuManager.Instance.state == RGSK.MenuManager.State.VehicleSelect) {

			if (Input.GetAxis ("Mouse X") != 0) {
				RGSK.MenuManager.Instance.IsCarRotatedWithDrag = true;
			}
			transform.Rotate (0, -Input.GetAxis ("Mouse X") * multiplier, 0, Space.World);
		}


	}



}
