// The start: does the host's part. It loads the first scene, runs the player loop a frame after each
// line, and reads the user's actions from standard input, one a line:
//   <object> <message> [argument]  sends the message to that object on the screen (a touch, a
//                                  plug-in's callback); a name with spaces in quotes, a child as parent/child
//   wait <seconds>                 lets that time pass
//   show                           prints what is on the screen
// The program's log goes to standard output. An argument sets the screen's height (1136 by default).
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float Frame = 1 / 30f;

	public static void Main (string[] args)
	{
		if (args.Length > 0) {
			Screen.height = int.Parse (args [0]);
		}
		RoboManager.DEBUG_OUTPUT = true;
		Scenes.Register ();
		Application.LoadLevel ("Splash");
		PlayerLoop.Step (Frame);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (line.Trim ().Length == 0) {
				continue;
			}
			try {
				Do (line);
				PlayerLoop.Step (Frame);
			} catch (Exception e) {
				Console.WriteLine (e.GetType ().Name + ": " + e.Message);
			}
		}
	}

	static void Do (string line)
	{
		int nameEnd = line.StartsWith ("\"") ? line.IndexOf ('"', 1) + 1 : line.IndexOf (' ');
		nameEnd = nameEnd <= 0 ? line.Length : nameEnd;
		string name = line.Substring (0, nameEnd).Trim ('"');
		string[] rest = line.Substring (Math.Min (nameEnd + 1, line.Length)).Split (' ', 2);
		if (name == "wait") {
			float seconds = float.Parse (rest [0], CultureInfo.InvariantCulture);
			Thread.Sleep ((int)(seconds * 1000));
			PlayerLoop.Run (seconds);
		} else if (name == "show") {
			foreach (GameObject go in PlayerLoop.objects.Where (o => o.transform.parent == null)) {
				Show (go, "");
			}
		} else {
			GameObject go = Find (name);
			if (go == null) {
				Console.WriteLine ("Nothing on the screen is named " + name);
			} else {
				go.SendMessage (rest [0], rest.Length > 1 ? rest [1] : null, SendMessageOptions.RequireReceiver);
			}
		}
	}

	public static GameObject Find (string path)
	{
		string[] names = path.Split ('/');
		GameObject go = PlayerLoop.objects.FirstOrDefault (o => o.name == names [0] && o.active);
		for (int i = 1; go != null && i < names.Length; i++) {
			go = go.transform.Cast<Transform> ().Select (t => t.gameObject).FirstOrDefault (o => o.name == names [i] && o.active);
		}
		return go;
	}

	static void Show (GameObject go, string indent)
	{
		if (!go.active) {
			return;
		}
		UILabel label = go.GetComponent<UILabel> ();
		UISprite sprite = go.GetComponent<UISprite> ();
		UITexture texture = go.GetComponent<UITexture> ();
		UICheckbox box = go.GetComponent<UICheckbox> ();
		Console.WriteLine (indent + go.name + " " + go.transform.localPosition
			+ (label != null ? " \"" + label.text + "\"" + (label.font != null ? " in " + label.font.name : "") : "")
			+ (sprite != null ? " alpha " + sprite.alpha : "")
			+ (texture != null && texture.mainTexture != null ? " showing " + texture.mainTexture.name : "")
			+ (box != null ? (box.isChecked ? " [x]" : " [ ]") : ""));
		foreach (Transform child in go.transform) {
			Show (child.gameObject, indent + "  ");
		}
	}
}
