/*
 * Bridges a Unity scene to a native Android Java object that manages headphone detection, volume
 * and playback of command sound files, and fans the native side's notifications out to registered
 * observers. Each public method checks Application.isEditor: on a device it forwards to a private
 * underscore method that calls the Java object by method name, while in the editor it logs or
 * returns a fixed value. The Java object is created lazily on the first device-side call and then
 * reused. Observer callbacks take string payloads and are relayed to every observer in the order
 * they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadphoneConnection : MonoBehaviour
{	
	/// <summary>
	/// Stays null until headphoneObject() first runs; in the editor no call path reaches it, so no
	/// Java object is ever built there.
	/// </summary>
	private AndroidJavaObject _headphoneObj;
	/// <summary>
	/// Enumerated by the three notification methods, so an observer must not add or remove
	/// observers from inside a callback, or the List enumerator throws.
	/// </summary>
	private List<IHeadphoneConnectionObserver> _observers = new List<IHeadphoneConnectionObserver>();

	/// <summary>
	/// Creates the Java wrapper on first use and caches it, so every later call goes to the same
	/// native instance and its running, playing and volume state.
	/// </summary>
	AndroidJavaObject headphoneObject() 
	{
		if(_headphoneObj == null)
			_headphoneObj = new AndroidJavaObject("com.raldenor.headphoneconnection.UnityHeadphoneConnection");
		return _headphoneObj;
	}
	
	private void _StartHeadphoneConnection()
	{
		headphoneObject().Call("start");
	}
	
	private void _StopHeadphoneConnection()
	{
		headphoneObject().Call("stop");
	}
	
	private bool _IsHeadphoneConnectionRunning() 
	{
		return headphoneObject().Call<bool>("isRunning");
	}
	
	private void _ReinitHeadphoneAudioSession()
	{

	}
	
	private float _GetVolume() 
	{
		return headphoneObject().Call<float>("getVolume");
	}
	
	private bool _IsHeadsetPluggedIn() 
	{
		return headphoneObject().Call<bool>("isHeadsetPluggedIn");
	}
	
	private string _GetHeadphoneConnectionVersion() 
	{
		return headphoneObject().Call<string>("getVersion");
	}
	
	private void _PlayCommand(string soundFile)
	{
		headphoneObject().Call("playCommand", soundFile);
	}
	
	private void _PlayCommandWithRepeat(string soundFile, int repeat)
	{
		headphoneObject().Call("playCommandWithRepeat", soundFile, repeat);
	}	

	private void _SetCommandInterval(int milliseconds)
	{
		headphoneObject().Call("setCommandInterval", milliseconds);
	}
	
	private void _StopPlaying()
	{
		headphoneObject().Call("stopPlaying");
	}
	
	private bool _IsPlaying()
	{
		return headphoneObject().Call<bool>("isPlaying");
	}
	
	private void _SetDebugEnabled(bool enabled)
	{
		headphoneObject().Call("setDebugEnabled", enabled);
	}
	
	private void _AutoSetVolumeToMax(bool enabled)
	{
		headphoneObject().Call("autoSetVolumeToMax", enabled);
	}
			
	private void _SetVolume(int volume)
	{
		headphoneObject().Call("setVolume", volume);
	}
	
	private void _SetVolumeToMax()
	{
		headphoneObject().Call("setVolumeToMax");
	}
	
	private void _Shutdown()
	{
		headphoneObject().Call("shutdown");
	}	
	
	/// <summary>
	/// Runs on Unity's Start, so even a device build touches the native object here, through the
	/// version query, before any other call.
	/// </summary>
	void Start() 
	{
		Debug.Log("Version: " + GetHeadphoneConnectionVersion() + "\n");
	}
	
	public void addObserver(IHeadphoneConnectionObserver observer) 
	{ 
		_observers.Add(observer); 
	}
	
	public void removeObserver(IHeadphoneConnectionObserver observer) 
	{
		_observers.Remove(observer);
	}
	
	/// <summary>
	/// The command arrives as text and is parsed once per observer; for example "12" reaches each
	/// observer as 12, a null string becomes 0, and non-numeric text throws FormatException before
	/// that observer is called.
	/// </summary>
	public void EventReceived(string cmd) 
	{
		Debug.Log("Event Received: " + cmd + "\n");
		foreach(IHeadphoneConnectionObserver observer in _observers) 
		{
			observer.EventReceived(System.Convert.ToInt32(cmd));
		}
	}
	
	/// <summary>
	/// Passes the message through unchanged, with no parsing.
	/// </summary>
	public void AudioRouteChanged(string msg)
	{
		Debug.Log("Audio Route Changed: " + msg + "\n");
		foreach(IHeadphoneConnectionObserver observer in _observers) 
		{
			observer.AudioRouteChanged(msg);
		}
	}
	
	/// <summary>
	/// The volume stays a string here; observers must parse it themselves.
	/// </summary>
	public void VolumeChanged(string volume)
	{
		Debug.Log("Volume Changed: " + volume + "\n");
		foreach(IHeadphoneConnectionObserver observer in _observers) 
		{
			observer.VolumeChanged(volume);
		}
	}
	
	/// <summary>
	/// Start and stop are the only lifecycle calls exposed; the editor never changes any state, so
	/// IsHeadphoneConnectionRunning still reports false afterwards.
	/// </summary>
	public void StartHeadphoneConnection()
	{
		if( !Application.isEditor )
			_StartHeadphoneConnection();
		else
			Debug.Log("Pretending to start headphone connection");
	}
	
	public void StopHeadphoneConnection()
	{
		if( !Application.isEditor )
			_StopHeadphoneConnection();
		else
			Debug.Log("Pretending to stop headphone connection");
	}
	
	/// <summary>
	/// The editor stubs return fixed values: false here and from IsHeadsetPluggedIn and IsPlaying,
	/// 1.0f from GetVolume, and "?" from the version query.
	/// </summary>
	public bool IsHeadphoneConnectionRunning()
	{
		if( !Application.isEditor )
			return _IsHeadphoneConnectionRunning();
		else
			return false;
	}
	
	public void ReinitHeadphoneAudioSession()
	{
		if( !Application.isEditor )
			_ReinitHeadphoneAudioSession();
		else
			Debug.Log("Pretending to reinit audio session");
	}
	
	public float GetVolume() 
	{
		if( !Application.isEditor )
			return _GetVolume();
		else
			return 1.0f;
	}
	
	public bool IsHeadsetPluggedIn() 
	{
		if( !Application.isEditor )
			return _IsHeadsetPluggedIn();
		else
			return false;
	}
	
	public void PlayCommand(string soundFile)
	{
		if( !Application.isEditor )
			_PlayCommand(soundFile);
		else
			Debug.Log("Pretending to play command : " + soundFile);
	}
	
	/// <summary>
	/// In the editor the repeat count is not logged, only the file name.
	/// </summary>
	public void PlayCommandWithRepeat(string soundFile, int repeat)
	{
		if( !Application.isEditor )
			_PlayCommandWithRepeat(soundFile, repeat);
		else
			Debug.Log("Pretending to repeat play command : " + soundFile);
	}	

	public void SetCommandInterval(int milliseconds)
	{
		if( !Application.isEditor )
			_SetCommandInterval(milliseconds);
		else
			Debug.Log("Pretending to set command interval to " + milliseconds + "ms");
	}
	
	public void StopPlaying()
	{
		if( !Application.isEditor )
			_StopPlaying();
		else
			Debug.Log("Pretending to stop playing commands");
	}
	
	public bool IsPlaying()
	{
		if( !Application.isEditor )
			return _IsPlaying();
		else
			return false;
	}
	
	public void SetDebugEnabled(bool enabled)
	{
		if( !Application.isEditor )
			_SetDebugEnabled(enabled);
		else
			Debug.Log("Pretending to set debug to " + enabled);
	}
			
	public string GetHeadphoneConnectionVersion()
	{
		if( !Application.isEditor )
			return _GetHeadphoneConnectionVersion();
		else
			return "?";
	}
	
	public void autoSetVolumeToMax(bool enabled)
	{
		if( !Application.isEditor )
			_AutoSetVolumeToMax(enabled);
		else
			Debug.Log("Pretending to call auto set volume to max with enabled = " + enabled);
	}
	
	/// <summary>
	/// The integer is passed to the native object unchanged; no range check is made on this side.
	/// </summary>
	public void setVolume(int volume)
	{
		if( !Application.isEditor )
			_SetVolume(volume);
		else
			Debug.Log("Pretending to set volume to " + volume);
	}
	
	public void setVolumeToMax()
	{
		if( !Application.isEditor )
			_SetVolumeToMax();
		else
			Debug.Log("Pretending to set volume to max");
	}
	
	public void shutdown()
	{
		if( !Application.isEditor )
			_Shutdown();
		else
			Debug.Log("Pretending to shutdown");
	}
}
