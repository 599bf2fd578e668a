/*
 * Holds two static counters, runs and totalsessions, and no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Analytiks : MonoBehaviour {

	[System.NonSerialized]
	static public int runs;
	[System.NonSerialized]
	static public int totalsessions;
}
