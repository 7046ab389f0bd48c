using UnityEngine;

public class settingsPageHandler : MonoBehaviour {
	public static settingsPageHandler Instance;

	// The page holds itself hidden until Open, so Instance is set while it is not shown.
	void Awake(){
		Instance = this;
		this.gameObject.SetActive (false);
	}

	public void Open(){
		Debug.Log ("Settings Open");
		this.gameObject.SetActive (true);

		iTween.Stop (this.gameObject);
		this.transform.localScale = Vector3.one;
		iTween.ScaleFrom (this.gameObject, iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.spring));
	}
}
