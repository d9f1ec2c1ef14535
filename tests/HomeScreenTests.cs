/*
 * Tests the home screen: the robot carousel and its arrows, the URLs opened from it, and the
 * language checkboxes. Centered and Alpha read the carousel's centered child and an arrow sprite's
 * alpha by object name through SceneTest's Get. Each test starts at the splash scene and taps past
 * the initial message.
 */
using UnityEngine;
using Xunit;

public class HomeScreenTests : SceneTest
{
	static string Centered ()
	{
		return Get<CustomUICenterOnChild> ("RobotGrid").centeredObject.name;
	}

	static float Alpha (string name)
	{
		return Get<UISprite> (name).alpha;
	}

	[Fact]
	public void RobotChoiceStepsInNameOrderClampsAndDimsTheEnds ()
	{
		Start ();
		Tap ("InitialMessage");
		// The entry named "4 Old hidden" must not appear in the grid, and Next stops at "3 Robo".
		Assert.False (Shown ("4 Old hidden"));
		Assert.Equal ("1 Robo", Centered ());
		Assert.Equal ((0.25f, 1f), (Alpha ("PreviousRobot"), Alpha ("NextRobot")));

		// Previous at the first robot leaves it centered, so the choice clamps at 0 and stays in
		// range.
		Tap ("PreviousRobot");
		Assert.Equal ("1 Robo", Centered ());
		Tap ("NextRobot");
		Assert.Equal ("2 MIP", Centered ());
		Assert.Equal ((1f, 1f), (Alpha ("PreviousRobot"), Alpha ("NextRobot")));
		// For "2 MIP", Select is checked only by the OpenURL line it prints.
		Tap ("Select");
		Assert.Contains ("OpenURL: http://qrs.ly/m53rvik", output.ToString ());
		Tap ("Link");
		Assert.Contains ("OpenURL: http://www.toyrobots.example", output.ToString ());

		Tap ("NextRobot");
		Tap ("NextRobot");
		Assert.Equal ("3 Robo", Centered ());
		Assert.Equal ((1f, 0.25f), (Alpha ("PreviousRobot"), Alpha ("NextRobot")));

		// Tapping a grid entry directly opens that robot's screen, whichever entry is centered.
		Tap ("1 Robo");
		Assert.True (Shown ("Robo"));
		Assert.False (Shown ("HomeScreen"));
	}

	[Fact]
	public void LanguageBoxesSwitchTextsAndFonts ()
	{
		Start ();
		Assert.True (Get<UICheckbox> ("English").isChecked);
		Assert.False (Get<UICheckbox> ("Japanese").isChecked);

		Tap ("InitialMessage");
		Tap ("Japanese");
		// A second tap on the language that is already checked leaves it checked rather than
		// toggling it off.
		Tap ("Japanese");
		Assert.True (Get<UICheckbox> ("Japanese").isChecked);
		Assert.False (Get<UICheckbox> ("English").isChecked);
		UILabel clickHere = Get<UILabel> ("ClickHere");
		Assert.Equal (("ここをタップしてスタート", "ClickHereFont_ja"), (clickHere.text, clickHere.font.name));

		// Labels on the robot screen, reached after the switch, also take the Japanese text and
		// font.
		Tap ("Select");
		Assert.Equal (("前進", "ButtonFont_ja"), (Get<UILabel> ("ForwardLabel").text, Get<UILabel> ("ForwardLabel").font.name));

		Press ("Back");
		Tap ("English");
		Assert.False (Get<UICheckbox> ("Japanese").isChecked);
		// clickHere was fetched before the switch back, so this shows the same label object is
		// relabelled in place.
		Assert.Equal ("Tap here to start", clickHere.text);
	}
}
