// The scenes of the build, made in code as Unity's scene files would make them: "Splash" with the
// Loader, and "RoboRemoteScene" with the manager, the home screen and one robot's interface.
using UnityEngine;

public static class Scenes
{
	public static void Register ()
	{
		// The engine's LoadLevel empties the object and coroutine lists and then calls the entry
		// for the name, so Register must run before the first LoadLevel ("Splash" in
		// Program.Main). Each entry only builds objects; their Start methods wait for the next
		// PlayerLoop.Step.
		Application.levels ["Splash"] = () => new GameObject ("Loader").AddComponent<Loader> ();
		Application.levels ["RoboRemoteScene"] = RoboRemoteScene;
	}

	static void RoboRemoteScene ()
	{
		GameObject managerGO = new GameObject ("RoboManager");
		RoboManager manager = managerGO.AddComponent<RoboManager> ();
		manager.commandRunner = managerGO.AddComponent<RoboButtonCommandRunner> ();
		manager.screenSetup = managerGO.AddComponent<ScreenSetup> ();
		// RoboManager.Start reads screenSetup, homeScreen, interfaces and anchorAdjustments on the
		// next Step, so all four must be set by the end of this method. HomeScreen sets
		// anchorAdjustments, which is why it takes the manager.
		manager.homeScreen = HomeScreen (manager);
		manager.interfaces = new RoboInterface[] { Robo () };
	}

	static HomeScreenInterface HomeScreen (RoboManager manager)
	{
		GameObject homeGO = new GameObject ("HomeScreen");
		HomeScreenInterface home = homeGO.AddComponent<HomeScreenInterface> ();
		// Tap returns the object it was given, so initialMessageGO is the tapped object itself. A
		// tap sends OnMoveToHomeScreen to homeGO's components with that object as the argument.
		home.initialMessageGO = Tap (Add ("InitialMessage", homeGO), homeGO, "OnMoveToHomeScreen");
		home.clickHereLabel = Add ("ClickHere", home.initialMessageGO).AddComponent<UILabel> ();
		home.audioWarningTexture = Add ("AudioWarning", home.initialMessageGO).AddComponent<UITexture> ();

		home.homeScreenContentGO = Add ("HomeScreenContent", homeGO);
		home.topPanelGO = Add ("TopPanel", home.homeScreenContentGO);
		home.selectRobotTexture = Add ("SelectRobot", home.topPanelGO).AddComponent<UITexture> ();
		// A checkbox sends its new bool to homeGO only when its value changes, whether by a tap or
		// by code setting isChecked.
		home.englishCheckbox = Checkbox ("English", home.topPanelGO, homeGO, "OnEnglishButtonPressed");
		home.japaneseCheckbox = Checkbox ("Japanese", home.topPanelGO, homeGO, "OnJapaneseButtonPressed");

		home.midPanelGO = Add ("MidPanel", home.homeScreenContentGO);
		GameObject grid = Add ("RobotGrid", home.midPanelGO);
		home.roboSelectionGrid = grid.AddComponent<UIGrid> ();
		grid.AddComponent<CustomUICenterOnChild> ();
		// UIGrid.Reposition orders children by name, so the leading digit sets their places. With
		// a cellWidth of 200, "1 Robo" goes to x 0, "2 MIP" to 200, "3 Robo" to 400 and "4 Old
		// hidden" to 600. Each tap sends RobotButtonPressed with the tapped item.
		foreach (string item in new string[] { "3 Robo", "1 Robo", "4 Old hidden", "2 MIP" }) {
			Tap (Add (item, grid), homeGO, "RobotButtonPressed");
		}
		home.prevSprite = Tap (Add ("PreviousRobot", home.midPanelGO), homeGO, "OnPreviousRobotClick").AddComponent<UISprite> ();
		home.nextSprite = Tap (Add ("NextRobot", home.midPanelGO), homeGO, "OnNextRobotClick").AddComponent<UISprite> ();
		home.startButtonGO = Tap (Add ("Select", home.homeScreenContentGO), homeGO, "OnSelectRobotPressed");

		GameObject linkAnchor = Add ("LinkAnchor", home.homeScreenContentGO);
		// The AnchorAdjustment sits on the same object as this UIAnchor. It is the only entry in
		// the array, and RoboManager.Start calls AdjustAnchor on it after every interface has run
		// InitInterface.
		linkAnchor.AddComponent<UIAnchor> ().relativeOffset = new Vector2 (0, -0.5f);
		manager.anchorAdjustments = new AnchorAdjustment[] { linkAnchor.AddComponent<AnchorAdjustment> () };
		Tap (Add ("Link", linkAnchor), homeGO, "OnLinkPressed");
		return home;
	}

