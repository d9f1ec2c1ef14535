/*
 * Drives the robot control screen through the SceneTest helpers and checks the sounds it prints
 * and the labels, pages and arrows it shows. The first test covers one-shot sounds, sounds that
 * repeat while held and the page button. The second covers clamping at the page ends, which
 * buttons each page shows, arrow dimming and toggle-group switching.
 */
using UnityEngine;
using Xunit;

public class ButtonTests : SceneTest
{
	[Fact]
	public void PressesPlaySoundsRepeatWhileHeldAndRunAppCommands ()
	{
		StartRobo ();
		Press ("Beep");
		Assert.Contains ("UnityHeadphoneConnection.playCommand(beep.wav)", output.ToString ());
		Assert.Equal ("Beep!", Robo.modeLabel.text);

		// Send is used instead of Press so the button stays held, because Press also sends the
		// release in the same step.
		Send ("Forward", "OnPress", true);
		Assert.Contains ("UnityHeadphoneConnection.playCommandWithRepeat(fwd.wav, -1)", output.ToString ());
		Assert.Equal ("Moving forward", Robo.modeLabel.text);
		// A full second passes while the button is held, to show that time alone does not stop the
		// repeat and only the release does.
		PlayerLoop.Run (1);
		Assert.DoesNotContain ("stopPlaying", output.ToString ());
		Send ("Forward", "OnPress", false);
		Assert.Contains ("UnityHeadphoneConnection.stopPlaying()", output.ToString ());

		Press ("Next");
		Assert.Equal (1, Robo.currentPage);
	}

	[Fact]
	public void PagesClampShowTheirButtonsAndDimTheArrowsAtTheEnds ()
	{
		StartRobo ();
		Press ("Previous");
		Assert.Equal (0, Robo.currentPage);
		Assert.True (Shown ("Page0") && Shown ("LightOn"));
		Assert.False (Shown ("Page1") || Shown ("LightOff"));
		// On page 0, Previous is dimmed to 0.25 alpha and Next stays at 1.
		Assert.Equal ((0.25f, 1f), (Get<UISprite> ("Previous").alpha, Get<UISprite> ("Next").alpha));
		Assert.Equal ("Beep", Get<UILabel> ("BeepLabel").text);

		Robo.GetToggleGroup ("Light").SetCurrentIndex (1);
		Assert.False (Shown ("LightOn"));
		Assert.True (Shown ("LightOff"));

		// Next is pressed twice while recording, yet the page ends at 1, so the index clamps at
		// the last page.
		Press ("Rec");
		Press ("Next");
		Press ("Next");
		Press ("Rec");
		Assert.Contains (": SET PAGE 1", output.ToString ());
		Assert.Equal (1, Robo.currentPage);
		Assert.True (Shown ("Page1") && Shown ("Dance"));
		Assert.False (Shown ("Page0") || Shown ("LightOff"));
		Assert.Equal ((1f, 0.25f), (Get<UISprite> ("Previous").alpha, Get<UISprite> ("Next").alpha));
		Assert.Equal (("Horn", "Forward"), (Get<UILabel> ("BeepLabel").text, Get<UILabel> ("ForwardLabel").text));

		Assert.Equal ("light_off.wav", Robo.GetToggleIRCode ("LIGHT_OFF"));
		// An unmatched state gets an empty string from GetToggleIRCode, not null.
		Assert.Equal (string.Empty, Robo.GetToggleIRCode ("LIGHT_DIM"));
	}
}
