/*
 * Schedules a reminder notification 48 hours ahead, keeps the screen awake, then loads the Main
 * Menu scene after 3.5 seconds.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class SplashController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            NotificationManager.SendWithAppIcon(TimeSpan.FromHours(48), "Demolition derby", "It's time to beat some bad guys", new Color(0, 0.6f, 1), NotificationIcon.Message);



			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// Invoke finds the method by its string name, so renaming LoadMainMenu stops the scene
			// change.
			Invoke("LoadMainMenu", 3.5f);
        }



		void LoadMainMenu()
		{
			Application.LoadLevel ("Main Menu");
	 	}

        }
}
