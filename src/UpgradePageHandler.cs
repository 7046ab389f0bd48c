/*
 * Runs the vehicle upgrade page. Open shows it, refreshes the coin label, plays staggered iTween
 * entrance animations and lines up the car models so the selected car sits in the centre. Next and
 * Prev slide cars between those slots, the unlock-all button pulses while any car is still locked,
 * and a rewarded video grants coins.
 */
using UnityEngine;
using RGSK;
using UnityEngine.UI;

public class UpgradePageHandler : MonoBehaviour
{
	public static UpgradePageHandler Instance;

	public GameObject Title;
	public GameObject BackBtn;
	public GameObject vehicleStatusObj;
	public GameObject prevBtn;
	public GameObject nextBtn;
	public GameObject UnlockAll;
	public GameObject CoinsObj;
	public GameObject WatchVideoBtn;

    public GameObject[] AllCars;
    public int SelectedCarIndex = 0;
    public int prevCarIndex = 0;
    public Text coinsTxt;

    /// <summary>
    /// These are only defaults until Open copies them from MenuManager. They are added or
    /// subtracted to place elements near the screen edges.
    /// </summary>
    private float OffsetX = 640f;
    private float OffsetY = 360f;

    // Use this for initialization
    void Start ()
	{
		
	}
	
	public void Open()
	{
        OffsetX = MenuManager.Instance.OffsetX;
        OffsetY = MenuManager.Instance.OffsetY;

        Debug.Log("UpgradePage Open");
        gameObject.SetActive(true);

        coinsTxt.text = StoreManager.GetCoins() + string.Empty;

        //Animate Title
        iTween.Stop(Title);
        // Each element's tween is stopped and its resting pose set before ScaleFrom or MoveTo, so
        // reopening mid-animation restarts from the same state.
        Title.transform.localScale = Vector3.one;
        iTween.ScaleFrom(Title, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.spring));

        //Animate BackButton
        iTween.Stop(BackBtn);
        // The back button starts above the top edge at y 100 + OffsetY and springs down to y -50 +
        // OffsetY after 0.6 s.
        BackBtn.transform.localPosition = new Vector3(46f - OffsetX, 100f + OffsetY, 0f);
        iTween.MoveTo(BackBtn, iTween.Hash("x", 46f - OffsetX, "y", -50f + OffsetY, "time", 0.5f, "delay", 0.6f, "islocal", true, "easetype", iTween.EaseType.spring));

        iTween.Stop(CoinsObj);
        CoinsObj.transform.localPosition = new Vector3(-60f + OffsetX, 100f + OffsetY, 0f);
        iTween.MoveTo(CoinsObj, iTween.Hash("x", -60f + OffsetX, "y", -20f + OffsetY, "time", 0.5f, "delay", 0.7f, "islocal", true, "easetype", iTween.EaseType.spring));

        //Animate VehicleCarouselMenu
        iTween.Stop(vehicleStatusObj);
		vehicleStatusObj.transform.localPosition = new Vector3(0f - OffsetX, -200f - OffsetY, 0f);
		// Only y is animated, so the panel keeps x at -OffsetX and rises from 200 units lower.
		iTween.MoveTo(vehicleStatusObj, iTween.Hash("y", 0f - OffsetY, "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.spring));

		//Animate Prev Button
		iTween.Stop(prevBtn);
		// The negative x scale mirrors the prev button. ScaleFrom grows it from zero to this
		// mirrored scale.
		prevBtn.transform.localScale = new Vector3(-1f, 1f, 1f);
		iTween.ScaleFrom(prevBtn, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 0.5f, "islocal", true, "easetype", iTween.EaseType.spring));

		//Animate Next Button
		iTween.Stop(nextBtn);
		nextBtn.transform.localScale = new Vector3(1f, 1f, 1f);
		iTween.ScaleFrom(nextBtn, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 0.6f, "islocal", true, "easetype", iTween.EaseType.spring));

