// Stand-in for the game's ad service (no ad network): it prints what it is asked to do, and reports
// every reward video as watched to the end, as a test ad does.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static AdManager instance;

	public enum PageType { Menu }

	public delegate void RewardVideoCallback(bool result);

	void Awake()
	{
		instance = this;
	}

	public void RunActions(PageType page, int arg1, int arg2)
	{
		Debug.Log("Ad: " + page + " page actions " + arg1 + ", " + arg2);
	}

	public void ShowRewardVideoWithCallback(RewardVideoCallback callback)
	{
		Debug.Log("Ad: reward video watched");
		callback(true);
	}

	public void ShowToast(string text)
	{
		Debug.Log("Toast: " + text);
	}
}
