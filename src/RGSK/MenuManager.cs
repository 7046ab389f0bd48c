using UnityEngine;
namespace RGSK
{
	public class MenuManager : MonoBehaviour
	{
		public static MenuManager Instance;

		// Levels in each race type.
		public static int TotalLvls = 8;

		// The car is on show in VehicleSelect only; drag rotates it there.
		public enum State { LevelSelect, VehicleSelect }
		public State state;

		public RaceManager.RaceType _raceType;
		public float OffsetX = 640, OffsetY = 360;
		public bool IsCarRotatedWithDrag;

		void Awake(){
			Instance = this;
		}
	}
}
