/*
 * Switches to the scene named RoboRemoteScene when LoadUI is called.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	public void LoadUI () {
		Application.LoadLevel("RoboRemoteScene");
	}
}
