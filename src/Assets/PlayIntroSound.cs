/*
 * Runs the intro scene: it plays the intro sound, loads saved settings into shared static classes,
 * and works out whether the game is unlocked. Awake copies the store setting into GUIAbout, then
 * Start launches the InitializeGame coroutine. That coroutine sets GUIAbout.unlocked or
 * GUIAbout.koins either from the store (Unlocked, Steam) or by posting the saved key to a server,
 * and then sets allchecks. Update waits for the sound to end, allchecks and
 * LanguageManager.allDone before loading the chosen game scene. After about fifteen seconds it
 * stops waiting and loads a scene anyway. OnGUI shows any status message and, for the Generic
 * store, a download button when a newer major version is published.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;
using Steamworks;

[Serializable]
public class PlayIntroSound : MonoBehaviour
{
	public GUIStyle CustomText;
	/// <summary>
	/// Status text drawn by OnGUI; InitializeGame fills it with a localized message when validation
	/// fails, expires or finds another machine.
	/// </summary>
	private System.String messageString = System.String.Empty;
	
	[NonSerialized]
	public static System.String theemail = System.String.Empty;
	
	[NonSerialized]
	public static System.String thecode = System.String.Empty;
	
	[NonSerialized]
	public static System.String gameversion = "9.2.0.0";
	
	[NonSerialized]
	public static System.String gameNameKEY = "Billiards";
	
	[NonSerialized]
	public static System.String gameNameURL = "Billiards";
	
	[NonSerialized]
	public static System.String gameNameZIP = "Billiards";
	
	private System.String theresult;
	
	[NonSerialized]
	public static System.String publishedversion;//This variable gets the value from the site
	
	[NonSerialized]
	public static System.String mayorversion;//This variable gets the value from the local house
	
	[NonSerialized]
	public static System.String publmayorversion;
	
	[NonSerialized]
	public static System.Boolean allchecks;//This variable manages all the ordinary checks trough the application
	public GUISkin skinrest;
	public AppStore appStore;
	
	[NonSerialized]
	public static System.Boolean isMobile;
	
	public virtual void Awake()
	{
		// Store values cast to 1 through 5 mark GUIAbout.unibill. This runs in Awake, before
		// InitializeGame reads unibill in the game-key branch.
		if ( ((int)appStore) > 0 && ((int)appStore) < 6 )
		{
			GUIAbout.unibill = true;
		}
		else
		{
			GUIAbout.unibill = false;
		}
		GUIAbout.appStore = appStore;
	}
	
	public virtual void Start()
	{
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			// Only ever set to true; on other platforms it keeps its default of false.
			// InitializeGame then skips the MAC lookup and matches only on the device identifier.
			isMobile = true;
		}
		gameversion = "9.2.0.0";
		mayorversion = "24";
		allchecks = false;
		// Resets the version fields and allchecks before the coroutine starts, so Update cannot
		// change scenes until the checks finish.
		StartCoroutine(InitializeGame());
	}
	
	private UnityEngine.WWWForm myformm;
	
	private UnityEngine.WWW macaddress_post;
	
	private System.String[] subslines;
	
	private System.String[] lines;
	
	private System.String tempdate;
	
	private System.String validity;
	
	/// <summary>
	/// Used by Update's timeout fallback. InitializeGame declares a local with the same name, so it
	/// leaves this field unchanged.
	/// </summary>
	private System.String thekeytemp;
	
	/// <summary>
	/// Coroutine that sets up settings and licensing. Each branch ends with allchecks set to true,
	/// which is the signal Update waits for.
	/// </summary>
	public virtual System.Collections.IEnumerator InitializeGame()
	{
		if ( !GetComponent<AudioSource>().isPlaying )
		{
			GetComponent<AudioSource>().Play();
		}
		publishedversion = gameversion;
		publmayorversion = mayorversion;
		GUIAbout.coincharged = false;
		PlayIntroSound.theemail = System.String.Empty;
		PlayIntroSound.thecode = System.String.Empty;
		GUISettings.volumeFX = PlayerPrefs.GetFloat("VolumeFX", 1.0f);
		GUISettings.volumeBG = PlayerPrefs.GetFloat("VolumeBG", 0.5f);
		GUISettings.volumeNT = PlayerPrefs.GetFloat("VolumeNT", 1.0f);
		GUISettings.selectionGame = PlayerPrefs.GetInt("Game", 0);
		GUISettings.selectionMode = PlayerPrefs.GetInt("Mode", 0);
		// A saved mode of 2 is loaded as 1.
		if ( GUISettings.selectionMode == 2 )
		{
			GUISettings.selectionMode = 1;
		}
		GUISettings.selectTable = PlayerPrefs.GetInt("Table", 0);
		GUISettings.selectColor = PlayerPrefs.GetInt("Color", 0);
		GUISettings.player1 = PlayerPrefs.GetString("Player1", LanguageManager.GetText("Player 1"));
		GUISettings.player2 = PlayerPrefs.GetString("Player2", LanguageManager.GetText("Player 2"));
		GUISettings.shootline = PlayerPrefs.GetFloat("ShootLine", 0.5f);
		GUIQuabetix.username = PlayerPrefs.GetString("Username", System.String.Empty);
		GUIQuabetix.password = PlayerPrefs.GetString("Password", System.String.Empty);
		GUISettings.reflective = (PlayerPrefs.GetInt("Reflections", 1) == 1);
		GUISettings.effects = (PlayerPrefs.GetInt("Effects", 1) == 1);
		GUISettings.computer = (PlayerPrefs.GetInt("ComputerPlayer", 1) == 1);
		GUISettings.trajectories = (PlayerPrefs.GetInt("Trajectories", 1) == 1);
		GUISettings.customColor.r = PlayerPrefs.GetFloat("CustomColorR", 0.5f);
		GUISettings.customColor.g = PlayerPrefs.GetFloat("CustomColorG", 0.5f);
		GUISettings.customColor.b = PlayerPrefs.GetFloat("CustomColorB", 0.5f);
		GUISettings.customColor.a = 1.0f;
		Analytiks.runs = PlayerPrefs.GetInt("Runs", 0);
		Analytiks.runs++;
		PlayerPrefs.SetInt("Runs", Analytiks.runs);
		Analytiks.totalsessions = PlayerPrefs.GetInt("TotalSessions", 0);
		int ix = 0;
		if ( appStore == AppStore.TresDm )
		{
			ix = 5;
		}
		System.String sn = Application.systemLanguage.ToString();
		// Scans the 12 language names and keeps the last one equal to the system language. Without
		// a match, ix stays 0, or 5 for TresDm. A saved "Language" preference overrides all of
		// this.
		for( int i = 0; i < 12; i++ )
		{
			if ( LanguageManager.langNames[i] == sn )
			{
				ix = i;
			}
		}
		GUISettings.defaultLanguage = PlayerPrefs.GetInt("Language", ix);
		System.String defaultr = "Arabic,1\nChinese,1\nEnglish,1\nFrench,1\nGerman,1\nHindi,1\nItalian,1\nJapanese,1\nKorean,1\nPortuguese,1\nRussian,1\nSpanish,1";
		GUISettings.langsVersions = PlayerPrefs.GetString("LangVersions", defaultr);
		// Any saved list shorter than 50 characters is replaced by the default list.
		if ( GUISettings.langsVersions.Length < 50 )
		{
			GUISettings.langsVersions = defaultr;
		}
		if ( GUISettings.langsVersions == null )
		{
			GUISettings.langsVersions = defaultr;
		}
		// Unlocked builds skip every key and version check and finish at once.
		if ( appStore == AppStore.Unlocked )
		{
			GUIAbout.unlocked = true;
			allchecks = true;
			yield break;
		}
		else
		{
			if ( appStore == AppStore.Steam )
			{
				// Waits two frames after SteamAPI.Init. Only a successful init can unlock, through
				// the subscription check on the app id built below.
				System.Boolean initok = SteamAPI.Init();
				yield return null;
				yield return null;
				if ( initok )
				{
					System.UInt32 appidx = System.Convert.ToUInt32(0); // Steam app id placeholder
					AppId_t appid = new AppId_t(appidx);
					Debug.Log((object)"Steam API Initialized");
					GUIAbout.unlocked = SteamApps.BIsSubscribedApp(appid);
				}
				else
				{
					Debug.Log((object)"Steam API not Initialized");
					GUIAbout.unlocked = false;
				}
				allchecks = true;
				yield break;
			}
			theemail = PlayerPrefs.GetString("Email", System.String.Empty);
			thecode = PlayerPrefs.GetString("KeyCode", System.String.Empty);
			// WaitForSeconds counts scaled time, so waiting timeScale seconds lasts about one real
			// second. For example, at timeScale 0.5 it waits 0.5 scaled seconds.
			yield return (object)new UnityEngine.WaitForSeconds(1 * Time.timeScale);
			// Stored emails of six characters or fewer skip validation and leave the game locked.
			// The stored code is tested against three generated codes in turn: "Subscription",
			// then "PayPerPlay", then gameNameKEY.
			if ( theemail.Length > 6 )
			{
				System.String thekeytemp = GUIAbout.generatePassword(theemail, "Subscription");
				UnityEngine.WWW www = default(WWW);
				System.String[] m = default(System.String[]);
				System.String datetemp = default(System.String);
				System.String validity = default(System.String);
				System.String[] devicesarray = default(System.String[]);
				if ( isMobile )
				{
					devicesarray = new System.String[1];
				}
				else
				{
					// On desktop, the server's answer is matched against this machine's MAC
					// addresses. On mobile, the array holds one null entry, so only the device
					// identifier can match.
					devicesarray = MacFinder.GetMacAddress();
				}
				if ( thekeytemp == thecode )
				{
					myformm = new UnityEngine.WWWForm();
					myformm.AddField("id", "null");
					myformm.AddField("Key", thecode);
					www = new UnityEngine.WWW(GUIAbout.thesaddress, myformm);
					yield return www;
					if ( !String.IsNullOrEmpty(www.error) )
					{
						// Any transport error becomes "Error". The messages below choose their
						// text from that value.
						theresult = "Error";
					}
					else
					{
						theresult = www.text;
						if ( theresult != null && theresult != System.String.Empty )
						{
							// Strips "<br" and splits on '>'. For example,
							// "<br>ID<br>DATE<br>VALID" becomes ">ID>DATE>VALID", which splits
							// into "", "ID", "DATE", "VALID". Fields 1, 2 and 3 are the registered
							// machine, the date and the validity.
							theresult = theresult.Replace("<br", System.String.Empty);
							m = theresult.Split(">"[0]);
							theresult = m[1];
							datetemp = m[2];
							validity = m[3];
						}
					}
					// A null result leads to one more request with the same form, after a two-unit
					// scaled wait.
					if ( theresult == null )
					{
						www = new UnityEngine.WWW(GUIAbout.thesaddress, myformm);
						yield return (object)new UnityEngine.WaitForSeconds(2 * Time.timeScale);
						yield return www;
						if ( !String.IsNullOrEmpty(www.error) )
						{
							theresult = "Error";
						}
						else
						{
							theresult = www.text;
							if ( theresult != null && theresult != System.String.Empty )
							{
								theresult = theresult.Replace("<br", System.String.Empty);
								m = theresult.Split(">"[0]);
								theresult = m[1];
								datetemp = m[2];
								validity = m[3];
							}
						}
					}
					if ( theresult == System.String.Empty )
					{
						messageString = LanguageManager.GetText("IntroNotRegistered");
					}
					if ( theresult == "Error" )
					{
						messageString = LanguageManager.GetText("IntroValidate");
					}
					// Checks for expiry and validity only when the registered machine is this one,
					// either by MAC or by device identifier.
					if ( (Containss(devicesarray, theresult.ToUpper())) || theresult == SystemInfo.deviceUniqueIdentifier )
					{
						if ( validity == "EXPIRED" )
						{
							messageString = LanguageManager.GetText("IntroExpired");
						}
					}
					if ( (Containss(devicesarray, theresult.ToUpper())) || theresult == SystemInfo.deviceUniqueIdentifier )
					{
						if ( validity == "VALID" )
						{
							GUIAbout.unlocked = true;
							GUIAbout.expiration = datetemp;
						}
					}
					// A real answer naming some other machine, not "Unassigned", shows the
					// other-computer message. The subscription stays locked.
					if ( theresult != null && theresult != "Error" && (!Containss(devicesarray, theresult.ToUpper())) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != System.String.Empty && theresult != "Unassigned" )
					{
						messageString = LanguageManager.GetText("IntroComputer");
					}
					Debug.Log((object)("Subscription Unlocked: " + GUIAbout.unlocked));
				}
				else
				{
					// Coins start at zero. They are set only when the pay-per-play code matches
					// and the server names this machine.
					GUIAbout.koins = 0;
					System.String thekeytemp2 = GUIAbout.generatePassword(theemail, "PayPerPlay");
					System.Int32 koinstemp = default(System.Int32);
					if ( thekeytemp2 == thecode )
					{
						myformm = new UnityEngine.WWWForm();
						myformm.AddField("id", "null");
						myformm.AddField("Key", thecode);
						www = new UnityEngine.WWW(GUIAbout.thepaddress, myformm);
						yield return www;
						if ( !String.IsNullOrEmpty(www.error) )
						{
							theresult = "Error";
						}
						else
						{
							theresult = www.text;
							if ( theresult != null && theresult != System.String.Empty )
							{
								theresult = theresult.Replace("<br", System.String.Empty);
								m = theresult.Split(">"[0]);
								theresult = m[1];
								// The second field is the coin count. A count below 1 shows the
								// coins-finished message and leaves koins at 0.
								koinstemp = UnityBuiltins.parseInt(m[2]);
							}
						}
						if ( theresult == null )
						{
							www = new UnityEngine.WWW(GUIAbout.thepaddress, myformm);
							yield return (object)new UnityEngine.WaitForSeconds(2 * Time.timeScale);
							yield return www;
							if ( !String.IsNullOrEmpty(www.error) )
							{
								theresult = "Error";
							}
							else
							{
								theresult = www.text;
								if ( theresult != null && theresult != System.String.Empty )
								{
									theresult = theresult.Replace("<br", System.String.Empty);
									m = theresult.Split(">"[0]);
									theresult = m[1];
									koinstemp = UnityBuiltins.parseInt(m[2]);
								}
							}
						}
						if ( theresult == System.String.Empty )
						{
							messageString = LanguageManager.GetText("IntroNotRegistered");
						}
						if ( theresult == "Error" )
						{
							messageString = LanguageManager.GetText("IntroCoinsValidate");
						}
						if ( (Containss(devicesarray, theresult.ToUpper())) || theresult == SystemInfo.deviceUniqueIdentifier )
						{
							GUIAbout.koins = koinstemp;
							if ( koinstemp < 1 )
							{
								messageString = LanguageManager.GetText("IntroCoinsFinished");
								GUIAbout.koins = 0;
							}
						}
						if ( theresult != null && theresult != "Error" && (!Containss(devicesarray, theresult.ToUpper())) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != System.String.Empty && theresult != "Unassigned" )
						{
							messageString = LanguageManager.GetText("IntroComputer");
						}
						Debug.Log((object)("Koins Unlocked: " + GUIAbout.koins));
					}
					else
					{
						System.String thekeytemp3 = GUIAbout.generatePassword(theemail, gameNameKEY);
						if ( thekeytemp3 != thecode )
						{
							GUIAbout.unlocked = false;
							// When the code matches none of the three forms, the key-code message
							// appears only for builds where unibill is false.
							if ( !GUIAbout.unibill )
							{
								messageString = LanguageManager.GetText("IntroEmailKeyCode");
							}
						}
						else
						{
							// The dashboard player unlocks without contacting the server.
							if ( Application.platform == RuntimePlatform.OSXDashboardPlayer )
							{
								GUIAbout.unlocked = true;
							}
							else
							{
								myformm = new UnityEngine.WWWForm();
								myformm.AddField("id", "null");
								myformm.AddField("Game", gameNameKEY);
								myformm.AddField("Key", thecode);
								www = new UnityEngine.WWW(GUIAbout.themaddress, myformm);
								yield return www;
								if ( !String.IsNullOrEmpty(www.error) )
								{
									theresult = "Error";
								}
								else
								{
									// This server's reply is used as-is, with no "<br" splitting.
									// It is compared whole with the device identifiers.
									theresult = www.text;
								}
								if ( theresult == null )
								{
									www = new UnityEngine.WWW(GUIAbout.themaddress, myformm);
									yield return (object)new UnityEngine.WaitForSeconds(2 * Time.timeScale);
									yield return www;
									if ( !String.IsNullOrEmpty(www.error) )
									{
										theresult = "Error";
									}
									else
									{
										theresult = www.text;
									}
								}
								if ( theresult == System.String.Empty )
								{
									messageString = LanguageManager.GetText("IntroNotRegistered");
									GUIAbout.unlocked = false;
								}
								// On this path a transport error unlocks the game, but an empty
								// reply locks it.
								if ( theresult == "Error" )
								{
									GUIAbout.unlocked = true;
								}
								if ( (Containss(devicesarray, theresult.ToUpper())) || theresult == SystemInfo.deviceUniqueIdentifier )
								{
									GUIAbout.unlocked = true;
								}
								if ( theresult != null && theresult != "Error" && (!Containss(devicesarray, theresult.ToUpper())) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != System.String.Empty && theresult != "Unassigned" )
								{
									messageString = LanguageManager.GetText("IntroComputer");
									GUIAbout.unlocked = false;
								}
							}
						}
					}
				}
			}
			else
			{
				GUIAbout.unlocked = false;
			}
			// Only Generic builds fetch the published version and major version. A failed request
			// keeps the values copied earlier.
			if ( appStore == AppStore.Generic )
			{
				WWW www2 = new UnityEngine.WWW("http://www.downloads.example/" + gameNameURL + "/downloads/version.txt");
				yield return www2;
				if ( System.String.IsNullOrEmpty(www2.error) )
				{
					publishedversion = www2.text;
				}
				www2 = new UnityEngine.WWW("http://www.downloads.example/" + gameNameURL + "/downloads/mayorversion.txt");
				yield return www2;
				if ( String.IsNullOrEmpty(www2.error) )
				{
					publmayorversion = www2.text;
				}
			}
			allchecks = true;
		}
	}
	
	public virtual void OnGUI()
	{
		int ax = Screen.width;
		int ay = Screen.height;
		// On screens narrower than widthLimit, the GUI is scaled down uniformly and laid out in a
		// widthLimit-wide space. For example, with a limit of 1024 on a 768x1024 screen, the scale
		// is 0.75, ax is 1024 and ay is 1024*1024/768 = 1365 in integer math.
		if ( Screen.width < GUISettings.widthLimit )
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, Vector3.up), new Vector3(1.0f * Screen.width / GUISettings.widthLimit, 1.0f * Screen.width / GUISettings.widthLimit, 1));
			ax = GUISettings.widthLimit;
			ay = GUISettings.widthLimit * Screen.height / Screen.width;
		}
		GUI.skin = skinrest;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label(new UnityEngine.Rect(ax / 2 - 200, ay * 0.1f, 400, 50), messageString);
		if ( appStore == AppStore.Generic )
		{
			// The button's click is checked only when the major versions differ. Each platform
			// opens its own zip, and Linux uses xdg-open through a shell call.
			if ( (publmayorversion != mayorversion) && GUI.Button(new UnityEngine.Rect(ax / 2 - 130, ay - 80, 260, 60), LanguageManager.GetText("Download New Version")) )
			{
				if ( Application.platform == RuntimePlatform.OSXPlayer )
				{
					Application.OpenURL("http://www.downloads.example/" + gameNameURL + "/downloads/MacOSX/" + gameNameZIP + ".zip");
				}
				if ( Application.platform == RuntimePlatform.WindowsPlayer )
				{
					Application.OpenURL("http://www.downloads.example/" + gameNameURL + "/downloads/Windows/" + gameNameZIP + ".zip");
				}
				if ( Application.platform == RuntimePlatform.LinuxPlayer )
				{
					Boo.Lang.Builtins.shell("xdg-open", "http://www.downloads.example/" + gameNameURL + "/downloads/Linux/" + gameNameZIP + ".zip");
				}
			}
		}
		// Sets the label alignment back to UpperLeft after drawing.
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
	
	/// <summary>
	/// Clears the shared scores and turns on every frame, so they start at zero when the game scene
	/// loads.
	/// </summary>
	public virtual void Update()
	{
		GUINavegation.currentplayer = 1;
		GUINavegation.score1 = 0;
		GUINavegation.score2 = 0;
		GUINavegation.rounds1 = 0;
		GUINavegation.rounds2 = 0;
		GUINavegation.turns1 = 0;
		GUINavegation.turns2 = 0;
		// Normal exit: once the sound ends and both the licence and language checks are done,
		// TresDm builds that are still locked go to About. All other builds go to the scene for
		// selectionGame 0 to 4. Any other value loads nothing.
		if ( !GetComponent<AudioSource>().isPlaying && allchecks && LanguageManager.allDone )
		{
			if ( appStore == AppStore.TresDm && !GUIAbout.unlocked )
			{
				Application.LoadLevel("About");
			}
			else
			{
				if ( GUISettings.selectionGame == 0 )
				{
					Application.LoadLevel("Game_9Ball");
				}
				if ( GUISettings.selectionGame == 1 )
				{
					Application.LoadLevel("Game_8Ball");
				}
				if ( GUISettings.selectionGame == 2 )
				{
					Application.LoadLevel("Game_3Balls");
				}
				if ( GUISettings.selectionGame == 3 )
				{
					Application.LoadLevel("Game_Straight");
				}
				if ( GUISettings.selectionGame == 4 )
				{
					Application.LoadLevel("Game_Snooker");
				}
			}
		}
		// Timeout fallback: once Time.time passes 15 times timeScale, about fifteen real seconds,
		// it discards the coroutine's result. The game then unlocks only when the stored code
		// matches the game-key code, and the same scene choice follows.
		if ( !(Time.time <= 15 * Time.timeScale) )
		{
			GUIAbout.unlocked = false;
			if ( theemail.Length > 6 )
			{
				thekeytemp = GUIAbout.generatePassword(theemail, gameNameKEY);
				if ( thekeytemp == thecode )
				{
					GUIAbout.unlocked = true;
				}
			}
			else
			{
				GUIAbout.unlocked = false;
			}
			if ( appStore == AppStore.TresDm && !GUIAbout.unlocked )
			{
				Application.LoadLevel("About");
			}
			else
			{
				if ( GUISettings.selectionGame == 0 )
				{
					Application.LoadLevel("Game_9Ball");
				}
				if ( GUISettings.selectionGame == 1 )
				{
					Application.LoadLevel("Game_8Ball");
				}
				if ( GUISettings.selectionGame == 2 )
				{
					Application.LoadLevel("Game_3Balls");
				}
				if ( GUISettings.selectionGame == 3 )
				{
					Application.LoadLevel("Game_Straight");
				}
				if ( GUISettings.selectionGame == 4 )
				{
					Application.LoadLevel("Game_Snooker");
				}
			}
		}
	}
	
	/// <summary>
	/// Linear scan with no early exit that returns true if any entry equals palabra exactly. A null
	/// array throws when its Length is read.
	/// </summary>
	public virtual System.Boolean Containss(System.String[] arreglo, System.String palabra)
	{
		System.Boolean ax = false;
		for( int i = 0; i < arreglo.Length; i++ )
		{
			if ( arreglo[i] == palabra )
			{
				ax = true;
			}
		}
		return ax;
	}
	
	public virtual void Main()
	{
	}
	
}
