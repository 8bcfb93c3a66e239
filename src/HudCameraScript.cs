/*
 * Runs one play session: it reads Level, Vehicle, Sound and Control from PlayerPrefs, places the
 * chosen vehicle at the level's start point, spawns enemy cars at random waypoints and counts the
 * level time down each frame. When the time bar reaches zero it records a time-up result. When
 * isGameOver is set with a zero enemy count, it records a completion after two seconds. Either way
 * it writes Earning, Time and GameOver and loads the Game Over scene that reads them. UI handlers
 * drive pausing, skipping and the camera presets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HudCameraScript : MonoBehaviour {

	public Camera HudCamera;
	public GameObject pauseMenu;
	public GameObject Vehicle;

	[HideInInspector]public bool isPause = false;
	static int pauseButtonClick = 0;
	[HideInInspector]public bool gameOver = false;
	public GameObject OutSideCamera;
	[HideInInspector]public int cameraPosition;
	[HideInInspector]public bool startPosition;
	[HideInInspector]public bool endPosition;
	[HideInInspector]public float mytime;
	[HideInInspector]public float timeBarValue;
	[HideInInspector]public float totalTime;
	[HideInInspector]public GameObject CameraTarget;
	[HideInInspector]public int lifes;
	[HideInInspector]public int earning;
	RaycastHit hit;


	Ray myRay;
	Ray ray;

	public Touch touch;
	public Text timeRemaning;
	public AudioClip click;
	bool isLevelSeven;

	public GameObject skipBtn;
	public GameObject SkipLevelDialog;
	public GameObject Loading;

	public GameObject loaderspawnobj;
	public GameObject Loader;
	public GameObject[] LoaderList;
	public int levelpref;
	public System.Collections.Generic.List<GameObject> Loaderspawnpoints = new System.Collections.Generic.List<GameObject>();
	public SmoothFollowCSharp smoothFollowScript;


	public bool isGameOver;
	public GameObject wayPointsParent;
	public GameObject[] enemyCars;
	public LevelInfo[] levels;

	int levelPrefs;


	void Awake()
	{
		// Sound 0 means audio on and 1 means muted; other values leave the current volume.
		if (PlayerPrefs.GetInt ("Sound") == 0) {

			AudioListener.volume = 1f;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			
			AudioListener.volume = 0f;
		}
	}

	// Use this for initialization
	void Start () {
		levelpref = PlayerPrefs.GetInt ("Level");
		// Keeps the screen on during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Skipping is offered below level 10 only, matching the skip handling on the result
		// screen.
		if (PlayerPrefs.GetInt ("Level") < 10) {
			skipBtn.SetActive (true);
		} else {
			skipBtn.SetActive (false);
		}

		// "Vehicle" is 1-based, so vehicle 1 is LoaderList[0]. Loader must be chosen before
		// InitializeValues, which positions it.
		Loader = LoaderList [PlayerPrefs.GetInt ("Vehicle") - 1];
		Loader.SetActive (true);
			
		// Collects each child of loaderspawnobj in child order.
		for (int j = 0; j < loaderspawnobj.transform.childCount; j++) {
			Loaderspawnpoints.Add (loaderspawnobj.transform.GetChild (j).gameObject);
		}

		InitializeValues ();
		// totalTime keeps the starting time so the bar can be computed as a fraction of it.
		totalTime = mytime;
		timeBarValue = 1;
		timeRemaning.text = " " + (int)mytime + " Sec";
		if (PlayerPrefs.GetInt ("Level") == 7) {
			isLevelSeven = true;
		}

		smoothFollowScript = OutSideCamera.GetComponent<SmoothFollowCSharp> ();
		// Starting at 1 and calling the switch applies the first preset and leaves cameraPosition
		// at 2 for the next press.
		cameraPosition = 1;
		switchCameraFunction ();
		// Control 0 selects accelerometer steering and 1 turns it off; other values keep the
		// current setting.
		if (PlayerPrefs.GetInt ("Control") == 0) {
			RCC_Settings.instance.useAccelerometerForSteering = true;
		}
		if (PlayerPrefs.GetInt ("Control") == 1) {
			RCC_Settings.instance.useAccelerometerForSteering = false;
		}

	}

	/// <summary>
	/// Level is 1-based and indexes levels[Level - 1], so it must lie between 1 and levels.Length.
	/// Enemy i is a copy of enemyCars[i], so enemyCars needs at least totalEnemies entries. Each
	/// enemy gets an independently random waypoint, so two cars can share one.
	/// </summary>
	public void InitializeValues()
	{
		levelPrefs = PlayerPrefs.GetInt ("Level");
		mytime =  levels[levelPrefs-1].levelTime;
		Loader.transform.position = levels[levelPrefs-1].playerStartPoint.position;
		Loader.transform.rotation = levels[levelPrefs-1].playerStartPoint.rotation;

		for (int i = 0; i < levels [levelPrefs - 1].totalEnemies; i++) {
			int random = Random.Range (0, wayPointsParent.transform.childCount);

			Instantiate (enemyCars [i], wayPointsParent.transform.GetChild (random).position , Quaternion.identity);

		}

	}

	public void skipLevelButtonClick()
	{
		playClickSound ();
		isPause = true;
		SkipLevelDialog.SetActive (true);
	}
	public void switchCameraFunction()
	{
		playClickSound ();
		CameraTarget = Camera.main.transform.parent.gameObject;
		// Presets cycle 1, 2, 3 and back to 1; each press applies the current preset and advances.
		switch (cameraPosition) {

		case 1:
			smoothFollowScript.distance = 5;
			smoothFollowScript.height = 1.45f;
			cameraPosition ++;
			break;
		case 2:
			smoothFollowScript.distance = 0;
			smoothFollowScript.height = 18f;
			cameraPosition ++;
			break;
		case 3:
			smoothFollowScript.distance = 12;
			smoothFollowScript.height = 7f;
			cameraPosition = 1;
			break;
		}
	}

	public void skipLevelyesButton()
	{
		playClickSound ();
		PlayerPrefs.SetInt ("Earning", 0);
		PlayerPrefs.SetInt ("Time", 0);
		PlayerPrefs.SetString ("GameOver", "LevelSkipped");
		Application.LoadLevel ("Game Over");

	}

	public void skipLevelNoButton()
	{
		playClickSound ();
		SkipLevelDialog.SetActive (false);
		resumeFunction ();

		

	}
	// Update is called once per frame
	void Update () {
		gameCalculation ();
		timeRemaning.text = " " + (int)mytime + " Sec";

		// Clearing isGameOver right away keeps the coroutine from starting again on the following
		// frames.
		if (levels [levelPrefs - 1].totalEnemies == 0 && isGameOver) {
			StartCoroutine (wait ());
			isGameOver = false;
		}

	}

	IEnumerator wait()
	{
		// A completion here records an earning of 150 and the seconds still left.
		yield return new WaitForSeconds (2f);
	    PlayerPrefs.SetInt ("Earning", 150);
		PlayerPrefs.SetInt ("Time" , (int)mytime);
		PlayerPrefs.SetString ("GameOver" , "LevelComplete");
		SceneManager.LoadScene ("Game Over");


		StopCoroutine (wait ());
	}

	public void PauseButton()
	{
		playClickSound ();
		pauseFunction ();
	}

	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (click);
	}


	public void gameCalculation()
	{
		bool spawnCar = false;

		// mytime counts down only while not paused. The skip dialog sets isPause without touching
		// timeScale, so there the timer stops and the rest of the game keeps running.
		if (!isPause) {
			mytime -= Time.deltaTime;

			if (isLevelSeven && (int)mytime % 120 == 0) {


				spawnCar = true;

			}
			if (!gameOver) {
				// Example: totalTime 200, mytime 100 and a 0.02 s frame give (100 - 0.02) / 200 =
				// 0.4999.
				timeBarValue = (mytime - Time.deltaTime) / totalTime;
			}
		}

		// This check also runs while paused and after gameOver is set, when timeBarValue is no
		// longer updated.
		if (timeBarValue <= 0) {
			gameOver = true;
			PlayerPrefs.SetInt ("Earning", 0);
			PlayerPrefs.SetInt ("Time", 0);
			PlayerPrefs.SetString ("GameOver" , "TimeUp");
			Application.LoadLevel ("Game Over");
		}

		// earning follows the remaining seconds in tiers: 850 gives 150, 750 gives 120 and 650
		// gives 90; below 600 it keeps its last value.
		if (mytime <= 900 && mytime >= 800) {

			earning = 150;


		}
		if (mytime <= 799 && mytime >= 700) {

			earning = 120;


		}
		if (mytime <= 699 && mytime >= 600) {

			earning = 90;

		}


	}

	public void restart()
	{
		playClickSound ();
		// timeScale is global and outlives the scene, so it is reset here in case the pause menu
		// left it at 0.
		Time.timeScale = 1;
		Loading.SetActive (true);
		Application.LoadLevel ("Level1");
	}


	public void consumeLife()
	{
		lifes--;
	}
	public void pauseFunction()
	{
		playClickSound ();
		isPause = true;
		Time.timeScale = 0;
		pauseMenu.SetActive (true);
	}

	public void Menu()
	{
		playClickSound ();
		Time.timeScale = 1;
		Application.LoadLevel ("Main Menu");
	}

	public void resumeFunction()
	{
		// skipLevelNoButton also calls this after closing the skip dialog.
		isPause = false;
		pauseMenu.SetActive (false);
		Time.timeScale = 1;

	}

	void setLevelValues()
	{
		switch (PlayerPrefs.GetInt ("Level")) {
		case 0:
			mytime = 90;	
			lifes = 5;
			break;
		case 1:
			mytime = 200;
			lifes = 2;
			break;
		case 2:
			mytime = 200;
			lifes = 4;
			break;
		case 3:
			mytime = 200;
			lifes = 2;
			break;
		case 4:
			mytime = 200;
			lifes = 2;
			break;
		case 5:
			mytime = 300;
			lifes = 2;
			break;
		case 6:
			mytime = 300;
			lifes = 2;
			break;
		case 7:
			mytime = 300;
			lifes = 2;
			break;
		case 8:
			mytime = 300;
			lifes = 2;
			break;
		case 9:
			mytime = 300;
			lifes = 2;
			break;
		case 10:
			mytime = 300;
			lifes = 2;
			break;
		case 11:
			mytime = 300;
			lifes = 2;
			break;
		case 12:
			mytime = 300;
			lifes = 2;
			break;
		case 13:
			mytime = 300;
			lifes = 2;
			break;
		case 14:
			mytime = 300;
			lifes = 2;
			break;
		case 15:
			mytime = 400;
			lifes = 2;
			break;
		case 16:
			mytime = 400;
			lifes = 1;
			break;
		case 17:
			mytime = 400;
			lifes = 1;
			break;
		case 18:
			mytime = 400;
			lifes = 1;
			break;
		case 19:
			mytime = 400;
			lifes = 1;
			break;
		case 20:
			mytime = 400;
			lifes = 1;
			break;}
	}

}


/// <summary>
/// Holds per-level settings shown in the inspector; HudCameraScript reads totalEnemies,
/// playerStartPoint and levelTime from it.
/// </summary>
[System.Serializable]
public class LevelInfo
{
	public int totalEnemies;
	public int lifes;
	public Transform playerStartPoint;
	public float levelTime;
}