        if (!IsUnlockedAllCars())
        {
            //Animate Unlock All Cars Button
            iTween.Stop(UnlockAll);
            UnlockAll.transform.localScale = new Vector3(1f, 1f, 1f);
            iTween.ScaleFrom(UnlockAll, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 0.5f, "islocal", true, "easetype", iTween.EaseType.spring));
            // The 1.1 s wait lets the 0.5 s delay and 0.5 s scale-in finish before the looping
            // pulse starts.
            Invoke("AnimUnlockAll", 1.1f);       
        }
        else
        {
            UnlockAll.SetActive(false);
        }

        
        
        Debug.Log("------ SelectedCarIndex=" + SelectedCarIndex);
        // The centre slot is x 4.1. Cars before the selection wait at x -5.64 and cars after it at
        // x 15.64, so index 2 of 5 puts cars 0–1 left and 3–4 right.
        AllCars[SelectedCarIndex].transform.position = new Vector3(4.1f, 0.2f, 29.05f);

        for (int i = 0; i < AllCars.Length; i++)
        {
            if (i < SelectedCarIndex)
            {
                AllCars[i].transform.position = new Vector3(-5.64f, 0.2f, 29.05f);
            }
            else if (i > SelectedCarIndex)
            {
                AllCars[i].transform.position = new Vector3(15.64f, 0.2f, 29.05f);
            }
        }
    }

    void AnimUnlockAll()
    {
        // This ping-pongs between scale 1.0 and 1.1 until the tween is stopped, as Open does.
        iTween.ScaleTo(UnlockAll, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.5f,  "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

    bool IsUnlockedAllCars()
    {
        bool isUnlocked = true;
        for (int i=0; i<AllCars.Length; i++)
        {
            // Keys are 1-based, so index 0 is stored under suffix 1. The first missing or zero key
            // makes the result false.
            if(PlayerPrefs.GetInt("CarsUnlcoked_" + (i+1), 0) == 0)
            {
                isUnlocked = false;
                break;
            }
        }
        return isUnlocked;
    }

    public void NextBtnClick()
    {
        Debug.Log("------ Next SelectedCarIndex=" + SelectedCarIndex);
        // SelectedCarIndex already names the new car. The previous car slides left at once, and
        // the new one enters the centre 0.2 s later.
        iTween.Stop(AllCars[SelectedCarIndex-1]);
        iTween.MoveTo(AllCars[SelectedCarIndex-1], iTween.Hash("x", -5.64f, "time", 0.3f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear));

        iTween.Stop(AllCars[SelectedCarIndex]);
        iTween.MoveTo(AllCars[SelectedCarIndex], iTween.Hash("x", 4.1f, "time", 0.3f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
    }

    public void PrevBtnClick()
    {
        Debug.Log("------ Prev SelectedCarIndex=" + SelectedCarIndex);
        // This mirrors NextBtnClick: the car after the selection returns right to x 15.64.
        iTween.Stop(AllCars[SelectedCarIndex+1]);
        iTween.MoveTo(AllCars[SelectedCarIndex+1], iTween.Hash("x", 15.64f, "time", 0.3f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear));

        iTween.Stop(AllCars[SelectedCarIndex]);
        iTween.MoveTo(AllCars[SelectedCarIndex], iTween.Hash("x", 4.1f, "time", 0.3f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
    }

    public void WatchVideoBtnClick()
    {
        MenuPageHandler.Instance.ButtonSFX();

		if (AdManager.instance)
		{
			// Coins are granted only on a successful result. The label is then reread from
			// StoreManager.
			AdManager.instance.ShowRewardVideoWithCallback((result) =>
			{
				if (result)
				{
					Debug.Log("-------------- Menu watch video successfull");
					StoreManager.AddCoins(200);
					coinsTxt.text = StoreManager.GetCoins() + string.Empty;
					AdManager.instance.ShowToast("Coins Added");
				}
			});
		}
	}

    public void Close()
    {
        gameObject.SetActive(false);    
    }
}