	static RoboInterface Robo ()
	{
		GameObject roboGO = new GameObject ("Robo");
		RoboInterface robo = roboGO.AddComponent<RoboInterface> ();
		// This string is what RoboManager.SetActiveInterface compares a name against to show this
		// interface.
		robo.interfaceName = "Robo";
		robo.pageCount = 2;
		robo.buttonDimmingColor = new Color (0.5f, 0.5f, 0.5f, 1);
		robo.toggleTable = new RoboInterface.ToggleTable ();
		// The irCode values are the same strings as the press commands of the LightOn and LightOff
		// buttons built below.
		robo.toggleTable.entries = new RoboInterface.ToggleEntry[] {
			new RoboInterface.ToggleEntry { code = "LIGHT_ON", irCode = "light_on.wav" },
			new RoboInterface.ToggleEntry { code = "LIGHT_OFF", irCode = "light_off.wav" }
		};
		robo.toggleGroups = new RoboInterface.ToggleGroup[0];

		robo.backgroundPanelGO = Add ("Background", roboGO);
		robo.topPanelGO = Add ("TopPanel", roboGO);
		robo.modeLabel = Add ("ModeLabel", robo.topPanelGO).AddComponent<UILabel> ();
		robo.recFlash = Add ("RecFlash", robo.topPanelGO).AddComponent<RoboImage> ();
		robo.popUpLeftPanelGO = Add ("LeftPopUp", roboGO);
		robo.popUpRightPanelGO = Add ("RightPopUp", roboGO);
		Tap (Add ("LeftPopUpButton", robo.topPanelGO), roboGO, "ToggleLeftPopUp");
		Tap (Add ("RightPopUpButton", robo.topPanelGO), roboGO, "ToggleRightPopUp");

		robo.midPanelGO = Add ("MidPanel", roboGO);
		GameObject page0 = Add ("Page0", robo.midPanelGO);
		page0.AddComponent<RoboPage> ().page = 0;
		GameObject page1 = Add ("Page1", robo.midPanelGO);
		page1.AddComponent<RoboPage> ().page = 1;
		robo.allPages = new RoboPage[] { page0.GetComponent<RoboPage> (), page1.GetComponent<RoboPage> () };
		robo.bottomPanelGO = Add ("BottomPanel", roboGO);
		robo.navPanelGO = Add ("NavPanel", roboGO);

		// Page-0 buttons are children of Page0, while the page -1 buttons further down sit on the
		// top, name-input, nav and bottom panels instead.
		RoboButton lightOn = Button (robo, "LightOn", page0, 0, Settings (0, "label_light_on", "bubble_light", "light_on.wav", ""));
		RoboButton lightOff = Button (robo, "LightOff", page0, 0, Settings (0, "label_light_off", "bubble_light", "light_off.wav", ""));
		RoboInterface.ToggleGroup light = robo.GetOrCreateToggleGroup ("Light");
		light.AddButton (lightOn, 0);
		light.AddButton (lightOff, 1);

		robo.nameInputGO = Add ("NameInput", roboGO);
		GameObject field = Add ("NameField", robo.nameInputGO);
		robo.nameInput = field.AddComponent<UIInput> ();
		// UIInput sends OnInputChanged to the components of its own object, so the checker has to
		// share the field's object to hear typed text.
		NameInputChecker checker = field.AddComponent<NameInputChecker> ();
		checker.eventReceiver = roboGO;
		checker.functionName = "OnRecordingNameChanged";
		robo.nameInputLabel = Add ("NameLabel", robo.nameInputGO).AddComponent<UILabel> ();
		robo.confirmButton = Button (robo, "Confirm", robo.nameInputGO, -1, Settings (0, "", "", "APP:Confirm", ""));
		robo.recButton = Button (robo, "Rec", robo.topPanelGO, -1, Settings (0, "", "", "APP:Rec", ""));
		robo.playButton = Button (robo, "Play", robo.topPanelGO, -1, Settings (0, "", "", "APP:Play", ""));
		robo.pauseButton = Button (robo, "Pause", robo.topPanelGO, -1, Settings (0, "", "", "APP:Pause", ""));
		robo.stopPlayButton = Button (robo, "StopPlay", robo.topPanelGO, -1, Settings (0, "", "", "APP:StopPlay", ""));
		// Back, Previous, Next, Forward, Beep and Dance are reachable only through this array.
		// Beep has two settings: page 0 plays beep.wav and page 1 plays horn.wav. Forward has an
		// empty press command and puts fwd.wav on touch-down.
		robo.allButtons = new RoboButton[] {
			Button (robo, "Back", robo.topPanelGO, -1, Settings (0, "", "", "APP:Back", "")),
			Button (robo, "Previous", robo.navPanelGO, -1, Settings (0, "", "", "APP:Previous", "")),
			Button (robo, "Next", robo.navPanelGO, -1, Settings (0, "", "", "APP:Next", "")),
			Button (robo, "Forward", robo.bottomPanelGO, -1, Settings (0, "label_forward", "bubble_forward", "", "fwd.wav")),
			Button (robo, "Beep", robo.bottomPanelGO, -1, Settings (0, "label_beep", "bubble_beep", "beep.wav", ""), Settings (1, "label_horn", "bubble_horn", "horn.wav", "")),
			Button (robo, "Dance", page1, 1, Settings (1, "label_dance", "bubble_dance", "dance.wav", "")),
			lightOn, lightOff, robo.recButton, robo.playButton, robo.pauseButton, robo.stopPlayButton, robo.confirmButton
		};

		robo.fadeOutGO = Add ("FadeOut", roboGO);
		robo.playingOverlayGO = Tap (Add ("PlayingOverlay", roboGO), roboGO, "OnPlayingOverlayPress");
		robo.playingOverlayTexture = robo.playingOverlayGO.AddComponent<UITexture> ();

		robo.recordingPanel = Add ("RecordingPanel", roboGO);
		GameObject listGO = Add ("RecordingList", robo.recordingPanel);
		robo.recordingList = listGO.AddComponent<RoboRecordingList> ();
		// The list's item, delete, yes and no handlers all call back into this interface.
		robo.recordingList.roboInterface = robo;
		robo.recordingList.grid = Add ("MacroGrid", listGO).AddComponent<UIGrid> ();
		robo.recordingList.confirmDeleteBoxGO = Add ("ConfirmDelete", listGO);
		robo.recordingList.confirmDeleteLabel = Add ("ConfirmDeleteLabel", robo.recordingList.confirmDeleteBoxGO).AddComponent<UILabel> ();
		// Yes and No are children of the confirm box, and Program.Find skips inactive objects. So
		// while the box is hidden, a tap on them can't be sent from the command line.
		Tap (Add ("Yes", robo.recordingList.confirmDeleteBoxGO), listGO, "OnConfirmDelete");
		Tap (Add ("No", robo.recordingList.confirmDeleteBoxGO), listGO, "OnCancelDelete");

		return robo;
	}

