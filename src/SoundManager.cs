using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;

	public AudioSource source;
	public AudioClip[] clips;

	void Awake(){
		instance = this;
	}

	// The menu puts the saved volume on its slider without writing it back, so it is applied here.
	void Start(){
		SetVolume ();
	}

	public void SetVolume(){
		AudioListener.volume = PlayerPrefs.GetFloat ("MasterVolume", 1.0f);
		Debug.Log ("SoundManager volume=" + AudioListener.volume);
	}

	/// <summary>
	/// Plays the clip of that name, as a one shot over other sounds or else as the source's clip.
	/// </summary>
	public void PlaySound(string name, bool oneShot){
		foreach (AudioClip clip in clips) {
			if (clip.name != name)
				continue;
			if (oneShot) {
				source.PlayOneShot (clip);
			} else {
				source.clip = clip;
				source.Play ();
			}
		}
	}
}
