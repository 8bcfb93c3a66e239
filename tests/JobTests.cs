/*
 * Each test boots a fresh game, drives it with the example's text commands, then checks the
 * running scene, PlayerPrefs, which objects are active and what was printed. The constructor
 * captures console output and calls Program.Start, whose Boot clears saved prefs, volume and time
 * scale, so every test begins at the splash screen with nothing stored. The helpers chain the
 * common routes: past the splash and menu to level selection, into a chosen level, and through a
 * won level to the results. Waits rely on Host's 0.05-second frames and are picked just before or
 * just after a scripted delay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game offers a player, played through the example's scenes and
// commands, then the rules those rest on. The engine state is static, so the tests run one at a
// time in this class.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance per test, so each test reads only its own output.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(output);
		Program.Start();
	}

	static void Play(params string[] commands)
	{
		foreach (string command in commands)
			Program.Do(command);
	}

	static void ToLevelSelection(int vehicle = 1)
	{
		// 3.6 s passes the splash, which ends between 3.4 and 3.6 s; the 4 s covers the menu's
		// loading screen, which is gone between 3.9 and 4.1 s.
		Play("wait 3.6", "click MainMenu PlayButton", "wait 4", "click VehicleSelection SelectVehicle " + vehicle);
	}

	// Into a level that saved progress unlocks.
	static void EnterLevel(int level)
	{
		// Max keeps any higher unlock already saved, so entering an early level doesn't relock
		// later ones.
		PlayerPrefs.SetInt("UnlockedLevel", Math.Max(level, PlayerPrefs.GetInt("UnlockedLevel")));
		ToLevelSelection();
		// The level loads at the end of the click's frame; the 0.1 s wait, two frames, runs its
		// Start calls.
		Play("click Level" + level + " GetName", "wait 0.1");
	}

	// Rams each enemy twice at speed, which its two-point slider doesn't survive, then waits for the results.
	static void WinLevel()
	{
		// Speed 30 is well above the ramming threshold, which the ramming test puts between 20 and
		// 21.
		Play("speed 30");
		foreach (GameObject enemy in Enemies())
			Play("hit " + enemy.name + " HitCollider", "hit " + enemy.name + " HitCollider");
		// The results load between 1.9 and 2.1 s after the last enemy falls.
		Play("wait 2.1");
	}

	static System.Collections.Generic.List<GameObject> Enemies()
	{
		return Host.All().Where(g => g.GetComponent<EnemyTriggerController>() != null).ToList();
	}

	static bool Shown(string name)
	{
		return Host.All().Any(g => g.name == name);
	}

	static string Text(string name)
	{
		return Program.Find(name).GetComponent<Text>().text;
	}

	static float FirstChild<T>(string name, Func<T, float> value)
	{
		// Reads the first child: the Lock image of a level button, the Health slider of a car or
		// the Life slider of an enemy.
		return value(Program.Find(name).transform.GetChild(0).GetComponent<T>());
	}

	static bool AtWaypoint(string name)
	{
		return Enumerable.Range(1, 4).Any(i => Program.Find("WayPoint" + i).transform.position.Equals(Program.Find(name).transform.position));
	}

	[Fact]
	public void SplashSchedulesReminderThenLoadsMenu()
	{
		// 3.4 s is 68 frames: the reminder, 48 hours away, is printed while the splash still runs;
		// by 72 frames the menu is loaded.
		Play("wait 3.4");
		Assert.Contains("Notification scheduled in 48 hours", output.ToString());
		Assert.Equal("Splash", Host.scene);
		Play("wait 0.2");
		Assert.Equal("Main Menu", Host.scene);
	}

	[Fact]
	public void SoundIsStoredAndReadBackByMenuAndLevel()
	{
		Play("wait 3.6", "click MainMenu TurnSoundon");
		// Sound 1 goes with muting: volume 0 with the off button shown.
		Assert.True(PlayerPrefs.GetInt("Sound") == 1 && AudioListener.volume == 0 && Shown("SoundOffButton") && !Shown("SoundOnButton"));
		Play("click MainMenu TurnSoundOff");
		Assert.True(PlayerPrefs.GetInt("Sound") == 0 && AudioListener.volume == 1 && Shown("SoundOnButton") && !Shown("SoundOffButton"));
		// Prefs are set directly to show that the level and the menu apply the stored value when
		// they load, not only on a click.
		PlayerPrefs.SetInt("Sound", 1);
		EnterLevel(1);
		Assert.Equal(0, AudioListener.volume);
		PlayerPrefs.SetInt("Sound", 0);
		Play("click HUD Menu", "wait 0.1");
		Assert.True(AudioListener.volume == 1 && Shown("SoundOnButton"));
	}

	[Fact]
	public void ControlChoiceSteersTheLevelUntilTheMenuResetsIt()
	{
		Play("wait 3.6", "click MainMenu settingfn", "click MainMenu Tilt");
		Assert.True(PlayerPrefs.GetInt("Control") == 0 && Shown("TiltHighlight") && !Shown("TouchHighlight"));
		EnterLevel(1);
		// Tilt stored as Control 0 turns on accelerometer steering in the level; going back to the
		// menu stores 1 again.
		Assert.True(RCC_Settings.instance.useAccelerometerForSteering);
		Play("click HUD Menu", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Control"));
		Play("click MainMenu settingfn", "click MainMenu Tilt", "click MainMenu Touch");
		Assert.True(PlayerPrefs.GetInt("Control") == 1 && Shown("TouchHighlight") && !Shown("TiltHighlight"));
		EnterLevel(1);
		Assert.False(RCC_Settings.instance.useAccelerometerForSteering);
	}

	[Fact]
	public void SettingsPanelAndExitDialog()
	{
		Play("wait 3.6", "click MainMenu settingfn");
		Assert.True(Shown("SettingPanel"));
		// Escape on the menu, with the settings panel closed, opens the exit dialog.
		Play("click MainMenu closesettingpanel", "key Escape");
		Assert.True(!Shown("SettingPanel") && Shown("ExitDialog"));
		Play("click MainMenu ExitDialogNoButton");
		Assert.False(Shown("ExitDialog"));
		Play("click MainMenu Exit", "click MainMenu ExitDialogYesButton");
		Assert.True(Host.quitting);
	}

	[Fact]
	public void RateAndMoreAppsOpenStorePages()
	{
		Play("wait 3.6", "click MainMenu RateUsButton", "click MainMenu MoreAppsButton");
		Assert.Contains("Open https://store.example/app/id0000000000\nOpen https://store.example/developer/id0000000000", output.ToString());
		// Winning level 3 asks for a rating, where winning level 1 does not.
		EnterLevel(3);
		WinLevel();
		Assert.True(Shown("RateDialog"));
		Play("click GameOver rateusnow");
		Assert.EndsWith("Open https://store.example/app/id0000000000\n", output.ToString());
		Assert.True(PlayerPrefs.GetInt("RateUs") == 1 && !Shown("RateDialog"));
	}

	[Fact]
	public void PlayShowsLoadingThenVehicleSelection()
	{
		Play("wait 3.6", "click MainMenu PlayButton", "wait 3.9");
		Assert.True(Shown("Loading") && Shown("MainMenuPanel"));
		Play("wait 0.2");
		Assert.True(!Shown("Loading") && !Shown("MainMenuPanel") && Shown("VehicleSelectionPanel") && Shown("VehicleSelection"));
	}

	[Fact]
	public void ChosenVehicleIsStoredAndDrivesTheLevel()
	{
		ToLevelSelection(2);
		Assert.Equal(2, PlayerPrefs.GetInt("Vehicle"));
		Assert.True(Shown("LevelSelectionPanel") && Shown("LevelSelection") && !Shown("VehicleSelectionPanel") && !Shown("VehicleSelection"));
		Play("click Level1 GetName", "wait 0.1");
		Assert.True(Shown("Car2") && !Shown("Car1"));
	}

	[Fact]
	public void LevelSelectionUnlocksPicksAndGoesBack()
	{
		ToLevelSelection();
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
		// Alpha 0 means the lock is hidden: level 1 is open and level 2 locked.
		Assert.Equal((0, 1), (FirstChild<Image>("Level1", i => i.color.a), FirstChild<Image>("Level2", i => i.color.a)));
		// A locked level still stores its number in Level but shows the lock dialog, and no scene
		// loads.
		Play("click Level7 GetName");
		Assert.Equal(7, PlayerPrefs.GetInt("Level"));
		Play("click LevelSelection OkButtonClick", "click Level10 GetName");
		Assert.True(PlayerPrefs.GetInt("Level") == 10 && Shown("LockDialog"));
		// The tap goes through the mouse-up path: the camera's ray at x 2 hits Level2's collider.
		Play("click LevelSelection OkButtonClick", "tap Level2");
		Assert.True(Shown("LockDialog"));
		Play("click LevelSelection OkButtonClick");
		Assert.True(!Shown("LockDialog") && Host.scene == "Main Menu");

		Play("click LevelSelection unlocklevelbutton");
		Assert.True(PlayerPrefs.GetInt("UnlockedLevel") == 2 && FirstChild<Image>("Level2", i => i.color.a) == 0);
		// Going back shows the vehicle panel between 0.9 and 1.1 s later.
		Play("click LevelSelection BackButton", "wait 0.9");
		Assert.True(Shown("LevelSelectionPanel"));
		Play("wait 0.2");
		Assert.True(Shown("VehicleSelectionPanel") && !Shown("LevelSelectionPanel"));
		Play("click VehicleSelection SelectVehicle 1", "tap Level2");
		Assert.True(Host.scene == "Level1" && PlayerPrefs.GetInt("Level") == 2);
	}

	[Fact]
	public void LevelStartsAndRunsOutOfTime()
	{
		EnterLevel(2);
		// The car is placed on level 2's start point, and level 2 has two enemies, each at a
		// waypoint.
		Assert.Equal(Program.Find("Start2").transform.position, Program.Find("Car1").transform.position);
		Assert.Equal(2, Enemies().Count);
		Assert.True(AtWaypoint("Enemy1") && AtWaypoint("Enemy2") && Shown("SkipButton"));
		// The timer starts at 200 and already reads 199 after the entering frames.
		Assert.Equal(" 199 Sec", Text("TimeText"));
		// About 199.6 s in, the level still runs; the time-up results load within the next half
		// second, with nothing earned.
		Play("wait 199.5");
		Assert.Equal("Level1", Host.scene);
		Play("wait 0.5");
		Assert.True(Host.scene == "Game Over" && PlayerPrefs.GetString("GameOver") == "TimeUp" && Shown("TimeUpPanel"));
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Earning"), PlayerPrefs.GetInt("Time")));
	}

	[Fact]
	public void PauseResumeRestartAndMenu()
	{
		EnterLevel(1);
		// Pausing sets timeScale 0, so Frame's deltaTime is 0.05 × 0 and the timer stands still
		// through the 5 s wait.
		Play("click HUD PauseButton", "wait 5");
		Assert.True(Shown("PauseMenu") && Time.timeScale == 0 && Text("TimeText") == " 199 Sec");
		Play("click HUD resumeFunction", "wait 1");
		Assert.True(!Shown("PauseMenu") && Text("TimeText") == " 198 Sec");
		// Restart from the pause menu sets the time scale back to 1 and starts the timer afresh.
		Play("click HUD PauseButton", "click HUD restart", "wait 0.1");
		Assert.True(Time.timeScale == 1 && Text("TimeText") == " 199 Sec");
		Play("click HUD PauseButton", "click HUD Menu");
		Assert.True(Host.scene == "Main Menu" && Time.timeScale == 1);
	}

	[Fact]
	public void SkipDialogStopsTimerAndSkipsTheLevel()
	{
		// A leftover Earning of 150 shows that skipping earns nothing: the results read $ 0 and
		// TotalEarning stays 0.
		PlayerPrefs.SetInt("Earning", 150);
		EnterLevel(1);
		Play("click HUD skipLevelButtonClick", "wait 2");
		Assert.True(Shown("SkipLevelDialog") && Text("TimeText") == " 199 Sec");
		Play("click HUD skipLevelNoButton", "wait 1");
		Assert.True(!Shown("SkipLevelDialog") && Text("TimeText") == " 198 Sec");
		Play("click HUD skipLevelButtonClick", "click HUD skipLevelyesButton", "wait 0.1");
		Assert.Equal("You Have Skip Level No 1", Text("SkippedLevelText"));
		Assert.True(PlayerPrefs.GetInt("TotalEarning") == 0 && Text("EarningText") == " $ 0" && Text("TimeText") == " 0 Sec");
		// Skipping still unlocks the next level and offers its own next button, which loads level
		// 2.
		Assert.True(PlayerPrefs.GetInt("UnlockedLevel") == 2 && Shown("NextButtonSkip"));
		Play("click GameOver NextFun", "wait 0.1");
		Assert.True(Host.scene == "Level1" && PlayerPrefs.GetInt("Level") == 2);
	}

	[Fact]
	public void CameraViewsCycle()
	{
		EnterLevel(1);
		SmoothFollowCSharp follow = Program.Find("OutSideCamera").GetComponent<SmoothFollowCSharp>();
		// Each switch moves to the next (distance, height) pair; after three switches the view is
		// back at the first.
		foreach ((float distance, float height) in new[] { (5f, 1.45f), (0f, 18f), (12f, 7f), (5f, 1.45f) }) {
			Assert.Equal((distance, height), (follow.distance, follow.height));
			Play("click HUD switchCameraFunction");
		}
	}

	[Fact]
	public void RammingEveryEnemyWinsTheLevel()
	{
		EnterLevel(2);
		// Speed 20 leaves the enemy's Life at 2; 21 takes a point and spawns sparks, which are
		// gone 1.1 s later.
		Play("speed 20", "hit Enemy1 HitCollider");
		Assert.True(FirstChild<Slider>("Enemy1", s => s.value) == 2 && !Shown("Sparks(Clone)"));
		Play("speed 21", "hit Enemy1 HitCollider");
		Assert.True(FirstChild<Slider>("Enemy1", s => s.value) == 1 && Shown("Sparks(Clone)"));
		Play("wait 1.1");
		Assert.False(Shown("Sparks(Clone)"));
		Play("hit Enemy1 HitCollider");
		// The fallen enemy lowers the level's own enemy count, levels[1] for level 2, from 2 to 1.
		Assert.True(!Shown("Enemy1(Clone)") && Program.Find("HUD").GetComponent<HudCameraScript>().levels[1].totalEnemies == 1);

		// An enemy far off its route that touches the View trigger is put back on a waypoint.
		Program.Find("Enemy2").transform.position = new Vector3(-50, 0, 0);
		Play("hit Enemy2 ViewTrigger");
		Assert.True(AtWaypoint("Enemy2"));
		Play("hit Enemy2 HitCollider", "hit Enemy2 HitCollider", "wait 1.9");
		Assert.Equal("Level1", Host.scene);
		// The remaining time is read just before the results load, so the stored Time may be one
		// second less.
		int secondsLeft = (int)Program.Find("HUD").GetComponent<HudCameraScript>().mytime;
		Play("wait 0.2");
		Assert.True(Host.scene == "Game Over" && PlayerPrefs.GetString("GameOver") == "LevelComplete" && PlayerPrefs.GetInt("Earning") == 150);
		Assert.InRange(PlayerPrefs.GetInt("Time"), secondsLeft - 1, secondsLeft);
	}

	[Fact]
	public void EnemyContactsWreckTheCar()
	{
		EnterLevel(1);
		// Each DamageCollider contact costs a Health point: 3 becomes 1 after two, and the third
		// wrecks the car.
		Play("hit Enemy1 DamageCollider", "hit Enemy1 DamageCollider");
		Assert.Equal(1, FirstChild<Slider>("Car1", s => s.value));
		Play("hit Enemy1 DamageCollider", "wait 0.1");
		Assert.True(PlayerPrefs.GetString("GameOver") == "Crash" && Shown("CrashPanel"));
	}

	[Fact]
	public void ResultsAddEarningUnlockAndPlayNext()
	{
		PlayerPrefs.SetInt("TotalEarning", 300);
		EnterLevel(1);
		WinLevel();
		// 300 stored plus 150 for the level gives 450.
		Assert.Equal(450, PlayerPrefs.GetInt("TotalEarning"));
		Assert.Equal(" $ 150", Text("EarningText"));
		Assert.Matches("^ 19[0-9] Sec$", Text("TimeText"));
		Assert.True(Shown("LevelCompletePanel") && Shown("NextButton") && !Shown("RateDialog") && PlayerPrefs.GetInt("UnlockedLevel") == 2);
		Play("click GameOver NextFun", "wait 0.1");
		Assert.Equal(2, Enemies().Count);
	}

	[Fact]
	public void ReplayingAnEarlierLevelNeitherUnlocksNorAsksForRatingAgain()
	{
		EnterLevel(3);
		WinLevel();
		Play("click GameOver rateuslater");
		Assert.True(!Shown("RateDialog") && PlayerPrefs.GetInt("UnlockedLevel") == 4);
		Play("click GameOver Restart", "wait 0.1");
		WinLevel();
		// Replaying level 3 once level 4 is open neither shows the rating dialog nor raises the
		// unlock, whether won or skipped.
		Assert.True(!Shown("RateDialog") && PlayerPrefs.GetInt("UnlockedLevel") == 4);
		Play("click GameOver Restart", "wait 0.1", "click HUD skipLevelButtonClick", "click HUD skipLevelyesButton", "wait 0.1");
		Assert.True(Shown("LevelSkippedDialog") && PlayerPrefs.GetInt("UnlockedLevel") == 4);
	}

	[Fact]
	public void LastLevelHasNoSkipAndNoNext()
	{
		EnterLevel(10);
		// Level 10 offers no skip and no next; NextFun there loads nothing and keeps Level at 10.
		Assert.False(Shown("SkipButton"));
		WinLevel();
		Assert.True(Shown("LevelCompletePanel") && !Shown("NextButton"));
		Play("click GameOver NextFun", "wait 0.1");
		Assert.True(Host.scene == "Game Over" && PlayerPrefs.GetInt("Level") == 10);
		Play("click GameOver MainMenuFun");
		Assert.Equal("Main Menu", Host.scene);
	}
}
