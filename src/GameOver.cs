/*
 * Builds the result screen from values the level scene left in PlayerPrefs. It adds the run's
 * Earning into TotalEarning, shows the time and earning, and picks the crash, time-up, complete or
 * skipped panel from the GameOver string. Completing or skipping the newest unlocked level unlocks
 * the next one. The button handlers play a click, then reload Level1, go to Main Menu, open the
 * store page, or advance Level before reloading.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public GameObject crash;
	public GameObject timeUp;
	public GameObject levelComplete;
	public GameObject nextButton;
	public GameObject loading;
	public GameObject earningTxt;
	public GameObject timeTxt;
	public AudioClip click;
	public GameObject dialog;
	public int totalEarning = 0;
	RaycastHit hit;
	Ray myRay;

	public Text skippedLevelText;
	public GameObject levelSkippedDialog;

	public GameObject NextButtonSkip;

	// Use this for initialization
	void Start () {
		// This runs once per scene load, so each visit adds Earning again; e.g. TotalEarning 300
		// plus Earning 150 stores 450.
		totalEarning = PlayerPrefs.GetInt ("TotalEarning") + PlayerPrefs.GetInt ("Earning");
		PlayerPrefs.SetInt ("TotalEarning" , totalEarning);
		timeTxt.transform.GetComponent<Text> ().text = " "+PlayerPrefs.GetInt ("Time") + " Sec";
		earningTxt.transform.GetComponent<Text> ().text = " $ "+PlayerPrefs.GetInt ("Earning");

		if (PlayerPrefs.GetString ("GameOver") == "TimeUp") {
			timeUp.SetActive (true);
		}
		if (PlayerPrefs.GetString ("GameOver") == "Crash") {
			crash.SetActive (true);
		}

		if (PlayerPrefs.GetString ("GameOver") == "LevelComplete") {
			// Unlocks only when the finished level is the newest unlocked one, so replaying level
			// 2 with UnlockedLevel 5 changes nothing.
			if(PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
			{
				PlayerPrefs.SetInt ("UnlockedLevel" , PlayerPrefs.GetInt ("UnlockedLevel") + 1);
			}
			// The rate prompt appears on levels 3, 6 and 9 until RateUs is set, and it is set here
			// so the prompt shows at most once.
			if (PlayerPrefs.GetInt ("Level")%3 == 0 && PlayerPrefs.GetInt("RateUs") == 0) {
				dialog.SetActive (true);
				PlayerPrefs.SetInt ("RateUs" , 1);
			} 
			if (PlayerPrefs.GetInt ("Level") < 10) {
				nextButton.SetActive (true);
				levelComplete.SetActive (true);
				
			}
			// Level 10 is treated as the last level, so no next button is shown.
			if (PlayerPrefs.GetInt ("Level") == 10) {
				levelComplete.SetActive (true);
				nextButton.SetActive (false);
			}
		}

		if (PlayerPrefs.GetString ("GameOver") == "LevelSkipped" && PlayerPrefs.GetInt ("Level") < 10) {
			skippedLevelText.text = "You Have Skip Level No " + PlayerPrefs.GetInt ("Level");

			if(PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level"))
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
			levelSkippedDialog.SetActive (true);
			NextButtonSkip.SetActive (true);
		}

	}

	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (click);
	}
	public void Restart()
	{
		playClickSound ();
		loading.SetActive (true);
		Application.LoadLevel ("Level1");
	}

	public void rateuslater()
	{
		dialog.SetActive (false);
	}

	public void rateusnow()
	{ 
		playClickSound ();
		Application.OpenURL ("https://store.example/app/id0000000000");
		PlayerPrefs.SetInt ("RateUs" , 1);
		dialog.SetActive (false);
	}
	public void MainMenuFun()
	{
		playClickSound ();
		loading.SetActive (true);
		Application.LoadLevel ("Main Menu");
	}

	public void NextFun()
	{
		playClickSound ();
		// The guard keeps Level from passing 10; e.g. Level 9 becomes 10 and the Level1 scene
		// reloads with it.
		if (PlayerPrefs.GetInt ("Level") < 10) {
			loading.SetActive (true);
			PlayerPrefs.SetInt ("Level" , PlayerPrefs.GetInt ("Level") + 1);
			Application.LoadLevel ("Level1");
		}
	}

	


}
