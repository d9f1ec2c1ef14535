using UnityEngine;

/// <summary>
/// The scene's manager: starts every interface and switches between the home screen and the robots'
/// interfaces.
/// </summary>
public class RoboManager : MonoBehaviour {
	
	public static bool DEBUG_OUTPUT = false;
	
	public RoboButtonCommandRunner commandRunner;
	public ScreenSetup screenSetup;
	public HomeScreenInterface homeScreen;
	public RoboInterface[] interfaces;
	public AnchorAdjustment[] anchorAdjustments;
	
	public RoboButtonCommandRunner CommandRunner {
		get { return commandRunner; }
	}
	
	void Start() {
		int height = screenSetup.settings.screenHeight;
		// Each interface adjusts its own anchors while it inits.
		foreach (RoboInterface ri in interfaces) {
			ri.manager = this;
			ri.InitInterface();
		}
		homeScreen.AdjustAnchor(height);
		foreach (AnchorAdjustment adjustment in anchorAdjustments) {
			adjustment.AdjustAnchor(height);
		}
		SetActiveInterface("home");
	}
	
	/// <summary>
	/// "home" shows the home screen; a robot's name shows its interface. All others are hidden.
	/// </summary>
	public void SetActiveInterface(string name) {
		if (DEBUG_OUTPUT) {
			Debug.Log("Active interface: " + name);
		}
		homeScreen.SetActive(name == "home");
		foreach (RoboInterface ri in interfaces) {
			ri.SetAsActiveInterface(ri.interfaceName == name);
		}
	}
}