	static GameObject Add (string name, GameObject parent)
	{
		GameObject go = new GameObject (name);
		// The object stays in the flat PlayerLoop.objects list as well as in its parent's
		// children. Program.Find matches the first name in that flat list, so "TopPanel" or
		// "MidPanel" alone finds whichever active one was made first.
		go.transform.parent = parent.transform;
		return go;
	}

	// NGUI's way of handing a tap on the object on to a method of the target.
	static GameObject Tap (GameObject go, GameObject target, string functionName)
	{
		// UIButtonMessage sends its message without requiring a receiver, so a misspelt
		// functionName fails silently.
		UIButtonMessage message = go.AddComponent<UIButtonMessage> ();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	static UICheckbox Checkbox (string name, GameObject parent, GameObject receiver, string functionName)
	{
		UICheckbox box = Add (name, parent).AddComponent<UICheckbox> ();
		box.eventReceiver = receiver;
		box.functionName = functionName;
		return box;
	}

	static RoboButton Button (RoboInterface robo, string name, GameObject parent, int page, params RoboButton.PageSettings[] pageSettings)
	{
		GameObject go = Add (name, parent);
		RoboButton button = go.AddComponent<RoboButton> ();
		button.buttonName = name;
		button.page = page;
		button.parentInterface = robo;
		button.buttonSpite = go.AddComponent<UISprite> ();
		go.AddComponent<UIButtonColor> ();
		button.labelForButton = Add (name + "Label", go).AddComponent<UILabel> ();
		button.pageSettings = pageSettings;
		// The loop stamps the button's name into every page's command, so each command can tell
		// which button it came from.
		foreach (RoboButton.PageSettings settings in pageSettings) {
			settings.command.buttonName = name;
		}
		return button;
	}

	static RoboButton.PageSettings Settings (int page, string label, string bubble, string onPress, string onDown)
	{
		// The same page number goes into both the settings and their command. Each button gets one
		// label key and one bubble key, both paired with "en", and an empty release command. For
		// example, Settings (1, "label_horn", …) gives page 1 and the label key "label_horn".
		RoboButton.PageSettings settings = new RoboButton.PageSettings ();
		settings.page = page;
		settings.labelLang = new RoboButton.LabelLang[] { new RoboButton.LabelLang (label, "en") };
		settings.bubbleLang = new RoboButton.LabelLang[] { new RoboButton.LabelLang (bubble, "en") };
		settings.command = new RoboButton.ButtonCommand ();
		settings.command.page = page;
		settings.command.onPressCommand = onPress;
		settings.command.onDownCommand = onDown;
		settings.command.onReleaseCommand = string.Empty;
		return settings;
	}
}
