/*
 * Drives the level-selection panel. Open reads the unlocked-level count for the current race type
 * from PlayerPrefs, plays staggered iTween intros, parks every level card off screen beside the
 * selected one, and slides that card in. NextBtnClick and PrevBtnClick read SelectedLvlIndex but
 * never change it, so it must already point at the new card when they run. The unlock-all button
 * stays shown and pulsing until every level is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LvlSelectionHandler : MonoBehaviour {
	public static LvlSelectionHandler Instance;

	public GameObject Title, BackBtn, scrollObj, UnlockAll, CoinsObj;
	/// <summary>
	/// SelectedLvlIndex is a zero-based index into AllLevels.
	/// </summary>
	public int SelectedLvlIndex = 0, prevLvlIndex = 0; 
	public Text coinsTxt;


	public GameObject Content;
	public GameObject[] AllLevels;
	public Sprite[] LvlImgs;

	float canvasScale;
	/// <summary>
	/// Replaced in Open by the MenuManager offsets before any button position is computed.
	/// </summary>
	float OffsetX = 640, OffsetY = 360;
	/// <summary>
	/// Stays 1 for a race type with no stored count.
	/// </summary>
	int UnlockedLevelsCount = 1;


	// Use this for initialization
	void Start () {
		Debug.Log ("LvlSelection Start");
	}

	public void Open(){

		OffsetX = RGSK.MenuManager.Instance.OffsetX;
		OffsetY = RGSK.MenuManager.Instance.OffsetY;

		Debug.Log ("LvlSelection Open");
		this.gameObject.SetActive (true);

		UnlockedLevelsCount = 1;
		switch (RGSK.MenuManager.Instance._raceType) {
		case RGSK.RaceManager.RaceType.Circuit:
			// GetInt falls back to 1 when the key is absent, so the first level is always open.
			UnlockedLevelsCount = PlayerPrefs.GetInt ("LevelsUnlcoked_Circuit", 1);
			break;
		case RGSK.RaceManager.RaceType.LapKnockout:
			UnlockedLevelsCount = PlayerPrefs.GetInt ("LevelsUnlcoked_LapKnockOut", 1);
			break;
		case RGSK.RaceManager.RaceType.Checkpoints:
			UnlockedLevelsCount = PlayerPrefs.GetInt ("LevelsUnlcoked_CheckPoints", 1);
			break;
		}

		// Integer division moves Content one 1000-unit page per four levels. A count of 1 to 4
		// gives x=0, and a count of 6 gives (5/4)*-1000 = -1000.
		Content.transform.localPosition = new Vector3((UnlockedLevelsCount-1)/4*-1000, 0, 0);

		coinsTxt.text = StoreManager.GetCoins ()+"";

		iTween.Stop (Title);
		Title.transform.localScale = Vector3.one;
		iTween.ScaleFrom (Title, iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.spring));

		iTween.Stop (BackBtn);
		// The button starts 150 units above its target and springs down after 0.6 s.
		BackBtn.transform.localPosition = new Vector3 (46-OffsetX, 100+OffsetY, 0);
		iTween.MoveTo (BackBtn, iTween.Hash ("x", 46-OffsetX, "y", -50+OffsetY, "time", 0.5f, "delay", 0.6f, "islocal", true, "easetype", iTween.EaseType.spring));

		iTween.Stop (CoinsObj);
		CoinsObj.transform.localPosition = new Vector3 (-60+OffsetX, 100+OffsetY, 0);
		iTween.MoveTo (CoinsObj, iTween.Hash ("x", -60+OffsetX, "y", -20+OffsetY, "time", 0.5f, "delay", 0.7f, "islocal", true, "easetype", iTween.EaseType.spring));

		iTween.Stop (scrollObj);
		scrollObj.transform.localPosition = new Vector3 (0, -60, 0);
		// The target set on the previous line is x=0, so the scroll area slides in from x=1300.
		iTween.MoveFrom (scrollObj, iTween.Hash ("x", 1300, "time", 0.5f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.spring));

		if (!IsUnlockedAllLevels ()) {
			// Shown again in case another race type, fully unlocked, hid it.
			UnlockAll.SetActive (true);
			iTween.Stop (UnlockAll);
			UnlockAll.transform.localScale = Vector3.one;
			iTween.ScaleFrom (UnlockAll, iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "delay", 0.5f, "islocal", true, "easetype", iTween.EaseType.spring));

			// The scale-in ends at 1.0 s (0.5 s delay plus 0.5 s), so the looping pulse starts
			// only after it finishes.
			Invoke ("AnimUnlockAll", 1.1f);
		} else {
			UnlockAll.SetActive (false);
		}

		Debug.LogError ("--- LvlSelectionhandler UnlockedLevelsCount=" + UnlockedLevelsCount);
		// The count is 1-based, so it must lie between 1 and AllLevels.Length for the indexing
		// below.
		SelectedLvlIndex = UnlockedLevelsCount - 1;
		for (int i = 0; i < AllLevels.Length; i++) {
			// Cards before the selection wait at x=-1200 and cards after it at x=1200, ready to
			// slide in.
			if (i < SelectedLvlIndex)
				AllLevels [i].transform.localPosition = new Vector3 (-1200, 0, 0);
			else if (i > SelectedLvlIndex)
				AllLevels [i].transform.localPosition = new Vector3 (1200, 0, 0);
		}

		iTween.Stop(AllLevels[SelectedLvlIndex]);
		// Placed at the right edge first so the selected card always enters from the right over
		// 0.3 s.
		AllLevels[SelectedLvlIndex].transform.localPosition = new Vector3(1200, 0, 0);
		iTween.MoveTo(AllLevels[SelectedLvlIndex], iTween.Hash("x", 0.0f, "time", 0.3f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

		AllLevels [SelectedLvlIndex].GetComponent<LevelData> ().showDownAnim ();
	}

	void AnimUnlockAll(){
		iTween.ScaleTo (UnlockAll, iTween.Hash ("x", 1.1f, "y", 1.1f, "time", 0.5f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}

	bool IsUnlockedAllLevels(){
		bool isUnlock = true;

		// A count equal to or above TotalLvls counts as fully unlocked.
		if (UnlockedLevelsCount < RGSK.MenuManager.TotalLvls) {isUnlock = false;}

		return isUnlock;
	}
	public void Close(){
		this.gameObject.SetActive (false);
	}

	public void NextBtnClick(){
		Debug.Log ("------ Next SelectedLvlIndex=" + SelectedLvlIndex);
		// The previous card leaves to the left at once, and the new one arrives 0.2 s later.
		// SelectedLvlIndex must be at least 1.
		iTween.Stop(AllLevels[SelectedLvlIndex-1]);
		iTween.MoveTo(AllLevels[SelectedLvlIndex-1], iTween.Hash("x", -1200.0f, "time", 0.3f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		iTween.Stop(AllLevels[SelectedLvlIndex]);
		iTween.MoveTo(AllLevels[SelectedLvlIndex], iTween.Hash("x", 0.0f, "time", 0.3f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

		AllLevels [SelectedLvlIndex].GetComponent<LevelData> ().showDownAnim ();
	}

	public void PrevBtnClick(){
		Debug.Log ("------ Prev SelectedLvlIndex=" + SelectedLvlIndex);
		// This mirrors NextBtnClick, and SelectedLvlIndex+1 must be a valid index.
		iTween.Stop(AllLevels[SelectedLvlIndex+1]);
		iTween.MoveTo(AllLevels[SelectedLvlIndex+1], iTween.Hash("x", 1200.0f, "time", 0.3f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		iTween.Stop(AllLevels[SelectedLvlIndex]);
		iTween.MoveTo(AllLevels[SelectedLvlIndex], iTween.Hash("x", 0.0f, "time", 0.3f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

		AllLevels [SelectedLvlIndex].GetComponent<LevelData> ().showDownAnim ();
	}

}
