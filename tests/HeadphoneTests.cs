/*
 * Tests the headphone and SmartSee connection components on their own, without loading a scene.
 * Messages sent to the headphone object by name are passed to every added observer, and one shared
 * list records the order in which they arrive. The SmartSee test maps a command to a sound file
 * and checks that, when Application.isEditor is set, a pretend line is printed in its place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeadphoneTests : SceneTest
{
	/// <summary>
	/// Every observer appends to the same list, tagged with its id, so one list shows the order
	/// across observers and across messages.
	/// </summary>
	class Observer : IHeadphoneConnectionObserver
	{
		public string id;
		public List<string> heard;

		public void EventReceived (int cmd) { heard.Add (id + " event " + cmd); }

		public void AudioRouteChanged (string msg) { heard.Add (id + " route " + msg); }

		public void VolumeChanged (string volume) { heard.Add (id + " volume " + volume); }
	}

	[Fact]
	public void PluginMessagesReachObserversInOrder ()
	{
		List<string> heard = new List<string> ();
		GameObject go = new GameObject ("Headphones");
		HeadphoneConnection connection = go.AddComponent<HeadphoneConnection> ();
		connection.addObserver (new Observer { id = "a", heard = heard });
		connection.addObserver (new Observer { id = "b", heard = heard });

		// The code arrives as the string "12" and reaches the observers' int parameter as 12, so
		// the connection converts it before passing it on.
		go.SendMessage ("EventReceived", "12", SendMessageOptions.RequireReceiver);
		go.SendMessage ("AudioRouteChanged", "speaker", SendMessageOptions.RequireReceiver);
		go.SendMessage ("VolumeChanged", "0.5", SendMessageOptions.RequireReceiver);

		// For each message, every observer hears it in the order it was added, a before b, before
		// the next message goes out.
		Assert.Equal (new[] { "a event 12", "b event 12", "a route speaker", "b route speaker", "a volume 0.5", "b volume 0.5" }, heard);
	}

	[Fact]
	public void SmartSeeCommandPlaysItsSoundOnThePhoneAndPretendsInTheEditor ()
	{
		SmartSeeConnection smartSee = new GameObject ("SmartSee").AddComponent<SmartSeeConnection> ();

		smartSee.sendCommand (SmartSeeConnection.SmartSeeCommand.Eyebrow_Up);
		Assert.Contains ("UnityHeadphoneConnection.playCommand(mcu9.wav)", output.ToString ());

		Application.isEditor = true;
		// Clearing the buffer leaves only the editor-mode line, and Trim drops the trailing
		// newline.
		output.GetStringBuilder ().Clear ();
		smartSee.sendCommand (SmartSeeConnection.SmartSeeCommand.Eyebrow_Up);
		Assert.Equal ("Pretending to play command : mcu9.wav", output.ToString ().Trim ());
	}
}
