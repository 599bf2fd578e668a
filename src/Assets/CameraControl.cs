/*
 * Holds two static flags, whitegrabbed (false) and cameraRotable (true), for other scripts.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {

	[System.NonSerialized]
	static public bool whitegrabbed = false;
	[System.NonSerialized]
	static public bool cameraRotable = true;
}
