/*
 * Drives the level picker. On each enable it reads UnlockedLevel, reveals that many level buttons
 * and resets Level to 1. A click stores the chosen Level, then loads the Level1 scene if that
 * level is unlocked or shows the lock dialog if not. The click can be a raycast hit on a button
 * collider or a named UI button routed through LoadLevel. The back button returns to vehicle
 * selection after a one-second loading screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {


	public GameObject[] Levels;
	public Button[] levelButton;
	public GameObject backButton;
	public GameObject loading;
	public ScrollRect scroll;
	public int pageNo;

	RaycastHit hit;
	Ray myRay;
	int unlockLevelNum;

	public GameObject lockDialog;

	public int levelNum = 1;

	public GameObject levelSelectionPanel;
	public GameObject vehicleSelectionPanel;

	public GameObject mainMenuScript;
	public GameObject levelSelectionScript;
	public GameObject vehicleSelectionScript;

	public AudioClip click;

	// Use this for initialization
	void OnEnable () {

		// A missing key reads as 0, so the first run starts with level 1 unlocked and also writes
		// a string entry under key "1".
		if (PlayerPrefs.GetInt ("UnlockedLevel") == 0) {
			PlayerPrefs.SetInt ("UnlockedLevel" , 1);
			PlayerPrefs.SetString ("1", "1 0");
			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
		} else {
			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
		}

		pageNo = 1;
		levelNum = 1;
		unlockLevels (unlockLevelNum);
		setLevelDefault ();
	}

	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (click);
	}
	
	// Update is called once per frame
	void Update () {
		myRay = Camera.main.ScreenPointToRay (Input.mousePosition);

		// The raycast hits 3D colliders under the pointer; a release over the level button at
		// index i selects level i + 1.
		if (Physics.Raycast (myRay, out hit)) {
			if (Input.GetMouseButtonUp (0)) {
				buttonUpFunction (hit);
			}
		}
	}

	void buttonUpFunction(RaycastHit mhit)
	{
		for (int i = 0; i < levelButton.Length; i++) {
			if (mhit.collider.gameObject == levelButton [i].gameObject) {

				setLevelDefault ();
				levelNum = i + 1;
				PlayerPrefs.SetInt ("Level" , levelNum);
				nextButtonFunction ();
			}
		}
	}

	public void nextButtonFunction()
	{
		playClickSound ();
		if (unlockLevelNum >= levelNum) {
			loading.SetActive (true);
			Application.LoadLevel ("Level1");
		} else {
			lockDialog.SetActive (true);
		}

	}

	void unlockLevels(int num)
	{
		// Makes the first child image of each unlocked button fully transparent; the loop also
		// stops at the button count when num exceeds it.
		for (int i = 0; i < num && i < levelButton.Length; i++) {
			levelButton[i].transform.GetChild(0).GetComponent<Image> ().color = new Color32 (255, 255, 255,0);
		}
	}


	void setLevelDefault(){
		PlayerPrefs.SetInt ("Level" , 1);
	}

	public void LoadLevel(string levelName)
	{
		setLevelDefault ();
	
		string levelNumber ;
		// Takes the last two characters when the name is longer than six, else the last one:
		// "Level12" gives 12 and "Level5" gives 5. int.Parse throws if those characters are not
		// digits.
		if (levelName.Length > 6) {
			levelNumber = string.Empty + levelName [levelName.Length - 2] + levelName [levelName.Length - 1];
		}
		else{
			levelNumber = string.Empty + levelName [levelName.Length - 1];
		}
		levelNum = int.Parse(levelNumber);
		PlayerPrefs.SetInt ("Level" , levelNum);

		if (unlockLevelNum >= levelNum) {
			lockDialog.SetActive (false);
		} else {
			lockDialog.SetActive (true);
		}
		nextButtonFunction();

		}
	public void OkButtonClick()
	{
		playClickSound ();
		lockDialog.SetActive (false);
	}

	public void BackButton()
	{
		playClickSound ();
		loading.SetActive (true);
		StartCoroutine ("WaitforBack");

	}

	IEnumerator WaitforBack()
	{
		yield return new WaitForSeconds (1f);
		mainMenuScript.SetActive (false);
		vehicleSelectionScript.SetActive (true);
		levelSelectionScript.SetActive (false);
		vehicleSelectionPanel.SetActive (true);
		levelSelectionPanel.SetActive (false);
		loading.SetActive (false);
		StopCoroutine (WaitforBack ());
	}

	public void unlocklevelbutton()
	{
		playClickSound ();
		// Each press unlocks one more level and sets the unlockleveladd flag.
		PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
		PlayerPrefs.SetInt ("unlockleveladd", 1);
		unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
		unlockLevels (unlockLevelNum);
	}
}
