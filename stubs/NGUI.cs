// Stand-in for the NGUI plug-in, which can't be had here: its widgets hold their values and draw
// nothing; a tap reaches them as the message OnClick, typed text as OnInput.
using System.Linq;
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
	public string text;
	public UIFont font;
}

public class UISprite : MonoBehaviour
{
	public float alpha = 1;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UIButtonColor : MonoBehaviour
{
	public Color hover, pressed, defaultColor;
}

public class UICamera : MonoBehaviour
{
	// Takes the taps that no widget used.
	public static GameObject fallThrough;
}

// On a tap, sends functionName to target with the tapped object.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick ()
	{
		target.SendMessage (functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// A tap ticks or clears it, unless it is disabled; a change is sent to eventReceiver as functionName.
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	bool isCheckedValue;

	public bool isChecked {
		get { return isCheckedValue; }
		set {
			if (value != isCheckedValue) {
				isCheckedValue = value;
				eventReceiver.SendMessage (functionName, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick ()
	{
		if (enabled) {
			isChecked = !isChecked;
		}
	}
}

// Typed text is added to the text, and the object then hears OnInputChanged.
public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
	public string defaultText;

	void OnInput (string input)
	{
		text += input;
		gameObject.SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
	}
}

// Lays its children out in a row, in the order of their names.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public bool repositionNow;

	public void Reposition ()
	{
		int i = 0;
		foreach (Transform child in transform.Cast<Transform> ().OrderBy (t => t.name).ToList ()) {
			child.localPosition = new Vector3 (i++ * cellWidth, 0, 0);
		}
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.active = state;
	}
}

// Moves the object to the position; nothing is drawn between.
public static class TweenPosition
{
	public static void Begin (GameObject go, float duration, Vector3 pos)
	{
		go.transform.localPosition = pos;
	}
}
