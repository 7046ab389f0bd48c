using UnityEngine;

public class LevelData : MonoBehaviour {

	public GameObject DownObj;

	// DownObj drops into place from above once the card has slid in.
	public void showDownAnim(){
		iTween.Stop (DownObj);
		DownObj.transform.localPosition = Vector3.zero;
		iTween.MoveFrom (DownObj, iTween.Hash ("y", 100, "time", 0.5f, "delay", 0.5f, "islocal", true, "easetype", iTween.EaseType.spring));
	}
}
