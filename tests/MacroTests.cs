/*
 * Tests recording, naming, saving, listing, playing back and deleting macros on the robot screen.
 * Saved reads the macro file from the test's data folder and returns null when nothing has been
 * saved. SaveWalk writes a known one-macro file before the app starts, so the playback and
 * deletion tests have a macro to list. PlayerLoop.Run advances time so the delays between recorded
 * steps can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MacroTests : SceneTest
{
	static List<RoboInterface.Macro> Saved ()
	{
		return RoboUtils.DeserializeFromFile ("macros_Robo.xml", typeof(List<RoboInterface.Macro>)) as List<RoboInterface.Macro>;
	}

	static void SaveWalk ()
	{
		// The third argument is a time in seconds. Playback is later expected to print the beep
		// between 0.4 and 0.6 s and the horn by 1.6 s.
		List<CommandRecord> commands = new List<CommandRecord> {
			new CommandRecord ("BUTTON", "Beep 0 OnPress", 0.5f),
			new CommandRecord ("PLAY", "beep.wav", 0.5f),
			new CommandRecord ("BUTTON", "Beep 1 OnPress", 1.5f),
			new CommandRecord ("PLAY", "horn.wav", 1.5f)
		};
		RoboUtils.SerializeToFile ("macros_Robo.xml", typeof(List<RoboInterface.Macro>), new List<RoboInterface.Macro> { new RoboInterface.Macro ("Walk", commands) });
	}

	[Fact]
	public void RecordedPressesAreSavedUnderATypedNameOnly ()
	{
		StartRobo ();
		Press ("Rec");
		// Forward is held for half a second, which records a REPEAT and then a STOP on release.
		Send ("Forward", "OnPress", true);
		PlayerLoop.Run (0.5f);
		Send ("Forward", "OnPress", false);
		Press ("Beep");
		Press ("Rec");
		// Ending a recording moves the name input to y 0, and Confirm stays dimmed until a usable
		// name is typed.
		Assert.Equal (0, Robo.nameInputGO.transform.localPosition.y);
		Assert.Equal (0.25f, Get<UISprite> ("Confirm").alpha);

		// A name of only spaces keeps Confirm dimmed, and pressing it writes no file.
		Send ("NameField", "OnInput", "  ");
		Press ("Confirm");
		Assert.Equal (0.25f, Get<UISprite> ("Confirm").alpha);
		Assert.Null (Saved ());

		Send ("NameField", "OnInput", "Walk");
		Assert.Equal (1, Get<UISprite> ("Confirm").alpha);
		Press ("Confirm");
		RoboInterface.Macro walk = Saved ().Single ();
		// The stored name is compared after Trim, so any padding around it is tolerated.
		Assert.Equal ("Walk", walk.name.Trim ());
		// Each press records a BUTTON entry before its sound entries. The held Forward adds REPEAT
		// and then STOP.
		Assert.Equal (new[] { "BUTTON", "REPEAT", "STOP", "BUTTON", "PLAY", "BUTTON" }, walk.commandList.Select (c => c.action));
		Assert.Equal (new[] { "fwd.wav", "beep.wav" }, walk.commandList.Where (c => c.action == "REPEAT" || c.action == "PLAY").Select (c => c.snd));
		Assert.True (Shown (walk.name));
	}

	[Fact]
	public void SavedMacrosAreListedAtStartAndAnUnreadableFileListsNone ()
	{
		SaveWalk ();
		StartRobo ();
		Press ("Play");
		Assert.True (Shown ("Walk"));

		// On the next start, malformed XML in the file must lead to an empty list.
		File.WriteAllText (Path.Combine (Application.persistentDataPath, "macros_Robo.xml"), "<broken");
		StartRobo ();
		Press ("Play");
		Assert.Empty (Robo.recordingList.grid.transform.Cast<Transform> ());
	}

	[Fact]
	public void PlaybackRepeatsSoundsAndBubblesWithTheirGapsUntilStopped ()
	{
		SaveWalk ();
		StartRobo ();
		Press ("Play");
		Tap ("Walk");
		Assert.True (Shown ("PlayingOverlay"));
		// At 0.4 s the step timed at 0.5 has not fired yet. By 0.6 s it has.
		PlayerLoop.Run (0.4f);
		Assert.DoesNotContain ("beep.wav", output.ToString ());
		PlayerLoop.Run (0.2f);
		Assert.Contains ("playCommand(beep.wav)", output.ToString ());
		Assert.Equal ("Beep!", Robo.modeLabel.text);
		PlayerLoop.Run (1);
		Assert.Contains ("playCommand(horn.wav)", output.ToString ());
		Assert.Equal ("Honk!", Robo.modeLabel.text);
		// After the last step, the overlay closes and the bottom panel returns without any tap.
		Assert.False (Shown ("PlayingOverlay"));
		Assert.True (Shown ("BottomPanel"));

		output.GetStringBuilder ().Clear ();
		Press ("Play");
		Tap ("Walk");
		// Tapping the overlay stops playback, so no sound line is printed in the next two seconds.
		Tap ("PlayingOverlay");
		PlayerLoop.Run (2);
		Assert.Equal ("Beep!", Robo.modeLabel.text);
		Assert.DoesNotContain (".wav", output.ToString ());
		Assert.False (Shown ("PlayingOverlay"));
		Assert.True (Shown ("BottomPanel"));
	}

	[Fact]
	public void DeletingAsksFirstAndBackLeavesTheList ()
	{
		SaveWalk ();
		StartRobo ();
		Press ("Play");
		// The path form addresses the Delete child of the Walk row.
		Tap ("Walk/Delete");
		Assert.True (Shown ("ConfirmDelete"));
		Assert.Equal ("Delete this macro?", Get<UILabel> ("ConfirmDeleteLabel").text);
		Tap ("No");
		Assert.False (Shown ("ConfirmDelete"));
		Assert.True (Shown ("Walk"));

		Tap ("Walk/Delete");
		Tap ("Yes");
		Assert.False (Shown ("Walk"));
		// Confirming also rewrites the file, leaving an empty list rather than no file.
		Assert.Empty (Saved ());
		Assert.True (Shown ("RecordingList"));

		Press ("Back");
		Assert.False (Shown ("RecordingList"));
		Assert.True (Shown ("BottomPanel"));
	}
}
