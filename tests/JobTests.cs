using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/JOBS.md, played through the example's scenes and commands, then the
// rules those jobs rest on. The engine state is static, so the tests run one at a time in this class.
public class JobTests
{
	const string ToMenu = "wait 3.6";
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

	// From the main menu, through vehicle and level selection, into a level that saved progress unlocks.
	static void EnterLevel(int level, int vehicle = 1)
	{
		PlayerPrefs.SetInt("UnlockedLevel", Math.Max(level, PlayerPrefs.GetInt("UnlockedLevel")));
		Play("click MainMenu PlayButton", "wait 4", "click VehicleSelection SelectVehicle " + vehicle, "click Level" + level + " GetName", "wait 0.1");
	}

	// Rams every enemy twice at speed, which their two-point sliders don't survive, then waits for the results.
	static void WinLevel()
	{
		Play("speed 30");
		foreach (string enemy in Host.All().Where(g => g.GetComponent<EnemyTriggerController>() != null).Select(g => g.name).ToList())
			Play("hit " + enemy + " HitCollider", "hit " + enemy + " HitCollider");
		Play("wait 2.1");
	}

	static bool Shown(string name)
	{
		return Host.All().Any(g => g.name == name);
	}

	static string Text(string name)
	{
		return Program.Find(name).GetComponent<Text>().text;
	}

	static float Slider(string name)
	{
		return Program.Find(name).transform.GetChild(0).GetComponent<Slider>().value;
	}

	static bool AtWaypoint(string name)
	{
		return Enumerable.Range(1, 4).Any(i => Program.Find("WayPoint" + i).transform.position.Equals(Program.Find(name).transform.position));
	}

	[Fact]
	public void SplashSchedulesReminderThenLoadsMenu()
	{
		Play("wait 3.4");
		Assert.Contains("Notification scheduled in 48 hours", output.ToString());
		Assert.Equal("Splash", Host.scene);
		Play("wait 0.2");
		Assert.Equal("Main Menu", Host.scene);
	}

