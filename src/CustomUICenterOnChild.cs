using UnityEngine;

/// <summary>
/// Centres its grid on the given child, keeps that child as centeredObject and then calls onFinished.
/// </summary>
public class CustomUICenterOnChild : MonoBehaviour {
	
	public delegate void OnFinished();
	
	public OnFinished onFinished;
	public GameObject centeredObject;
	
	public void Recenter(Transform child) {
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(-child.localPosition.x, position.y, position.z);
		centeredObject = child.gameObject;
		if (onFinished != null) {
			onFinished();
		}
	}
}
