/*
 * Runs the main menu screen. Awake computes a canvas scale and offsets, Start notifies the ad
 * manager and calls Open, and Open plays staggered iTween intros and loads the saved master
 * volume. Button handlers play a click sound and then load the CarMenu scene, open settings, or
 * show a reward video that adds 200 coins on success. Slider changes are saved to PlayerPrefs and
 * passed to the sound manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace RGSK
{
	public class MenuPageHandler : MonoBehaviour
	{
		public static MenuPageHandler Instance;
		public GameObject TitlePatch, Title, StartBtn, SettingsBtn, LBBtn, AchBtn, WatchVideoBtn;
		public GameObject MenuBG;
		public GameObject LoadingObj;
		public Slider masterVolume ;

		public Canvas mainCanvas;

		float canvasScale;
		float OffsetX = 640, OffsetY = 360;

		static AdManager.RewardVideoCallback rp;

		void Awake(){
			Instance = this;
			LoadingObj.SetActive (false);

			// canvasScale becomes the smaller of the width and height ratios. Example: 2400x1080
			// against a 1280x720 reference gives 1.875 and 1.5, so 1.5 is used.
			float WidthRatio = Screen.width / mainCanvas.GetComponent<CanvasScaler> ().referenceResolution.x;
			float HeightRatio = Screen.height / mainCanvas.GetComponent<CanvasScaler> ().referenceResolution.y;

			if(WidthRatio > HeightRatio){
				canvasScale = HeightRatio;
			} else {
				canvasScale = WidthRatio;
			}

			// Dividing by canvasScale turns the canvas position into reference units, the units
			// the button positions in Open use.
			OffsetY = mainCanvas.transform.localPosition.y / canvasScale;
			OffsetX = mainCanvas.transform.localPosition.x / canvasScale;
		}

		void Start(){

			if (AdManager.instance) {
				AdManager.instance.RunActions (AdManager.PageType.Menu, 1, 0);
			}

			Open ();

			if (masterVolume) {
				// The listener is added after Open has set the slider value, so that initial
				// assignment triggers no save.
				masterVolume.onValueChanged.AddListener (delegate {
					SetMasterVolFromSlider ();
				});
			}
		}

		void Open(){
			
			animateMenuBG ();

			if (masterVolume) {
				// Defaults to full volume when nothing has been saved.
				masterVolume.value = PlayerPrefs.HasKey ("MasterVolume") ? PlayerPrefs.GetFloat ("MasterVolume") : 1.0f;
			} 

			// Animates 0 to 1 over 0.5 s, and each step is passed to FillAmount to reveal the
			// TitlePatch image.
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 1, "time", 0.5, "easetype", iTween.EaseType.linear, "onupdate", "FillAmount"));

			iTween.Stop(Title);
			iTween.ScaleFrom(Title, iTween.Hash("x", 0, "y", 0, "time", 1.0f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.spring));
			iTween.Stop(StartBtn);
			StartBtn.transform.localScale = Vector3.one;
			iTween.ScaleFrom(StartBtn, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "delay", 1.0f, "islocal", true, "easetype", iTween.EaseType.spring));
			// 1.6 s lets the scale-in finish (1.0 s delay plus 0.5 s) before the looping pulse
			// starts.
			Invoke ("animateStartBtn", 1.6f);

			iTween.Stop (LBBtn);
			// Each corner button starts 120 units below its target and springs up, with delays of
			// 1.25, 1.3 and 1.4 s.
			LBBtn.transform.localPosition = new Vector3 (20-OffsetX, -100-OffsetY, 0);
			iTween.MoveTo (LBBtn, iTween.Hash ("x", 20-OffsetX, "y", 20f-OffsetY, "time", 0.5f, "delay", 1.25f, "islocal", true, "easetype", iTween.EaseType.spring));
			iTween.Stop (AchBtn);
			AchBtn.transform.localPosition = new Vector3 (100-OffsetX, -100-OffsetY, 0);
			iTween.MoveTo (AchBtn, iTween.Hash ("x", 100-OffsetX, "y", 20-OffsetY, "time", 0.5f, "delay", 1.3f, "islocal", true, "easetype", iTween.EaseType.spring));
			iTween.Stop (SettingsBtn);
			SettingsBtn.transform.localPosition = new Vector3 (-20+OffsetX, -100-OffsetY, 0);
			iTween.MoveTo (SettingsBtn, iTween.Hash ("x", -20+OffsetX, "y", 20f-OffsetY, "time", 0.5f, "delay", 1.4f, "islocal", true, "easetype", iTween.EaseType.spring));

		}
		void animateStartBtn(){
			iTween.ScaleFrom(StartBtn, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		}

		void animateMenuBG(){
			iTween.ScaleFrom(MenuBG, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 4f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		}

		void FillAmount(float currentVal){
			TitlePatch.GetComponent<Image>().fillAmount = currentVal;
		}

		/** Button Events **/
		public void PlayClick(){
			Debug.Log ("PlayClick");
			ButtonSFX ();

			SceneManager.LoadScene ("CarMenu");
			LoadingObj.SetActive (true);
		}

		public void SettingsClick(){
			ButtonSFX ();
			settingsPageHandler.Instance.Open ();
		}

		public void WatchVideoBtnClick(){
			ButtonSFX ();
			if (AdManager.instance) {
				AdManager.instance.ShowRewardVideoWithCallback ((bool result) =>
					{
						if(result) {
							Debug.Log("-------------- Menu watch video successfull");
							StoreManager.AddCoins(200);

							AdManager.instance.ShowToast("Coins Added");

						} else { // error handling,  user skipped the video, video was not available or any other error...
						}
					});
			}
		}

		void SetMasterVolFromSlider()
		{
			Debug.Log ("SetMasterVolFromSlider");
			// Saved first, so the value is kept even when no SoundManager exists.
			PlayerPrefs.SetFloat ("MasterVolume", masterVolume.value);

			if (SoundManager.instance) {
				SoundManager.instance.SetVolume ();
			} 
		}
		public void ButtonSFX(){
			if (SoundManager.instance) {
				SoundManager.instance.PlaySound("Button", true) ;
			} 
		}
	}
}
