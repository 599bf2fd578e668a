/*
 * Static game state shared across scenes: gamestate starting at RESTART, chat flags and log,
 * currentplayer 1, and score, round and turn counters for each player.
 */
using UnityEngine;

[System.Serializable]
public class GUINavegation : MonoBehaviour {

	[System.NonSerialized]
	static public string gamestate = "RESTART";
	[System.NonSerialized]
	static public bool showchat = false;
	[System.NonSerialized]
	static public string chatLog = string.Empty;
	[System.NonSerialized]
	static public bool messagenabler = true;
	[System.NonSerialized]
	static public int currentplayer = 1;
	[System.NonSerialized]
	static public int score1, score2, rounds1, rounds2, turns1, turns2;
}
