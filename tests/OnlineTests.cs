/*
 * Runs the online code against the in-memory room server on a free local port: alice is driven
 * through the Settings and Snooker scenes, while bob is plain HTTP posts. The constructor logs bob
 * in and resets the static online state, which would otherwise carry over between tests; Dispose
 * clears the logged-in flags and closes the server. Tests wait with Until because answers only
 * arrive on later polls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Alice plays through the scenes; bob speaks to the room server directly.
public class OnlineTests : Play, System.IDisposable
{
	static HttpClient http = new HttpClient();
	HttpListener server;
	string bob;

	public OnlineTests()
	{
		// Port 0 lets the system choose a free port; it is released at once so the server can take
		// it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = GameServer.Start(port);
		GUIQuabetix.servername = "http://127.0.0.1:" + port + "/";
		GUIQuabetix.username = "alice";
		GUIQuabetix.invited = GUIQuabetix.invitedby = GUIQuabetix.lastID = GUINavegation.chatLog = "";
		GUISettings.selectionGame = 4;
		bob = Post("login.php", "blab_name", "bob", "blab_pass", "b");
		Bob("");
	}

	public void Dispose()
	{
		GUIQuabetix.loggedin = GUISettings.disabled = false;
		server.Close();
	}

	static string Post(string path, params string[] form)
	{
		Dictionary<string, string> fields = Enumerable.Range(0, form.Length / 2).ToDictionary(i => form[2 * i], i => form[2 * i + 1]);
		return http.PostAsync(GUIQuabetix.servername + path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
	}

	string Bob(string line)
	{
		// ajx_last 0 asks for every message so far, so Contains sees all of them; an empty line
		// posts nothing.
		return Post("aroom.php", "ajx_user", bob, "ajx_name", "bob", "ajx_last", "0", "ajx_line", line);
	}

	[Fact]
	public void LoginListInviteAndAnswers()
	{
		// An empty password is refused, giving the error checked below.
		GUIQuabetix.password = "";
		Start("Settings");
		Click("Online");
		Click("Check Login");
		Until(() => GUIQuabetix.errorstring.StartsWith("Error"));
		Assert.Equal("Error: enter a name and a password", GUIQuabetix.errorstring);
		GUIQuabetix.password = "a";
		Click("Login");
		Until(() => GUIQuabetix.friendslist.Contains("bob"));
		Assert.Equal("Online", GUIQuabetix.statuslist[0]);
		Click("Invite");
		Until(() => Bob("").Contains("Billiards Invitation from alice to bob Snooker"));
		// Bob denies alice's invitation, so Answer clears invited.
		Bob("Billiards Invitation denied from bob to alice");
		Until(() => GUIQuabetix.invited == "");
		Bob("Billiards Invitation from bob to alice 8Ball");
		Until(() => Shows("bob: 8-Ball?"));
		Click("No");
		Until(() => Bob("").Contains("Billiards Invitation denied from alice to bob"));
		Bob("Billiards Invitation from bob to alice Snooker");
		Until(() => GUIQuabetix.invitedby == "bob");
		Bob("Billiards Invitation cancelled from bob to alice");
		Until(() => GUIQuabetix.invitedby == "");
		Run("frames 1");
		Click("Invite");
		// The accept makes alice load Snooker with turn 1, against bob.
		Bob("Billiards Invitation accepted from bob to alice");
		Until(() => Host.scene == "Game_Snooker");
		Assert.Equal(1, GUISettings.myturn);
		Assert.Equal("bob", GUIQuabetix.opponent);
	}

	[Fact]
	public void SnookerFollowsTheOpponentUntilTheGameStops()
	{
		// Alice logs in by a direct post; the reply is her id.
		GUIQuabetix.userid = Post("login.php", "blab_name", "alice", "blab_pass", "a");
		GUIQuabetix.opponent = "bob";
		GUIQuabetix.loggedin = true;
		GUISettings.selectionMode = 2;
		GUINavegation.gamestate = "RESTART";
		Start("Game_Snooker");
		Run("wait 1");
		Bob("Billiards Send Message from bob to alice: good luck");
		Bob("Ball position from bob to alice ball 3 at 1 3.2 5 rotation 0 0 0 1");
		Until(() => GUINavegation.chatLog.Contains("good luck"));
		// Ball 3 moves to the position bob sent.
		Assert.Equal(new Vector3(1, 3.2f, 5), Host.Find<Ball_Spin_Snooker>().Ball3.transform.position);
		Bob("Stop Game from bob to alice");
		Until(() => !GUIQuabetix.loggedin);
		Assert.Contains("Game terminated by bob", GUINavegation.chatLog);
		// After the stop, alice is no longer among the players present.
		Assert.DoesNotContain("#alice*", Bob(""));
	}

	[Fact]
	public void RoomErrorsGoToTheChatAndAMissingOpponentDisconnects()
	{
		string room = GUIQuabetix.servername;
		GUIQuabetix.userid = Post("login.php", "blab_name", "alice", "blab_pass", "a");
		// Nothing listens on port 1, so each room request fails and its error reaches the chat.
		GUIQuabetix.servername = "http://127.0.0.1:1/";
		GUIQuabetix.opponent = "carol";
		GUIQuabetix.loggedin = true;
		GUISettings.selectionMode = 2;
		GUINavegation.gamestate = "RESTART";
		Start("Game_Snooker");
		Until(() => GUINavegation.chatLog.Contains("Game Room Error"));
		GUIQuabetix.servername = room;
		// 15 s of game time are allowed; carol never logged in, so once the room answers again she
		// is reported missing.
		Until(() => !GUIQuabetix.loggedin, 15);
		Assert.Contains("carol is not online", GUINavegation.chatLog);
	}
}
