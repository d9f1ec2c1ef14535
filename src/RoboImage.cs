/*
 * Component that only carries a public image name string.
 */
using UnityEngine;

public class RoboImage : MonoBehaviour {
	public string imageName;
}
