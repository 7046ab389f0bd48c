/*
 * Drops copies of a waypoint object at the player car's position, raised 0.3 units, repeatedly
 * once StartGeneratePoints is called.
 */
using UnityEngine;

public class WayPointGenerator : MonoBehaviour
{
    public float delayTime;
    public static WayPointGenerator Instance;
    public GameObject WayPointObject;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
		
	}

    public void StartGeneratePoints()
    {
        // The first point comes after half the delay. GeneratePoint then reschedules itself every
        // delayTime seconds with no end.
        Invoke("GeneratePoint", delayTime/2);
    }
	void GeneratePoint ()
    {
        Instantiate(WayPointObject, VehicleCamera.instance.carScript.gameObject.transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
        Invoke("GeneratePoint", delayTime);
    }

    void Update()
    {
    }
}
