using System.Collections;
using UnityEngine;

[System.Serializable]
public class GUIQuabetix : MonoBehaviour {

	[System.NonSerialized]
	static public GUIQuabetix instance;
	[System.NonSerialized]
	static public string servername = "http://www.cuesports.example/Quabetix/";
	[System.NonSerialized]
	static public string protocol = "Billiards";
	[System.NonSerialized]
	static public string[] Games = GUISettingss.Game;
	[System.NonSerialized]
	static public string username = string.Empty, password = string.Empty, userid = string.Empty, status = string.Empty, lastID = "0";
	[System.NonSerialized]
	static public string errorstring = string.Empty, msgstring = string.Empty;
	[System.NonSerialized]
	static public string invited = string.Empty, invitedby = string.Empty, opponent = string.Empty, tempgame = string.Empty;
	[System.NonSerialized]
	static public bool loggedin = false, allTests = false, hidesome = false;
	[System.NonSerialized]
	static public string[] friendslist = new string[0], statuslist = new string[0];
	[System.NonSerialized]
	static public int selectfriend = 0, prevSelectfriend = 0;
	[System.NonSerialized]
	static public Vector2 scrollViewVector = Vector2.zero;

	void Awake (){
		instance = this;
	}

	public IEnumerator TestAndLogin (){
		yield break;
	}

	public IEnumerator Login (){
		yield break;
	}

	public void Invite (){
	}

	public IEnumerator Gotoplay (int turn){
		yield break;
	}

	public IEnumerator Logout (){
		yield break;
	}

	public IEnumerator SendMsg (string msg){
		yield break;
	}
}
