/*
 * Forwards this button object's name to the LevelSelection on maincamera, which parses the level
 * number from the name's last digits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour {

	public GameObject maincamera;
	LevelSelection levelSelectionObj;

	// Use this for initialization
	void Start () {
		levelSelectionObj = maincamera.GetComponent<LevelSelection> ();

	}

	public void GetName(){
		levelSelectionObj.LoadLevel (gameObject.name);

	}
}
