// What the four scene files would hold, built in code: the objects, the scripts on them and the
// fields that the scripts use. Art and audio are blank placeholders.
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		// The splash scene is a single object carrying SplashController and the AudioSource that
		// Script adds.
		Host.scenes["Splash"] = () => Script<SplashController>("Splash");
		Host.scenes["Main Menu"] = MainMenuScene;
		Host.scenes["Level1"] = LevelScene;
		Host.scenes["Game Over"] = GameOverScene;
	}

	/// <summary>
	/// The constructor already puts the object among Host.roots; setting a parent moves it under
	/// that parent instead, and the active flag is applied last.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Taken out of Host.roots, the object is outside the scene: All never lists it, it gets no
	/// Awake or Start, and it is reached only through script fields, for Instantiate to copy.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject go = Obj(name);
		Host.roots.Remove(go);
		return go;
	}

	/// <summary>
	/// Scripts play clicks through GetComponent&lt;AudioSource&gt;, as VehicleSelection does, so
	/// each script object gets one.
	/// </summary>
	static T Script<T>(string name, bool active = true) where T : Component, new()
	{
		GameObject go = Obj(name, null, active);
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	static void MainMenuScene()
	{
		Obj("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
		MainMenu menu = Script<MainMenu>("MainMenu");
		// These two start inactive, so their Awake and Start wait until a menu handler activates
		// them.
		LevelSelection levels = Script<LevelSelection>("LevelSelection", false);
		VehicleSelection vehicles = Script<VehicleSelection>("VehicleSelection", false);
		menu.click = levels.click = vehicles.click = new AudioClip();
		menu.mainMenuPanel = Obj("MainMenuPanel");
		// Shared panel and script objects let each script switch off its own screen and switch on
		// the next; the fields ending in Script hold GameObjects, so deactivating one also stops
		// its Update.
		menu.vehicleSelectionPanel = levels.vehicleSelectionPanel = vehicles.vehicleSelectionPanel = Obj("VehicleSelectionPanel", null, false);
		levels.levelSelectionPanel = vehicles.levelSelectionPanel = Obj("LevelSelectionPanel", null, false);
		menu.Loading = levels.loading = Obj("Loading", null, false);
		menu.mainMenuScript = levels.mainMenuScript = menu.gameObject;
		menu.levelSelectionScript = levels.levelSelectionScript = vehicles.levelSelectionScript = levels.gameObject;
		menu.vehicleSelectionScript = levels.vehicleSelectionScript = vehicles.vehicleSelectionScript = vehicles.gameObject;
		menu.soundOnButton = Obj("SoundOnButton", menu.mainMenuPanel);
		menu.soundOffButton = Obj("SoundOffButton", menu.mainMenuPanel, false);
		menu.exitDialog = Obj("ExitDialog", null, false);
		menu.settingpanel = Obj("SettingPanel", null, false);
		menu.tilthighlight = Obj("TiltHighlight", menu.settingpanel, false);
		menu.touchhighlight = Obj("TouchHighlight", menu.settingpanel);
		levels.lockDialog = Obj("LockDialog", null, false);
		levels.levelButton = new Button[10];
		// Button N sits at x = N, y = 0 with a Collider, so the tap command's ray, which takes the
		// screen x and y, hits Level2 at x 2.
		for (int i = 0; i < 10; i++) {
			GameObject button = Obj("Level" + (i + 1), levels.levelSelectionPanel);
			button.transform.position = new Vector3(i + 1, 0, 0);
			button.AddComponent<AudioSource>();
			button.AddComponent<Collider>();
			button.AddComponent<LevelSelectionButton>().maincamera = levels.gameObject;
			levels.levelButton[i] = button.AddComponent<Button>();
			// The Lock image is each button's first child; the tests read its alpha as the lock
			// state.
			Obj("Lock", button).AddComponent<Image>();
		}
	}

	static void LevelScene()
	{
		HudCameraScript hud = Script<HudCameraScript>("HUD");
		hud.gameObject.tag = "GameController";
		hud.click = new AudioClip();
		hud.pauseMenu = Obj("PauseMenu", null, false);
		hud.skipBtn = Obj("SkipButton", null, false);
		hud.SkipLevelDialog = Obj("SkipLevelDialog", null, false);
		hud.Loading = Obj("Loading", null, false);
		hud.timeRemaning = Obj("TimeText").AddComponent<Text>();
		hud.OutSideCamera = Obj("OutSideCamera");
		hud.OutSideCamera.AddComponent<SmoothFollowCSharp>();
		Obj("Main Camera", hud.OutSideCamera, true, "MainCamera").AddComponent<Camera>();
		Obj("ViewTrigger", null, true, "View").AddComponent<Collider>();
		hud.loaderspawnobj = Obj("LoaderSpawnPoints");
		hud.wayPointsParent = Obj("WayPoints");
		for (int i = 0; i < 4; i++)
			Obj("WayPoint" + (i + 1), hud.wayPointsParent).transform.position = new Vector3(20 * i, 0, 40);
		hud.LoaderList = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// Both cars start inactive; the vehicle test expects only the chosen one to appear.
			GameObject car = hud.LoaderList[i] = Obj("Car" + (i + 1), null, false);
			car.AddComponent<RCC_CarControllerV3>();
			// Health is the car's first child and starts at 3 points; DamageCollider and
			// HitCollider are told apart by their tags.
			Obj("Health", car).AddComponent<Slider>().value = 3;
			Obj("DamageCollider", car, true, "DamageCollider").AddComponent<Collider>();
			Obj("HitCollider", car, true, "HitCollider").AddComponent<Collider>();
		}
		// One spark prefab is shared by every enemy's particleEffect.
		GameObject particle = Prefab("Sparks");
		hud.enemyCars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Enemies are prefabs too, so the level meets them only as "(Clone)" copies, which
			// Program.Find still finds by the plain name.
			GameObject enemy = hud.enemyCars[i] = Prefab("Enemy" + (i + 1));
			enemy.AddComponent<AudioSource>();
			enemy.AddComponent<Collider>();
			enemy.AddComponent<EnemyTriggerController>().particleEffect = particle;
			Obj("Life", enemy).AddComponent<Slider>().value = 2;
		}
		GameObject starts = Obj("StartPoints");
		hud.levels = new LevelInfo[10];
		for (int i = 0; i < 10; i++) {
			GameObject start = Obj("Start" + (i + 1), starts);
			start.transform.position = new Vector3(5 * i, 0, 0);
			// Levels 1 to 10 get 1, 2, then 3 enemies each, two lives, start points 5 apart along
			// x, and 200 seconds for the first four levels, 300 after.
			hud.levels[i] = new LevelInfo { totalEnemies = Math.Min(i + 1, 3), lifes = 2, playerStartPoint = start.transform, levelTime = i < 4 ? 200 : 300 };
		}
	}

	static void GameOverScene()
	{
		GameOver over = Script<GameOver>("GameOver");
		over.click = new AudioClip();
		over.crash = Obj("CrashPanel", null, false);
		over.timeUp = Obj("TimeUpPanel", null, false);
		over.levelComplete = Obj("LevelCompletePanel", null, false);
		over.nextButton = Obj("NextButton", null, false);
		over.loading = Obj("Loading", null, false);
		over.dialog = Obj("RateDialog", null, false);
		// Here the time and earning fields are GameObjects carrying the Text, unlike the HUD's
		// timeRemaning, which is the Text itself.
		over.timeTxt = Obj("TimeText");
		over.timeTxt.AddComponent<Text>();
		over.earningTxt = Obj("EarningText");
		over.earningTxt.AddComponent<Text>();
		over.levelSkippedDialog = Obj("LevelSkippedDialog", null, false);
		// The skipped-level text and its next button are children of the skip dialog, so they show
		// only while that dialog is active.
		over.skippedLevelText = Obj("SkippedLevelText", over.levelSkippedDialog).AddComponent<Text>();
		over.NextButtonSkip = Obj("NextButtonSkip", over.levelSkippedDialog, false);
	}
}
