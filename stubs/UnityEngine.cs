// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components and
// messages sent by name, coroutines, and a small player loop that the example and the tests step.
// Only the members that the app's scripts call, plus what a host needs to load scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public virtual string name { get; set; }

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in PlayerLoop.objects) {
				if (go.active) {
					foreach (Component c in go.components) {
						if (type.IsInstanceOfType (c)) {
							return c;
						}
					}
				}
			}
			return null;
		}

		// As in Unity, the object goes at the end of the frame, so a walk over children may destroy them.
		public static void Destroy (Object obj)
		{
			PlayerLoop.destroyed.Add ((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) : this (name, true)
		{
		}

		// An asset (a prefab) is not in the scene.
		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			if (inScene) {
				PlayerLoop.objects.Add (this);
			}
		}

		// Active when it and all above it are.
		public bool active {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); }
			set { activeSelf = value; }
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (active) {
				PlayerLoop.Call (c, "Awake", null);
			}
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components) {
				if (c is T) {
					return c as T;
				}
			}
			return null;
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				received |= PlayerLoop.Call (c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine)
		{
			PlayerLoop.Resume (new PlayerLoop.Routine { owner = this, body = routine });
		}

		public void StartCoroutine (string methodName)
		{
			StartCoroutine ((IEnumerator)PlayerLoop.Find (this, methodName).Invoke (this, null));
		}

		// To this object and its active children.
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options)
		{
			Broadcast (gameObject, methodName, value);
		}

		static void Broadcast (GameObject go, string methodName, object value)
		{
			if (go.active) {
				go.SendMessage (methodName, value, SendMessageOptions.DontRequireReceiver);
				foreach (Transform child in go.transform.children.ToArray ()) {
					Broadcast (child.gameObject, methodName, value);
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public IEnumerator GetEnumerator ()
		{
			return children.GetEnumerator ();
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (0, 0, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int Clamp (int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Application
	{
		// False: the app as it runs on the phone.
		public static bool isEditor;
		static string dataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "RoboRemote");
		// The scenes of the build, by name; the host puts them here.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();

		public static string persistentDataPath {
			get { Directory.CreateDirectory (dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL: " + url);
		}

		// The objects of the scene before go, then the new scene is built.
		public static void LoadLevel (string name)
		{
			PlayerLoop.objects.Clear ();
			PlayerLoop.routines.Clear ();
			levels [name] ();
		}
	}

	public static class Screen
	{
		public static int height = 1136;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	// The engine's part: Awake when a component is added, Start once before its first frame,
	// messages by name, coroutines frame by frame on the loop's clock, and Destroy at the frame's end.
	public static class PlayerLoop
	{
		public class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double wakeTime;
		}

		public static List<GameObject> objects = new List<GameObject> ();
		public static double time;
		internal static List<GameObject> destroyed = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		static HashSet<Component> started = new HashSet<Component> ();

		public static void Step (float deltaTime)
		{
			time += deltaTime;
			foreach (GameObject go in objects.ToArray ()) {
				foreach (Component c in go.components.ToArray ()) {
					if (go.active && c is MonoBehaviour && ((MonoBehaviour)c).enabled && started.Add (c)) {
						Call (c, "Start", null);
					}
				}
			}
			foreach (Routine r in routines.ToArray ()) {
				if (time >= r.wakeTime && routines.Remove (r) && objects.Contains (r.owner.gameObject)) {
					Resume (r);
				}
			}
			foreach (GameObject go in destroyed) {
				Remove (go);
			}
			destroyed.Clear ();
		}

		// Frames of a thirtieth of a second until that time has passed.
		public static void Run (float seconds)
		{
			for (double end = time + seconds - 0.0001; time < end;) {
				Step (1 / 30f);
			}
		}

		// A coroutine runs up to its next yield; null waits a frame, WaitForSeconds its time.
		internal static void Resume (Routine r)
		{
			if (r.body.MoveNext ()) {
				WaitForSeconds wait = r.body.Current as WaitForSeconds;
				r.wakeTime = time + (wait == null ? 0 : wait.seconds);
				routines.Add (r);
			}
		}

		static void Remove (GameObject go)
		{
			objects.Remove (go);
			go.transform.parent = null;
			foreach (Transform child in go.transform.children.ToArray ()) {
				Remove (child.gameObject);
			}
		}

		internal static MethodInfo Find (Component target, string methodName)
		{
			for (Type t = target.GetType (); t != typeof(Component); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == methodName && m.GetParameters ().Length <= 1) {
						return m;
					}
				}
			}
			return null;
		}

		// As Unity's messages do, reaches private methods, and gives the value to a method that takes
		// one; a string (a line that the host read) is turned into the parameter's type.
		internal static bool Call (Component target, string methodName, object value)
		{
			MethodInfo m = Find (target, methodName);
			if (m == null) {
				return false;
			}
			ParameterInfo[] p = m.GetParameters ();
			if (p.Length == 1 && value is string && p [0].ParameterType != typeof(string)) {
				value = Convert.ChangeType (value, p [0].ParameterType, CultureInfo.InvariantCulture);
			}
			m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new object[] { value }, null);
			return true;
		}
	}
}