	[Fact]
	public void SoundIsStoredAndReadBackByMenuAndLevel()
	{
		Play(ToMenu, "click MainMenu TurnSoundon");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("SoundOffButton") && !Shown("SoundOnButton"));
		Play("click MainMenu TurnSoundOff");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("SoundOnButton") && !Shown("SoundOffButton"));

		PlayerPrefs.SetInt("Sound", 1);
		EnterLevel(1);
		Assert.Equal(0, AudioListener.volume);
		PlayerPrefs.SetInt("Sound", 0);
		Play("click HUD Menu", "wait 0.1");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("SoundOnButton"));
	}

	[Fact]
	public void ControlChoiceSteersTheLevelUntilTheMenuResetsIt()
	{
		Play(ToMenu, "click MainMenu settingfn", "click MainMenu Tilt");
		Assert.Equal(0, PlayerPrefs.GetInt("Control"));
		Assert.True(Shown("TiltHighlight") && !Shown("TouchHighlight"));
		EnterLevel(1);
		Assert.True(RCC_Settings.instance.useAccelerometerForSteering);
		Play("click HUD Menu", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Control"));
		Play("click MainMenu settingfn", "click MainMenu Tilt", "click MainMenu Touch");
		Assert.Equal(1, PlayerPrefs.GetInt("Control"));
		Assert.True(Shown("TouchHighlight") && !Shown("TiltHighlight"));
		EnterLevel(1);
		Assert.False(RCC_Settings.instance.useAccelerometerForSteering);
	}

	[Fact]
	public void SettingsPanelAndExitDialog()
	{
		Play(ToMenu, "click MainMenu settingfn");
		Assert.True(Shown("SettingPanel"));
		Play("click MainMenu closesettingpanel", "key Escape");
		Assert.False(Shown("SettingPanel"));
		Assert.True(Shown("ExitDialog"));
		Play("click MainMenu ExitDialogNoButton");
		Assert.False(Shown("ExitDialog"));
		Play("click MainMenu Exit", "click MainMenu ExitDialogYesButton");
		Assert.True(Host.quitting);
	}

	[Fact]
	public void RateAndMoreAppsOpenStorePages()
	{
		Play(ToMenu, "click MainMenu RateUsButton", "click MainMenu MoreAppsButton");
		Assert.Contains("Open https://store.example/app/id0000000000", output.ToString());
		Assert.Contains("Open https://store.example/developer/id0000000000", output.ToString());

		EnterLevel(3);
		WinLevel();
		Assert.True(Shown("RateDialog"));
		Play("click GameOver rateusnow");
		Assert.Equal(2, output.ToString().Split("Open https://store.example/app/").Length - 1);
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.False(Shown("RateDialog"));
	}

	[Fact]
	public void PlayShowsLoadingThenVehicleSelection()
	{
		Play(ToMenu, "click MainMenu PlayButton", "wait 3.9");
		Assert.True(Shown("Loading") && Shown("MainMenuPanel"));
		Play("wait 0.2");
		Assert.False(Shown("Loading") || Shown("MainMenuPanel"));
		Assert.True(Shown("VehicleSelectionPanel") && Shown("VehicleSelection"));
	}

	[Fact]
	public void ChosenVehicleIsStoredAndDrivesTheLevel()
	{
		Play(ToMenu, "click MainMenu PlayButton", "wait 4", "click VehicleSelection SelectVehicle 2");
		Assert.Equal(2, PlayerPrefs.GetInt("Vehicle"));
		Assert.True(Shown("LevelSelectionPanel") && Shown("LevelSelection"));
		Assert.False(Shown("VehicleSelectionPanel") || Shown("VehicleSelection"));
		Play("click Level1 GetName", "wait 0.1");
		Assert.True(Shown("Car2") && !Shown("Car1"));
	}

	[Fact]
	public void LevelSelectionUnlocksPicksAndGoesBack()
	{
		Play(ToMenu, "click MainMenu PlayButton", "wait 4", "click VehicleSelection SelectVehicle 1");
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(0, Program.Find("Level1").transform.GetChild(0).GetComponent<Image>().color.a);
		Assert.Equal(1, Program.Find("Level2").transform.GetChild(0).GetComponent<Image>().color.a);

		Play("click Level7 GetName");
		Assert.Equal(7, PlayerPrefs.GetInt("Level"));
		Play("click LevelSelection OkButtonClick", "click Level10 GetName");
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
		Assert.True(Shown("LockDialog"));
		Play("click LevelSelection OkButtonClick", "tap Level2");
		Assert.True(Shown("LockDialog"));
		Play("click LevelSelection OkButtonClick");
		Assert.False(Shown("LockDialog"));
		Assert.Equal("Main Menu", Host.scene);

		Play("click LevelSelection unlocklevelbutton");
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(0, Program.Find("Level2").transform.GetChild(0).GetComponent<Image>().color.a);
		Play("click LevelSelection BackButton", "wait 0.9");
		Assert.True(Shown("LevelSelectionPanel"));
		Play("wait 0.2");
		Assert.True(Shown("VehicleSelectionPanel") && !Shown("LevelSelectionPanel"));

		Play("click VehicleSelection SelectVehicle 1", "tap Level2");
		Assert.Equal("Level1", Host.scene);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void LevelStartsAndRunsOutOfTime()
	{
		Play(ToMenu);
		EnterLevel(2);
		Assert.Equal(Program.Find("Start2").transform.position, Program.Find("Car1").transform.position);
		Assert.Equal(2, Host.All().Count(g => g.GetComponent<EnemyTriggerController>() != null));
		Assert.True(AtWaypoint("Enemy1") && AtWaypoint("Enemy2"));
		Assert.True(Shown("SkipButton"));
		Assert.Equal(" 199 Sec", Text("TimeText"));
		Play("wait 199.5");
		Assert.Equal("Level1", Host.scene);
		Play("wait 0.5");
		Assert.Equal("Game Over", Host.scene);
		Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
		Assert.Equal(0, PlayerPrefs.GetInt("Earning") + PlayerPrefs.GetInt("Time"));
		Assert.True(Shown("TimeUpPanel"));
	}

	[Fact]
	public void PauseResumeRestartAndMenu()
	{
		Play(ToMenu);
		EnterLevel(1);
		Play("click HUD PauseButton", "wait 5");
		Assert.True(Shown("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(" 199 Sec", Text("TimeText"));
		Play("click HUD resumeFunction", "wait 1");
		Assert.False(Shown("PauseMenu"));
		Assert.Equal(" 198 Sec", Text("TimeText"));
		Play("click HUD PauseButton", "click HUD restart", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(" 199 Sec", Text("TimeText"));
		Play("click HUD PauseButton", "click HUD Menu");
		Assert.Equal("Main Menu", Host.scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SkipDialogStopsTimerAndSkipsTheLevel()
	{
		Play(ToMenu);
		EnterLevel(1);
		Play("click HUD skipLevelButtonClick", "wait 2");
		Assert.True(Shown("SkipLevelDialog"));
		Assert.Equal(" 199 Sec", Text("TimeText"));
		Play("click HUD skipLevelNoButton", "wait 1");
		Assert.False(Shown("SkipLevelDialog"));
		Assert.Equal(" 198 Sec", Text("TimeText"));
		Play("click HUD skipLevelButtonClick", "click HUD skipLevelyesButton", "wait 0.1");
		Assert.Equal("Game Over", Host.scene);
		Assert.Equal("You Have Skip Level No 1", Text("SkippedLevelText"));
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.True(Shown("NextButtonSkip"));
		Play("click GameOver NextFun", "wait 0.1");
		Assert.Equal("Level1", Host.scene);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void CameraViewsCycle()
	{
		Play(ToMenu);
		EnterLevel(1);
		SmoothFollowCSharp follow = Program.Find("OutSideCamera").GetComponent<SmoothFollowCSharp>();
		foreach ((float distance, float height) in new[] { (5f, 1.45f), (0f, 18f), (12f, 7f), (5f, 1.45f) }) {
			Assert.Equal((distance, height), (follow.distance, follow.height));
			Play("click HUD switchCameraFunction");
		}
	}

	[Fact]
	public void RammingEveryEnemyWinsTheLevel()
	{
		Play(ToMenu);
		EnterLevel(2);
		Play("speed 20", "hit Enemy1 HitCollider");
		Assert.Equal(2, Slider("Enemy1"));
		Assert.False(Shown("Sparks(Clone)"));
		Play("speed 21", "hit Enemy1 HitCollider");
		Assert.Equal(1, Slider("Enemy1"));
		Assert.True(Shown("Sparks(Clone)"));
		Play("wait 1.1");
		Assert.False(Shown("Sparks(Clone)"));
		Play("hit Enemy1 HitCollider");
		Assert.False(Shown("Enemy1(Clone)"));
		Assert.Equal(1, Program.Find("HUD").GetComponent<HudCameraScript>().levels[1].totalEnemies);

		Program.Find("Enemy2").transform.position = new Vector3(-50, 0, 0);
		Play("hit Enemy2 ViewTrigger");
		Assert.True(AtWaypoint("Enemy2"));
		Play("hit Enemy2 HitCollider", "hit Enemy2 HitCollider", "wait 1.9");
		Assert.Equal("Level1", Host.scene);
		int secondsLeft = (int)Program.Find("HUD").GetComponent<HudCameraScript>().mytime;
		Play("wait 0.2");
		Assert.Equal("Game Over", Host.scene);
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
		Assert.Equal(150, PlayerPrefs.GetInt("Earning"));
		Assert.InRange(PlayerPrefs.GetInt("Time"), secondsLeft - 1, secondsLeft);
	}

	[Fact]
	public void EnemyContactsWreckTheCar()
	{
		Play(ToMenu);
		EnterLevel(1);
		Play("hit Enemy1 DamageCollider", "hit Enemy1 DamageCollider");
		Assert.Equal(1, Slider("Car1"));
		Play("hit Enemy1 DamageCollider", "wait 0.1");
		Assert.Equal("Game Over", Host.scene);
		Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
		Assert.True(Shown("CrashPanel"));
	}

	[Fact]
	public void ResultsAddEarningUnlockAndPlayNext()
	{
		PlayerPrefs.SetInt("TotalEarning", 300);
		Play(ToMenu);
		EnterLevel(1);
		WinLevel();
		Assert.Equal(450, PlayerPrefs.GetInt("TotalEarning"));
		Assert.Equal(" $ 150", Text("EarningText"));
		Assert.Matches("^ 19[0-9] Sec$", Text("TimeText"));
		Assert.True(Shown("LevelCompletePanel") && Shown("NextButton") && !Shown("RateDialog"));
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
		Play("click GameOver NextFun", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal(2, Host.All().Count(g => g.GetComponent<EnemyTriggerController>() != null));
		Play("click HUD Menu", "wait 0.1");
		Assert.Equal("Main Menu", Host.scene);
	}

	[Fact]
	public void ReplayingAnEarlierLevelNeitherUnlocksNorAsksForRatingAgain()
	{
		Play(ToMenu);
		EnterLevel(3);
		WinLevel();
		Play("click GameOver rateuslater");
		Assert.False(Shown("RateDialog"));
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevel"));
		Play("click GameOver Restart", "wait 0.1");
		WinLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.False(Shown("RateDialog"));
	}

	[Fact]
	public void LastLevelHasNoSkipAndNoNext()
	{
		Play(ToMenu);
		EnterLevel(10);
		Assert.False(Shown("SkipButton"));
		WinLevel();
		Assert.True(Shown("LevelCompletePanel") && !Shown("NextButton"));
		Play("click GameOver NextFun", "wait 0.1");
		Assert.Equal("Game Over", Host.scene);
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
	}
}
