/*
 * Checks each menu, pickup, waypoint, panel and effect behaviour by feeding command lines to
 * Scene.Do and reading back positions, texts, saved prefs and what the scripts printed. Do
 * captures everything written to the console during its commands, so sounds, ads, toasts and scene
 * loads are asserted as text. Positions are compared as strings through Vector3's two-decimal
 * invariant format. Time passes only through "wait", in 0.02-second frames, so every delay below
 * is a count of frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RGSK;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, through the example's scene and the stand-in's game loop,
// then the rules the jobs rest on. Each test builds a new scene.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new JobTests for every test, so each test starts from Engine.Reset: no
	/// objects, no prefs, time 0.
	/// </summary>
	Scene scene = new Scene();

	/// <summary>
	/// Debug.Log writes to the console, so swapping Console.Out captures every "Sound:", "Ad:" and
	/// "Toast:" line. The finally block restores the console even when a command throws.
	/// </summary>
	string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (string line in lines) scene.Do(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Compared as text, so -1402.2222 reads as "-1402.22" through Vector3's two-decimal format.
	/// </summary>
	static string Pos(GameObject go) { return go.transform.localPosition.ToString(); }
	static string Offset(Component panel) { return panel.GetComponent<Renderer>().material.mainTextureOffset.ToString(); }
	/// <summary>
	/// Instantiate appends "(Clone)" to the copied object's name, so this finds the trail points.
	/// </summary>
	static IEnumerable<GameObject> Points() { return Engine.Objects.Where(o => o.name == "WayPointObject(Clone)"); }

	[Fact]
	public void Job1_MainMenuOpens()
	{
		// 2 seconds is 100 frames of 0.02 seconds.
		string output = Do("wait 2");
		Assert.Contains("Ad: Menu page actions 1, 0", output);
		Assert.Equal(1, scene.menu.TitlePatch.GetComponent<UnityEngine.UI.Image>().fillAmount);
		Assert.Equal("(-620, -340, 0)", Pos(scene.menu.LBBtn));
		Assert.Equal("(-540, -340, 0)", Pos(scene.menu.AchBtn));
		Assert.Equal("(620, -340, 0)", Pos(scene.menu.SettingsBtn));
		Assert.NotEqual("(1, 1, 1)", scene.menu.StartBtn.transform.localScale.ToString());
		Assert.Equal(1, scene.menu.masterVolume.value);
		// The slider shows 1 while nothing has been saved yet.
		Assert.False(PlayerPrefs.HasKey("MasterVolume"));
	}

	[Fact]
	public void Menu_CanvasScaleTakesTheSmallerRatio()
	{
		// Wide: ratios 1.875 and 1.5 give 1.5, so the edges are 1200 / 1.5 and 540 / 1.5 away.
		scene = new Scene(2400, 1080);
		Do("wait 2");
		// 1200 / 1.5 = 800, so a button 20 in from the left edge sits at -780, while 540 / 1.5 =
		// 360 keeps y at -340.
		Assert.Equal("(-780, -340, 0)", Pos(scene.menu.LBBtn));
		// Tall: ratios 0.84375 and 3.33 give 0.84375.
		scene = new Scene(1080, 2400);
		Do("wait 2");
		// 1080 / 2 / 0.84375 = 640 gives x = -620. 2400 / 2 / 0.84375 = 1422.22 gives y = -1422.22
		// + 20 = -1402.22.
		Assert.Equal("(-620, -1402.22, 0)", Pos(scene.menu.LBBtn));
	}

	[Fact]
	public void Menu_SavedVolumeLandsOnTheSliderWithoutBeingSavedAgain()
	{
		// The "pref" line runs no frame, so 0.4 is saved before any script wakes.
		string output = Do("pref MasterVolume 0.4", "wait 1");
		Assert.Equal(0.4f, scene.menu.masterVolume.value);
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.DoesNotContain("SetMasterVolFromSlider", output);
	}

	[Fact]
	public void Job2_MasterVolumeIsSavedAndApplied()
	{
		// Do runs Engine.Run(0) first, so the scripts have woken before the slider changes.
		Do("volume 0.3");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("MasterVolume"));
		Assert.Equal(0.3f, AudioListener.volume);
	}

	[Fact]
	public void Job3_PlayLoadsTheCarMenu()
	{
		string output = Do("play");
		Assert.Contains("Sound: Button\nScene: loading CarMenu", output);
		Assert.True(scene.menu.LoadingObj.activeSelf);
	}

	[Fact]
	public void Job4_SettingsOpensTheSettingsPage()
	{
		// One zero-length run is enough to call the page's Awake, which hides it.
		Do("wait 0");
		Assert.False(settingsPageHandler.Instance.gameObject.activeSelf);
		Assert.Contains("Sound: Button", Do("settings"));
		Assert.True(settingsPageHandler.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void Job5_WatchedVideoAddsCoins()
	{
		Assert.Contains("Toast: Coins Added", Do("video"));
		// One video gives 200 coins, and the car page's video adds 200 more, shown as "400".
		Assert.Equal(200, StoreManager.GetCoins());
		Do("car-video");
		Assert.Equal("400", scene.cars.coinsTxt.text);
	}

	[Fact]
	public void Video_WithoutAdManagerAddsNoCoins()
	{
		Do("wait 0");
		// The destroyed manager still sits in AdManager.instance but converts to false.
		UnityEngine.Object.Destroy(AdManager.instance.gameObject);
		Do("video", "car-video");
		Assert.Equal(0, StoreManager.GetCoins());
	}

	[Fact]
	public void Job6_LevelSelectShowsTheLatestUnlockedLevel()
	{
		// Six unlocked levels select index 5.
		Do("pref LevelsUnlcoked_Circuit 6", "pref Coins 50", "levels");
		GameObject[] cards = scene.levels.AllLevels;
		// The drop has already jumped DownObj 100 up. After its 0.5-second delay and 0.5-second
		// spring it is back at 0 by 1.5 seconds.
		Assert.Equal("(0, 100, 0)", Pos(cards[5].GetComponent<LevelData>().DownObj));
		Do("wait 1.5");
		Assert.Equal("(0, 0, 0)", Pos(cards[5].GetComponent<LevelData>().DownObj));
		// Index 5 lies on the second page of four, one page of -1000 across.
		Assert.Equal("(-1000, 0, 0)", Pos(scene.levels.Content));
		Assert.Equal("50", scene.levels.coinsTxt.text);
		// The selected card sits at 0, earlier cards at -1200 and later cards at 1200.
		Assert.Equal(new float[] { -1200, -1200, -1200, -1200, -1200, 0, 1200, 1200 }, cards.Select(c => c.transform.localPosition.x));
		Assert.NotEqual("(1, 1, 1)", scene.levels.UnlockAll.transform.localScale.ToString());
		Do("next-level", "wait 1");
		// After next-level, index 6 is centred and index 5 has moved left.
		Assert.Equal(new float[] { -1200, 0, 1200 }, cards.Skip(5).Select(c => c.transform.localPosition.x));
		Do("prev-level", "prev-level", "wait 1");
		// Two steps back from 6 centre index 4.
		Assert.Equal(new float[] { 0, 1200, 1200 }, cards.Skip(4).Take(3).Select(c => c.transform.localPosition.x));
	}

	[Fact]
	public void Levels_EachRaceTypeReadsItsOwnKeyAndPagesHoldFour()
	{
		Do("pref LevelsUnlcoked_Circuit 2", "pref LevelsUnlcoked_LapKnockOut 5", "pref LevelsUnlcoked_CheckPoints 4");
		// The three keys differ in case from the enum names; the selection is the unlocked count
		// minus one. Index 4 is on page two, at -1000.
		foreach ((string type, int selected, string page) in new[] { ("Circuit", 1, "(0, 0, 0)"), ("LapKnockout", 4, "(-1000, 0, 0)"), ("Checkpoints", 3, "(0, 0, 0)") })
		{
			Do("type " + type, "levels");
			Assert.Equal(selected, scene.levels.SelectedLvlIndex);
			Assert.Equal(page, Pos(scene.levels.Content));
		}
	}

	[Fact]
	public void Levels_UnlockAllIsHiddenOnceAllAreUnlocked()
	{
		// 7 of 8 levels unlocked still shows UnlockAll.
		Do("pref LevelsUnlcoked_Circuit " + (MenuManager.TotalLvls - 1), "levels");
		Assert.True(scene.levels.UnlockAll.activeSelf);
		Do("close-levels", "pref LevelsUnlcoked_Circuit " + MenuManager.TotalLvls, "levels");
		Assert.False(scene.levels.UnlockAll.activeSelf);
		// A race type not fully unlocked shows it again.
		Do("close-levels", "type LapKnockout", "levels");
		Assert.True(scene.levels.UnlockAll.activeSelf);
	}

	[Fact]
	public void Job7_CarPageSlidesTheCars()
	{
		Do("pref Coins 70", "cars", "wait 1");
		Assert.Equal("70", scene.cars.coinsTxt.text);
		Assert.Equal("(-640, -360, 0)", Pos(scene.cars.vehicleStatusObj));
		// The selected car sits at x 4.1; cars after it wait at 15.64.
		Assert.Equal(new[] { 4.1f, 15.64f, 15.64f }, scene.cars.AllCars.Select(c => c.transform.position.x));
		Do("next-car", "wait 1");
		Assert.Equal(new[] { -5.64f, 4.1f, 15.64f }, scene.cars.AllCars.Select(c => c.transform.position.x));
		Do("prev-car", "wait 1");
		Assert.Equal(new[] { 4.1f, 15.64f, 15.64f }, scene.cars.AllCars.Select(c => c.transform.position.x));
	}

	[Fact]
	public void Cars_UnlockAllIsHiddenOnlyWhenEveryCarIsUnlocked()
	{
		// Car 2 has no key, so not every car is unlocked.
		Do("pref CarsUnlcoked_1 1", "pref CarsUnlcoked_3 1", "cars");
		Assert.True(scene.cars.UnlockAll.activeSelf);
		Do("close-cars", "pref CarsUnlcoked_2 1", "cars");
		Assert.False(scene.cars.UnlockAll.activeSelf);
	}

	[Fact]
	public void Job8_DragRotatesTheCarOnShow()
	{
		Do("cars", "drag 2");
		// A mouse movement of 2 turns the car to -20, that is -10 degrees per unit.
		Assert.Equal(-20, scene.cars.AllCars[0].transform.eulerAngles.y);
		Assert.True(MenuManager.Instance.IsCarRotatedWithDrag);
	}

	[Fact]
	public void Drag_NeedsVehicleSelectAndMovement()
	{
		// No movement sets no flag, even in VehicleSelect.
		Do("cars", "drag 0");
		Assert.False(MenuManager.Instance.IsCarRotatedWithDrag);
		Do("close-cars", "drag 2");
		Assert.Equal(0, scene.cars.AllCars[0].transform.eulerAngles.y);
		Assert.False(MenuManager.Instance.IsCarRotatedWithDrag);
	}

	[Fact]
	public void Job9_NitroBoostsThePlayer()
	{
		string output = Do("nitro player");
		// 40 is added to a power of 0.
		Assert.Equal(40, scene.player.PowerShiftValue);
		Assert.Contains("Particles: BoosterCollectEffect plays", output);
		Assert.Contains("Sound: BoosterCollect", output);
		Assert.False(scene.nitro.NitroItem.activeSelf);
	}

	[Fact]
	public void Nitro_OpponentUsesItUpAndItReturnsAfterThreeSecondsAndTheBoostIsCapped()
	{
		// 80 + 40 = 120 is capped at 100 in the last step.
		scene.player.PowerShiftValue = 80;
		Do("nitro opponent");
		Assert.Equal(80, scene.player.PowerShiftValue);
		Assert.False(scene.nitro.NitroItem.activeSelf);
		// At 2.9 seconds the pickup is still off; by 3.1 it is back.
		Do("wait 2.9");
		Assert.False(scene.nitro.NitroCollider.enabled);
		Do("wait 0.2");
		Assert.True(scene.nitro.NitroItem.activeSelf);
		Do("nitro player");
		Assert.Equal(100, scene.player.PowerShiftValue);
	}

	[Fact]
	public void Job10_WaypointTrailFollowsThePlayer()
	{
		// The point is placed 0.3 above the player's position.
		scene.player.transform.position = new Vector3(5, 0, 7);
		Do("race", "wait 0.6");
		Assert.Equal("(5, 0.3, 7)", Points().Single().transform.position.ToString());
	}

	[Fact]
	public void Waypoints_FirstAfterHalfTheDelayThenEachDelay()
	{
		// With a delay of 1: nothing at 0.44, one point at 0.54, still one at 1.44, and two at
		// 1.54.
		Do("race", "wait 0.44");
		Assert.Empty(Points());
		Do("wait 0.1");
		Assert.Single(Points());
		Do("wait 0.9");
		Assert.Single(Points());
		Do("wait 0.1");
		Assert.Equal(2, Points().Count());
	}

	[Fact]
	public void Job11_ArrowPanelsScrollWithTime()
	{
		// A speed of 2 moves the offset by 2 in one second; the direction panel moves by 1.
		scene.arrowPanel.AnimationSpeed = 2;
		Do("wait 1");
		Assert.Equal("(2, 0)", Offset(scene.arrowPanel));
		Assert.Equal("(1, 0)", Offset(scene.directionPanel));
	}

	[Fact]
	public void ArrowPanels_FrontIsVerticalAndTheFlagsFlipTheSign()
	{
		scene.arrowPanel.front = scene.arrowPanel.backward = scene.directionPanel.ToLeft = true;
		Do("wait 1");
		// front scrolls on y and backward makes it negative; ToLeft makes the direction panel's x
		// negative.
		Assert.Equal("(0, -1)", Offset(scene.arrowPanel));
		Assert.Equal("(-1, 0)", Offset(scene.directionPanel));
		scene.arrowPanel.front = false;
		scene.arrowPanel.ToLeft = true;
		Do("wait 1");
		Assert.Equal("(-2, -1)", Offset(scene.arrowPanel));
		// Another material slot keeps its own other axis, and a stopped panel stays put.
		Material second = new Material { mainTextureOffset = new Vector2(0, 0.5f) };
		scene.arrowPanel.GetComponent<Renderer>().materials = new[] { new Material(), second };
		// indexValue picks the material slot the panel scrolls.
		scene.arrowPanel.indexValue = 1;
		Do("wait 1");
		Assert.Equal("(-3, 0.5)", second.mainTextureOffset.ToString());
		scene.arrowPanel.StartAnimation = false;
		Do("wait 1");
		Assert.Equal("(-3, 0.5)", second.mainTextureOffset.ToString());
	}

	[Fact]
	public void Job12_DeadEffectIsDestroyedOrOnlyDeactivated()
	{
		// The particles live for 1 second, so the effect is alive at 0.9 seconds and handled by
		// 1.6.
		Do("wait 0.9");
		Assert.True(scene.effect.gameObject.activeSelf);
		Do("wait 0.7");
		Assert.DoesNotContain(scene.effect.gameObject, Engine.Objects);
		Assert.Contains(scene.reusedEffect.gameObject, Engine.Objects);
		Assert.False(scene.reusedEffect.gameObject.activeSelf);
		// Enabled again with its particles still dead, it is checked again and put away again.
		scene.reusedEffect.gameObject.SetActive(true);
		// 0.6 seconds, 30 frames, is enough for the effect to be checked and hidden again.
		Do("wait 0.6");
		Assert.False(scene.reusedEffect.gameObject.activeSelf);
	}
}
