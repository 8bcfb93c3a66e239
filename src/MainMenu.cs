/*
 * Runs the main menu. It applies the stored Sound setting to the listener and to its toggle
 * buttons, writes the Control choice that the level scene reads, and handles settings, exit, store
 * links and play. Play shows a loading panel, and after four seconds it swaps the menu panel and
 * script objects for vehicle selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	Camera mainCamera;
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public GameObject exitDialog;

	public AudioClip click;

	public GameObject Loading;

	public GameObject mainMenuPanel;
	public GameObject vehicleSelectionPanel;
	public GameObject mainMenuScript;
	public GameObject levelSelectionScript;
	public GameObject vehicleSelectionScript;
	public GameObject settingpanel;

	public GameObject tilthighlight;
	public GameObject touchhighlight;

	void Awake()
	{
		mainCamera = Camera.main;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	// Use this for initialization
	void Start () {

		// Control is reset to 1 (touch) each time the menu starts, so a tilt choice lasts only
		// until the next return here.
		PlayerPrefs.SetInt ("Control", 1);

		if (PlayerPrefs.GetInt ("Sound") == 0) {
			
			AudioListener.volume = 1f;
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {

			AudioListener.volume = 0f;
			soundOffButton.SetActive (true);
			soundOnButton.SetActive (false);

		}



	
	}

	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (click);
	}
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so the dialog is just reactivated
		// repeatedly.
		if (Input.GetKey (KeyCode.Escape)) {
			exitDialog.SetActive (true);
		}


	
	}

	/// <summary>
	/// Stores Sound 1, which this scene and the level scene read as muted.
	/// </summary>
	public void TurnSoundon(){
		
		PlayerPrefs.SetInt ("Sound" , 1);
		AudioListener.volume = 0f;
		soundOffButton.SetActive (true);
		soundOnButton.SetActive (false);

	}
	/// <summary>
	/// Stores Sound 0, which is read as audio on.
	/// </summary>
	public void TurnSoundOff(){
		
		PlayerPrefs.SetInt ("Sound" , 0);
		AudioListener.volume = 1f;
		soundOffButton.SetActive (false);
		soundOnButton.SetActive (true);
	}
	/// <summary>
	/// Control 0 makes the level scene steer with the accelerometer.
	/// </summary>
	public void Tilt()
	{
		PlayerPrefs.SetInt ("Control" , 0);
		tilthighlight.SetActive (true);
		touchhighlight.SetActive (false);
	}
	public void Touch()
	{
		PlayerPrefs.SetInt ("Control" , 1);
		touchhighlight.SetActive (true);
		tilthighlight.SetActive (false);
	}

	public void settingfn()
	{
		playClickSound ();
		settingpanel.SetActive (true);
	}

	public void closesettingpanel()
	{
		settingpanel.SetActive (false);
	}

	public void Exit()
	{
		exitDialog.SetActive (true);
	}
	public void ExitDialogYesButton()
	{
		playClickSound ();
		Application.Quit ();
	}
	public void ExitDialogNoButton()
	{
		playClickSound ();
		exitDialog.SetActive (false);
	}

	public void RateUsButton()
	{
		playClickSound ();
		Application.OpenURL ("https://store.example/app/id0000000000");
	}
	public void PlayButton()
	{
		playClickSound ();
		Loading.SetActive (true);
		StartCoroutine (wait ());
	}

	public void MoreAppsButton()
	{
		playClickSound ();
		Application.OpenURL ("https://store.example/developer/id0000000000");
	}

	IEnumerator wait()
	{
		// The four-second delay keeps the loading panel up before the panels swap.
		yield return new WaitForSeconds (4f);
		mainMenuScript.SetActive (false);
		vehicleSelectionScript.SetActive (true);
		levelSelectionScript.SetActive (false);
		mainMenuPanel.SetActive (false);
		vehicleSelectionPanel.SetActive (true);
		Loading.SetActive (false);
		StopCoroutine ("wait");
	}
}
