/*
 * Sets the sibling UIAnchor's vertical relative offset for screen heights 960 or 1136; other
 * heights or a missing anchor change nothing.
 */
using UnityEngine;

public class AnchorAdjustment : MonoBehaviour {

	public float relativeYAt1136 = -0.5f;
	public float relativeYAt960 = -0.57f;

	public void AdjustAnchor(int height) {
		UIAnchor anchor = GetComponent<UIAnchor>();
		
		if (anchor == null) {
			return;
		}
		
		switch(height) {
		case 960:
			anchor.relativeOffset.y = relativeYAt960;
			break;
		case 1136:
			anchor.relativeOffset.y = relativeYAt1136;
			break;
		}
	}
}
