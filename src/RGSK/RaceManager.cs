/*
 * Keeps the last-awoken RaceManager in a static field and forwards named sounds to SoundManager as
 * one-shot plays.
 */
using UnityEngine;
namespace RGSK
{
	public class RaceManager : MonoBehaviour
	{
		public static RaceManager instance;

		public enum RaceType { Circuit, LapKnockout, Checkpoints }

		void Awake(){
			instance = this;
		}

		public void SoundSFX(string name){
			if (SoundManager.instance) {
				SoundManager.instance.PlaySound (name, true);
			}
		}
	}
}
