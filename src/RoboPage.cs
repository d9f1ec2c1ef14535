using UnityEngine;

/// <summary>
/// Marks an object that is shown only on its page, or on every page when its page is -1.
/// </summary>
public class RoboPage : MonoBehaviour {
	public int page;
}
