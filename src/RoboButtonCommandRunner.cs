/*
 * Runs a button's commands as a coroutine: RunCommand starts ButtonEventProcess, which routes the
 * press commands, then the down command, waits each frame while the target button stays down, then
 * routes the release commands. Commands whose text ends in ".wav" go as sound playback to the
 * HeadphoneConnection that Start creates, and all other commands go to the button's parent
 * interface. While recording is on, each routed button event, sound and stop is logged with the
 * seconds since StartRecording. Start must run before any playback call, since it creates the
 * connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoboButtonCommandRunner : MonoBehaviour, IHeadphoneConnectionObserver {	
	private bool runningButtonProcess = false;
	private RoboButton targetButton;
	public bool RunningButtonProcess { get { return runningButtonProcess; } }
	public RoboButton TargetButton { get { return targetButton; } }

	private bool recording = false;
	public bool Recording { get { return recording; } }
	protected long recordStartTimeStamp;
	/// <summary>
	/// Replaced with a new list on each StartRecording, and GetCommandRecords hands out this same
	/// list.
	/// </summary>
	List<CommandRecord> commandLog = new List<CommandRecord> ();
	
	HeadphoneConnection headphoneConnection;
	void Start()
	{
		headphoneConnection = gameObject.AddComponent<HeadphoneConnection>();
		headphoneConnection.addObserver(this);
		headphoneConnection.SetCommandInterval(0);
	}

	private long ticksSinceRecordingStart() {
		// DateTime ticks are 100 ns units, so 10,000,000 ticks equal one second.
		return System.DateTime.Now.Ticks - recordStartTimeStamp;
	}

	private float secondsSinceRecordingStart(){
		System.TimeSpan timespan = new System.TimeSpan (this.ticksSinceRecordingStart ());
		return (float)timespan.TotalSeconds;
	}

	public void StartRecording() {
		recording = true;
		commandLog = new List<CommandRecord> ();
		recordStartTimeStamp = System.DateTime.Now.Ticks;
	}

	public void StopRecording() {
		recording = false;
		foreach(CommandRecord rec in commandLog) {
			Debug.Log(rec.ToString());
		}
	}

	public string GetCommandLogString() {
		string log = string.Empty;
		foreach(CommandRecord rec in commandLog) {
			log += rec.ToString() + "\n";
		}
		return log;
	}

	public List<CommandRecord> GetCommandRecords() {
		return commandLog;
	}

	public void InsertCommand(string cmd, string data) {
		if (recording) {
			// Outside recording the command is dropped from the log.
			commandLog.Add(new CommandRecord(cmd,data,secondsSinceRecordingStart()));
		}
	}

	void PlayClip(string clipName) {
		if (recording) {
			commandLog.Add(new CommandRecord("PLAY",clipName,secondsSinceRecordingStart()));
		}	
		headphoneConnection.PlayCommand (clipName);
	}
	
	void PlayClipRepeating(string clipName) {
		if (recording) {
			commandLog.Add(new CommandRecord("REPEAT",clipName,secondsSinceRecordingStart()));
		}		
		headphoneConnection.PlayCommandWithRepeat (clipName, -1);	
	}
	
	public void StopAllSounds() {
		if (recording) {
			commandLog.Add(new CommandRecord("STOP",string.Empty,secondsSinceRecordingStart()));
		}
		headphoneConnection.StopPlaying();
	}
	
	public void EventReceived(int cmd)
	{
	}
	
	public void AudioRouteChanged (string msg)
	{
	}
	
	public void VolumeChanged (string volume)
	{
	}

	public void RunCommand(RoboButton button, RoboButton.ButtonCommand cmd) {
		targetButton = button;
		StartCoroutine (ButtonEventProcess (button, cmd));
	}
	
	public void PlaySound(string snd, bool repeat) {
		if (repeat) {
			PlayClipRepeating(snd);
		} else {
			PlayClip(snd);
		}
	}
	
	void RouteCommand(RoboInterface ri, RoboButton.ButtonEvent buttonEvent ) {
		if (recording) {
			// The logged data joins the button name, page and event type with spaces.
			commandLog.Add(new CommandRecord("BUTTON",buttonEvent.command.buttonName + " " + buttonEvent.command.page + " " + buttonEvent.type,secondsSinceRecordingStart()));
		}
		
		// Matching is case-insensitive, so "Beep.WAV" is also played as a sound.
		if (buttonEvent.ActiveCommand().ToLower().EndsWith(".wav")) {
			// Only down events play their sound on repeat, while press and release events play it
			// once.
			PlaySound(buttonEvent.ActiveCommand(),(buttonEvent.type == RoboButton.ButtonEvent.EventType.OnDown));
		} else {
			ri.HandleCommand (buttonEvent.ActiveCommand());
		}
	}
	
	IEnumerator ButtonEventProcess(RoboButton button, RoboButton.ButtonCommand cmd) {
		runningButtonProcess = true;
		if (cmd.HasPressCommand) {
			RoboButton.ButtonEvent buttonEvent = new RoboButton.ButtonEvent(RoboButton.ButtonEvent.EventType.OnPress,cmd);
			// Routes the active command and then pops it, until the event has no commands left.
			while (buttonEvent.HasCommands()) {
				RouteCommand(button.parentInterface,buttonEvent);
				buttonEvent.PopCommand();
			}
		}			

		if (cmd.HasDownCommand) {
			RoboButton.ButtonEvent buttonEvent = new RoboButton.ButtonEvent(RoboButton.ButtonEvent.EventType.OnDown,cmd);
			// A single down command is routed rather than looped.
			RouteCommand(button.parentInterface,buttonEvent);
		}

		// Polls once per frame, reading the targetButton field that RunCommand set.
		while (targetButton.ButtonIsDown) {
			yield return null;
		}
		
		if (cmd.HasReleaseCommand) {
			RoboButton.ButtonEvent buttonEvent = new RoboButton.ButtonEvent(RoboButton.ButtonEvent.EventType.OnRelease,cmd);
			while (buttonEvent.HasCommands()) {
				RouteCommand(button.parentInterface,buttonEvent);
				buttonEvent.PopCommand();
			}
		}
		// since the down command continues to play we need a way to stop it when 
		// if button has no release command and it has a down command then we need to stop the down event
		if (cmd.HasDownCommand && !cmd.HasReleaseCommand) {
			StopAllSounds();
		}
		// Clears the state so RunningButtonProcess reads false and TargetButton reads null.
		runningButtonProcess = false;
		targetButton = null;
	}
}
