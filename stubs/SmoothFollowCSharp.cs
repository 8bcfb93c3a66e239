// Stand-in for the follow camera script: it holds the distance and height that the HUD sets;
// nothing is rendered, so nothing follows.
using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour
{
	public float distance;
	public float height;
}
