using UnityEngine;

/// <summary>
/// Reads the screen's size once, when the scene wakes, for the interfaces to lay themselves out by.
/// </summary>
public class ScreenSetup : MonoBehaviour {
	
	[System.Serializable]
	public class ScreenSettings {
		public int screenHeight;
	}
	
	public ScreenSettings settings = new ScreenSettings();
	
	void Awake() {
		settings.screenHeight = Screen.height;
	}
}
