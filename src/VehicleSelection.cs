using UnityEngine;

/// <summary>
/// Vehicle picker. The chosen vehicle is stored 1-based in "Vehicle", then the level picker opens.
/// </summary>
public class VehicleSelection : MonoBehaviour {

	public GameObject levelSelectionPanel;
	public GameObject vehicleSelectionPanel;

	public GameObject levelSelectionScript;
	public GameObject vehicleSelectionScript;

	public AudioClip click;

	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (click);
	}

	public void SelectVehicle(int vehicleNum)
	{
		playClickSound ();
		PlayerPrefs.SetInt ("Vehicle" , vehicleNum);
		levelSelectionScript.SetActive (true);
		levelSelectionPanel.SetActive (true);
		vehicleSelectionScript.SetActive (false);
		vehicleSelectionPanel.SetActive (false);
	}
}
