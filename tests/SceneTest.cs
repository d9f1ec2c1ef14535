using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the app in the example's scenes, each test with its own data folder, keeping what it prints.
public abstract class SceneTest : System.IDisposable
{
	protected StringWriter output = new StringWriter ();
	TextWriter console = System.Console.Out;

	protected SceneTest ()
	{
		System.Console.SetOut (output);
		Application.isEditor = false;
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "robo-tests-" + System.Guid.NewGuid ());
		Screen.height = 1136;
		LanguageManager.Instance.SetDefaultLanguage ("en");
		LanguageManager.Instance.ChangeLanguage ("en");
		Scenes.Register ();
	}

	public void Dispose ()
	{
		System.Console.SetOut (console);
		Directory.Delete (Application.persistentDataPath, true);
	}

	protected void Start ()
	{
		Application.LoadLevel ("Splash");
		PlayerLoop.Step (1 / 30f);
		Send ("Loader", "LoadUI");
	}

	protected void StartRobo ()
	{
		Start ();
		Tap ("InitialMessage");
		Tap ("Select");
	}

	// To an object on the screen, as the user's touch; then a frame passes.
	protected static void Send (string name, string message, object value = null)
	{
		Program.Find (name).SendMessage (message, value, SendMessageOptions.RequireReceiver);
		PlayerLoop.Step (1 / 30f);
	}

	protected static void Tap (string name)
	{
		Send (name, "OnClick");
	}

	// The release goes to the pressed object, even if the press hid it.
	protected static void Press (string name)
	{
		GameObject button = Program.Find (name);
		Send (name, "OnPress", true);
		button.SendMessage ("OnPress", false, SendMessageOptions.RequireReceiver);
		PlayerLoop.Step (1 / 30f);
	}

	protected static bool Shown (string name)
	{
		return Program.Find (name) != null;
	}

	protected static T Get<T> (string name) where T : class
	{
		return PlayerLoop.objects.First (o => o.name == name).GetComponent<T> ();
	}

	protected static RoboInterface Robo { get { return Get<RoboInterface> ("Robo"); } }
}
