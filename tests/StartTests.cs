/*
 * Checks the startup flow from the splash to the home screen, to a robot and back, then the two
 * pop-ups on the robot screen. It also checks the panel offsets that depend on screen height. Each
 * test begins from the state set in SceneTest's constructor, including a 1136 screen height. The
 * last test changes Screen.height before each Start.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartShowsHomeScreenThenARobotAndBack ()
	{
		Start ();
		Assert.True (Shown ("InitialMessage"));
		Assert.False (Shown ("HomeScreenContent"));
		Assert.False (Shown ("Robo"));

		Tap ("InitialMessage");
		Assert.True (Shown ("RobotGrid"));
		Assert.False (Shown ("InitialMessage"));

		Tap ("Select");
		Assert.True (Shown ("Robo"));
		Assert.False (Shown ("HomeScreen"));

		// Press is used here because its release goes to the Back button even after the press has
		// hidden the robot screen.
		Press ("Back");
		Assert.True (Shown ("HomeScreen"));
		Assert.False (Shown ("Robo"));
	}

	[Fact]
	public void PopUpsToggleAndATapThatFallsThroughClosesBoth ()
	{
		StartRobo ();
		Tap ("LeftPopUpButton");
		Assert.True (Shown ("LeftPopUp"));
		Tap ("LeftPopUpButton");
		Assert.False (Shown ("LeftPopUp"));

		Tap ("LeftPopUpButton");
		Tap ("RightPopUpButton");
		Assert.True (Shown ("LeftPopUp") && Shown ("RightPopUp"));
		// A tap on the robot screen itself, outside both pop-ups, closes whichever pop-ups are
		// open.
		Tap ("Robo");
		Assert.False (Shown ("LeftPopUp") || Shown ("RightPopUp"));
	}

	[Fact]
	public void PanelsMoveForAScreenHeightOf960Only ()
	{
		// 1000 is close to 960 but not equal, so the panels keep their default positions. Only an
		// exact 960 moves them.
		Screen.height = 1000;
		Start ();
		Assert.Equal (0, Get<HomeScreenInterface> ("HomeScreen").topPanelGO.transform.localPosition.y);
		Assert.Equal (0, Robo.midPanelGO.transform.localPosition.y);
		Assert.Equal (-0.5f, Get<UIAnchor> ("LinkAnchor").relativeOffset.y);

		Screen.height = 960;
		// Start runs a second time so the layout is worked out again for a 960 height.
		Start ();
		HomeScreenInterface home = Get<HomeScreenInterface> ("HomeScreen");
		Assert.Equal (-176, home.topPanelGO.transform.localPosition.y);
		Assert.Equal (-166, home.midPanelGO.transform.localPosition.y);
		Assert.Equal (-420, home.startButtonGO.transform.localPosition.y);
		Assert.Equal (-176, Robo.topPanelGO.transform.localPosition.y);
		Assert.Equal (-75, Robo.midPanelGO.transform.localPosition.y);
		Assert.Equal (-0.57f, Get<UIAnchor> ("LinkAnchor").relativeOffset.y);
	}
}
