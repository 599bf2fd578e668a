/*
 * Connects the game to an online room server over HTTP, through WWW requests run as coroutines.
 * TestAndLogin checks the server root, then Login posts the name and password and, when the reply
 * is a number, starts Lobby, which polls aroom.php every 2 s and hands each reply to Read. Read
 * keeps the last message id, passes each message's words to Answer and rebuilds friendslist and
 * statuslist. Invite and Answer carry an invitation exchange as text messages sent through
 * SendMsg, and an accepted invitation loads the game's scene through Gotoplay. All state is
 * static, so it outlives scene loads; instance is whichever component woke last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GUIQuabetix : MonoBehaviour {

	[System.NonSerialized]
	static public GUIQuabetix instance;
	[System.NonSerialized]
	static public string servername = "https://www.cuesports.example/Quabetix/";
	[System.NonSerialized]
	static public string protocol = "Billiards";
	[System.NonSerialized]
	static public string[] Games = GUISettings.Game;
	[System.NonSerialized]
	static public string username = string.Empty, password = string.Empty, userid = string.Empty, status = string.Empty, lastID = string.Empty;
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

	// Checks that the room server answers, then logs in.
	public IEnumerator TestAndLogin (){
		WWW hs_test = new WWW(servername);
		yield return hs_test;
		// Only a reply with no error counts as passing; on failure the error is shown and Login is
		// not started.
		allTests = string.IsNullOrEmpty(hs_test.error);
		if(allTests) StartCoroutine(Login());
		else errorstring = hs_test.error;
	}

	// The server answers the user's id, or its error.
	public IEnumerator Login (){
		// errorstring doubles as progress text until the reply arrives.
		errorstring = LanguageManager.GetText("ConnectingPleaseWait");
		WWWForm form = new WWWForm();
		form.AddField("blab_name", username);
		form.AddField("blab_pass", password);
		WWW hs_login = new WWW(servername + "login.php", form);
		yield return hs_login;
		int id;
		if(!string.IsNullOrEmpty(hs_login.error)) errorstring = hs_login.error;
		else if(!int.TryParse(hs_login.text, out id)) errorstring = hs_login.text;
		else{
			userid = hs_login.text;
			// lastID is cleared, so the first room request sends an empty last id; Read then keeps
			// the id each reply returns.
			lastID = string.Empty;
			status = string.Empty;
			errorstring = string.Empty;
			loggedin = true;
			// The settings stay disabled while logged in; Logout enables them again.
			GUISettings.disabled = true;
			StartCoroutine(Lobby());
		}
	}

	// While logged in, asks the room every 2 s for the players online and the messages to this user.
	IEnumerator Lobby (){
		// The loop only ends when loggedin is false at its next check; a failed request just sets
		// errorstring and waits 2 s.
		while(loggedin){
			WWW hs_get = Room(null);
			yield return hs_get;
			if(!string.IsNullOrEmpty(hs_get.error)) errorstring = hs_get.error;
			else Read(hs_get.text);
			yield return new WaitForSeconds(2);
		}
	}

	WWW Room (string line){
		WWWForm form = new WWWForm();
		form.AddField("ajx_user", userid);
		// The name sent carries the status in front of it, for example "Playing alice" after
		// Gotoplay.
		form.AddField("ajx_name", status + username);
		form.AddField("ajx_last", lastID);
		form.AddField("ajx_zone", 0);
		form.AddField("rnd", 36843314);
		// With a line, the same request that polls the room also posts a message, as SendMsg does.
		if(line != null) form.AddField("ajx_line", line);
		return new WWW(servername + "aroom.php", form);
	}

	// lastID^messages^people: messages as id*userid#name*text, people as userid#name*status, each list joined by |.
	void Read (string text){
		string[] parts = text.Split('^');
		// A reply with fewer than three parts separated by ^ throws at parts[1] or parts[2].
		lastID = parts[0];
		// Split into at most three pieces keeps the text whole even if it contains '*';
		// "5*2#bob*Billiards Invitation from bob to alice 8Ball" gives Answer the seven words
		// Billiards … 8Ball.
		foreach(string message in parts[1].Split('|', System.StringSplitOptions.RemoveEmptyEntries)) Answer(message.Split('*', 3)[2].Split(' '));
		List<string> names = new List<string>(), statuses = new List<string>();
		foreach(string person in parts[2].Split('|', System.StringSplitOptions.RemoveEmptyEntries)){
			// The name lies between '#' and the first '*': "2#bob*Online" gives name "bob" and
			// status "Online"; this user's own entry is skipped.
			string name = person.Substring(person.IndexOf('#') + 1, person.IndexOf('*') - person.IndexOf('#') - 1);
			if(name == username) continue;
			names.Add(name);
			statuses.Add(person.Substring(person.IndexOf('*') + 1));
		}
		// Both arrays are replaced on each poll while selectfriend keeps its value, so Invite
		// checks that it is still in range.
		friendslist = names.ToArray();
		statuslist = statuses.ToArray();
	}

	// "protocol Invitation from A to B game", or "protocol Invitation accepted|denied|cancelled from A to B".
	void Answer (string[] w){
		// An invitation is "protocol Invitation from A to B game"; an answer is "protocol
		// Invitation verb from A to B", so the sender is w[4] and the receiver w[6].
		if(w.Length < 7 || w[0] != protocol || w[1] != "Invitation") return;
		if(w[2] == "from"){
			// An invitation is taken only when it is addressed to this user and none is pending in
			// either direction; later ones are dropped, not queued.
			if(w[5] == username && invited == string.Empty && invitedby == string.Empty){
				invitedby = w[3];
				tempgame = w[6];
				// For example "bob: 8-Ball?" when the key Settings8Ball gives 8-Ball.
				msgstring = invitedby + ": " + LanguageManager.GetText("Settings" + tempgame) + "?";
			}
			return;
		}
		// An answer counts only when it is addressed to this user and comes from the one invited
		// (accepted, denied) or the one who invited (cancelled).
		if(w[6] != username) return;
		if(w[2] == "accepted" && w[4] == invited){
			opponent = invited;
			msgstring = LanguageManager.GetText("ConnectingPleaseWait");
			StartCoroutine(Gotoplay(1));
		}
		if(w[2] == "denied" && w[4] == invited) invited = msgstring = string.Empty;
		if(w[2] == "cancelled" && w[4] == invitedby) invitedby = msgstring = string.Empty;
	}

	public void Invite (){
		if(selectfriend < 0 || selectfriend >= friendslist.Length) return;
		invited = friendslist[selectfriend];
		// Games is the same array as GUISettings.Game, so selectionGame 4 names Snooker in both
		// the text and the message.
		msgstring = LanguageManager.GetText("SettingsInvite") + ": " + invited + "\n" + LanguageManager.GetText("Settings" + Games[GUISettings.selectionGame]);
		// Built in the form Answer reads: "Billiards Invitation from alice to bob Snooker".
		StartCoroutine(SendMsg(protocol + " Invitation from " + username + " to " + invited + " " + Games[GUISettings.selectionGame]));
	}

	// Player 1 is the one who invited, player 2 the one invited.
	public IEnumerator Gotoplay (int turn){
		GUISettings.myturn = turn;
		status = "Playing ";
		GUINavegation.gamestate = "RESTART";
		// GameScene is indexed like Game, so the scene matches the game offered.
		Application.LoadLevel(GUISettings.GameScene[GUISettings.selectionGame]);
		yield break;
	}

	public IEnumerator Logout (){
		// The name alone, with no password, is sent to login.php to log out.
		WWW hs_out = new WWW(servername + "login.php?blab_name=" + username);
		yield return hs_out;
		if(!string.IsNullOrEmpty(hs_out.error)) errorstring = hs_out.error;
		// loggedin is cleared even when the request failed, which also ends the Lobby loop.
		loggedin = false;
		GUISettings.disabled = false;
	}

	public IEnumerator SendMsg (string msg){
		WWW hs_send = Room(msg);
		yield return hs_send;
		if(!string.IsNullOrEmpty(hs_send.error)) errorstring = hs_send.error;
	}
}
