// Stand-in for the car physics asset (Realistic Car Controller): only the members the scripts call.
// No car is driven here; the example sets the speed that the controller reports.
using UnityEngine;

public class RCC_Settings
{
	static RCC_Settings settings;

	public static RCC_Settings instance { get { return settings ?? (settings = new RCC_Settings()); } }

	public bool useAccelerometerForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float speed;
}
