/*
 * Tracks whether the attached UIInput holds any non-whitespace text and sends that flag to a
 * configured receiver whenever the input changes.
 */
using UnityEngine;

public class NameInputChecker : MonoBehaviour {
	
	private bool isValid;
	
	public GameObject eventReceiver;
	public string functionName;
	
	public bool IsValid {
		get { return isValid; }
	}
	
	void OnInputChanged () {
		string curString = GetComponent<UIInput>().text;
		isValid = false;
		if (curString.Trim().Length > 0) {
			isValid = true;
		}
		eventReceiver.SendMessage(functionName, isValid, SendMessageOptions.DontRequireReceiver);
	}
}
