/*
 * Draws a three-panel settings screen that slides sideways, using Unity's immediate-mode GUI, and
 * keeps every chosen option in static fields so other scripts can read them without a reference to
 * this component. The visible panel is settingsGroup (0 to 2). The arrow keys in Update, the
 * horizontal scroll wheel and the header arrow buttons in OnGUI change it, and Update then starts
 * AnimateGroup, which eases groupOffset so the 2400-pixel-wide group slides under the screen.
 * OnGUI rebuilds all controls on every GUI event. Changing the game or a non-online mode sets
 * GUINavegation.gamestate to "RESTART". Picking a flag starts LanguageManager.LoadLanguage and
 * DelayedPlayer, which re-translates default player names two frames later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUISettings : MonoBehaviour {

	[System.NonSerialized]
	static public float volumeBG;
	[System.NonSerialized]
	static public float volumeFX = 1.0f;
	[System.NonSerialized]
	static public float volumeNT = 1.0f;
	[System.NonSerialized]
	static public float shootline = 0.5f;
	[System.NonSerialized]
	static public string player1 = "Player 1";
	[System.NonSerialized]
	static public string player2 = "Player 2";

	[System.NonSerialized]
	static public string[] Game = new string[]{"9Ball", "8Ball", "3Ball", "Straight", "Snooker"};
	[System.NonSerialized]
	static public string[] GameScene = new string[]{"Game_9Ball", "Game_8Ball", "Game_3Balls", "Game_Straight", "Game_Snooker"};
	[System.NonSerialized]
	static public int myturn=1;

	[System.NonSerialized]
	static public int selectionGame = 0;
	[System.NonSerialized]
	static public int selectionMode = 0;
	[System.NonSerialized]
	static public int selectTable = 0;
	[System.NonSerialized]
	static public int selectColor = 0;
	[System.NonSerialized]
	static public bool disabled = false;

	/// <summary>
	/// The top, middle and bottom skins style the stacked SelectionGrids that together make up one
	/// game list or one mode list.
	/// </summary>
	public GUISkin skintop;
	public GUISkin skinmiddle;
	public GUISkin skinbottom;
	public GUISkin skinrest;
	public GUISkin skinleft;
	public GUISkin skincenter;
	public GUISkin skinright;
	public GUISkin skinArrowLeft;
	public GUISkin skinArrowRight;

	string[] GameMode = new string[]{LanguageManager.GetText("SettingsPractice"), LanguageManager.GetText("SettingsMatch"), LanguageManager.GetText("SettingsOnline")};
	string[] tables = new string[]{"Maple", "Oak", "Mahogany", "Ebony", "Walnut"};
	string[] ClothColor = new string[]{"Blue", "Green", "Red", "Purple", "Custom"};

	[System.NonSerialized]
	static public bool onlinemode = false;
	[System.NonSerialized]
	static public bool reflective = true;
	[System.NonSerialized]
	static public bool effects=true;
	[System.NonSerialized]
	static public bool lite = false;
	[System.NonSerialized]
	static public int caromcount = 10;
	[System.NonSerialized]
	static public int targetcount = 10;
	[System.NonSerialized]
	static public bool computer = true;
	[System.NonSerialized]
	static public bool trajectories = true;
	[System.NonSerialized]
	static public Color customColor;
	public RenderTexture rendTexture;

	/// <summary>
	/// Values saved just before the game and mode grids run, so a change made during this event can
	/// be detected.
	/// </summary>
	int prevGame = 0;
	int prevMode = 0;
	bool canChange = false;
	int accDeltaX = 0;
	int prevX = 0;
	[System.NonSerialized]
	static public bool activateProxyUse = false;
	[System.NonSerialized]
	static public bool proxyUse = false;

	/// <summary>
	/// settingsGroup selects the visible panel. prevGroup is the value Update saw last frame.
	/// groupOffset is the current horizontal shift in pixels, and groupwidth spans three 800-pixel
	/// panels.
	/// </summary>
	int settingsGroup = 0;
	int prevGroup = 0;
	int groupOffset = 0;
	int groupwidth = 2400;
	[System.NonSerialized]
	static public int widthLimit = (1280);
	bool touchmoved = false;
	int slidelimit = 0;
	/// <summary>
	/// Debounce flag so that one scroll gesture moves at most one panel; it is set again only when
	/// the horizontal delta falls back inside plus or minus 1.
	/// </summary>
	bool scrollreleased = true;
	public GUISkin skinImage;
	public GUISkin skinOnlineList;
	public GUISkin skinOnlineStatus;
	bool mousehotareas = false;
	float tTime = 0.0f;

	/// <summary>
	/// Runs for 0.2 s. Each frame it moves groupOffset toward (settingsGroup-1)*-800 with
	/// SmoothStep, and the current offset is the start point each time, so every step closes part
	/// of the remaining gap. Example: going from panel 1 to panel 2 moves the offset from 0 toward
	/// -800, which shifts the group 800 pixels left. The int cast truncates each step.
	/// </summary>
	IEnumerator AnimateGroup(){

		float tTime = Time.time;

		while(Time.time < tTime + 0.2f){
			groupOffset = (int)Mathf.SmoothStep( groupOffset, (settingsGroup-1)*-800, 3.75f*(Time.time-tTime));
			yield return null;
		}

	}
	
	/// <summary>
	/// Jumps straight to panel 1 with no slide at start-up.
	/// </summary>
	void  Start (){
		
		canChange = true;
		settingsGroup = 1;
		groupOffset = (((settingsGroup-1)*-800));

		GUIQuabetix.errorstring = string.Empty;

		// Matching prevLang to the current language keeps the first OnGUI pass from reloading the
		// language.
		prevLang = defaultLanguage;
	}

	void  Update (){

		if(Input.GetKeyDown("left")){

			settingsGroup--;
			if(settingsGroup < 0) settingsGroup = 0;

		}
		if(Input.GetKeyDown("right")){
			
			settingsGroup++;
			if(settingsGroup > 2) settingsGroup = 2;
			
		}

		// OnGUI also changes settingsGroup, through scroll events and arrow buttons, and this
		// comparison catches those changes as well, starting one slide per frame in which the
		// value changed.
		if(prevGroup != settingsGroup) StartCoroutine(AnimateGroup());
		prevGroup = settingsGroup;
	}

	float lastClick = 0f;
	float inviteTime = 0f;

	float maxwidth;
	float maxheight;

	string playertext;
	string textLabel;
	int x;
	int previousSkinFontSize;
	TextAnchor previousSkinAlignment;

	/// <summary>
	/// Unity calls this several times per frame, once per GUI event (layout, repaint, input), so
	/// every control and every side effect below runs on each of those passes.
	/// </summary>
	void OnGUI(){

		Event e = Event.current;

		if(e.type == EventType.ScrollWheel){
			
			// A horizontal delta beyond 4 in either direction counts as a swipe; the result is
			// clamped to panels 0 to 2.
			if(e.delta.x < -4 && scrollreleased){
				
				settingsGroup--;
				if(settingsGroup < 0) settingsGroup = 0;
				
				scrollreleased = false;
			}
			if(e.delta.x > 4 && scrollreleased){
				
				settingsGroup++;
				if(settingsGroup > 2) settingsGroup = 2;
				
				scrollreleased = false;
			}
			if(e.delta.x < 1 && e.delta.x > -1) scrollreleased = true;
			
		}

		maxwidth  = Screen.width;
		maxheight = Screen.height;
		
		// Example: with a 1024x768 screen the scale factor is 1024/1280 = 0.8, maxwidth becomes
		// 1280 and maxheight becomes 1280*768/1024 = 960, so the layout below always works in
		// virtual pixels at least 1280 wide.
		if(Screen.width < widthLimit || PlayIntroSound.isMobile){
			
			GUI.matrix = (Matrix4x4.TRS( Vector3.zero, Quaternion.AngleAxis( 0, Vector3.up ), new Vector3( ( 1f * Screen.width ) / widthLimit, ( 1f * Screen.width ) / widthLimit, 1 ) ));
			
			maxwidth  = widthLimit;
			maxheight = (widthLimit * Screen.height) / Screen.width;
			
		}

		// The group's centre (1200) sits at the screen centre when groupOffset is 0. With maxwidth
		// 1280 the group starts at x = -560, which puts the middle panel on screen; an offset of
		// +800 or -800 brings the left or right panel into view.
		GUI.BeginGroup (new Rect (( (maxwidth*0.5f) - (groupwidth*0.5f) ) + groupOffset, 0, groupwidth, maxheight));

		GUI.skin = skinrest;

		GUI.DrawTexture (new Rect (((groupwidth * 0.5f) - 1000), ((maxheight * 0.5f) - 120), 400, 400), rendTexture, ScaleMode.StretchToFill, false, 0);

		// Table and Cloth only cycle indices here and wrap back to 0 at their upper bound.
		if (GUI.Button (new Rect (((groupwidth * 0.5f) - 1000), ((maxheight * 0.5f) - 80), 120, 60), LanguageManager.GetText("SettingsTable"))) {
			
			selectTable++;
			if(selectTable>4)selectTable=0;
			
		}

		if (GUI.Button (new Rect ((groupwidth * 0.5f) - 710, (maxheight/2)-80, 120, 60), LanguageManager.GetText("SettingsCloth"))) {
			
			selectColor++;
			if(selectColor>9)selectColor=0;
			
		}
		
		GUI.skin = skinrest;

		prevGame = selectionGame;


		
		GUI.Label(new Rect ((groupwidth * 0.5f) -360, (maxheight*0.5f)- 120, 160, 40), LanguageManager.GetText("Game"));
		GUI.skin = skintop;
		// One list is split into stacked grids that each get their own skin. Each grid is passed
		// the selection minus its base index, so only the grid that holds the selection highlights
		// a cell, and an unclicked grid returns its input unchanged. Example: with selectionGame
		// 3, the middle grid gets 2, highlights Straight and returns 2, and 1+2 restores 3.
		selectionGame = GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) -360, (maxheight*0.5f)- 80, 120, 60), selectionGame, new string[] {LanguageManager.GetText("Settings9Ball")}, 1);
		GUI.skin = skinmiddle;
		selectionGame = 1+GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) -360, (maxheight*0.5f) - 20, 120, 180), (selectionGame-1), new string[] {LanguageManager.GetText("Settings8Ball"),  LanguageManager.GetText("Settings3Ball"),  LanguageManager.GetText("SettingsStraight")}, 1);
		GUI.skin = skinbottom;
		selectionGame = 4+GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) -360, (maxheight*0.5f) + 160, 120, 60), (selectionGame-4), new string[] {LanguageManager.GetText("SettingsSnooker")}, 1);

		// Any change of game during this event asks GUINavegation to restart the game.
		if(selectionGame != prevGame) GUINavegation.gamestate = "RESTART";


		// Only the mode grids are greyed by disabled; enabling is restored straight after, so
		// later controls are unaffected.
		if(disabled) GUI.enabled = false;
		prevMode = selectionMode;
		GUI.Label(new Rect ((groupwidth * 0.5f) + 240, (maxheight*0.5f)- 120, 160, 40), LanguageManager.GetText("SettingsMode"));
		GUI.skin = skintop;
		selectionMode = GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) + 240, (maxheight*0.5f) - 80, 120, 60), selectionMode, new string[] {LanguageManager.GetText("SettingsPractice")}, 1);
		GUI.skin = skinmiddle;
		selectionMode = 1+GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) + 240, (maxheight*0.5f) - 20, 120, 60), (selectionMode-1) , new string[] {LanguageManager.GetText("SettingsMatch")}, 1);
		GUI.skin = skinbottom;
		selectionMode = 2+GUI.SelectionGrid (new Rect ((groupwidth * 0.5f) + 240, (maxheight*0.5f) + 40, 120, 60), (selectionMode-2), new string[] {LanguageManager.GetText("SettingsOnline")}, 1);
		
		if(disabled) GUI.enabled = true;
		GUI.skin = skinrest;

		if(selectionMode != 2){

			// The restart check sits inside the non-online branch, so switching into online mode
			// does not request a restart here.
			if(selectionMode != prevMode) GUINavegation.gamestate = "RESTART";

			GUI.Label (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) - 120, 200, 40), LanguageManager.GetText("SettingsPlayers"));
			player1 = GUI.TextField (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) - 80, 200, 60), player1);
			// In practice mode the second name field is drawn greyed out and cannot be edited.
			if(selectionMode == 0) GUI.enabled = false;
			player2 = GUI.TextField (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) + 0, 200, 60), player2);
			// While computer is on, player2 is overwritten with the Computer text on every pass.
			// When computer is turned off, a name still equal to that text is set back to the
			// Player 2 text, and any other name is kept.
			if(computer) player2 = LanguageManager.GetText("Computer");
			else if(player2 == LanguageManager.GetText("Computer")) player2 = LanguageManager.GetText("Player 2");
			if(selectionMode == 0) GUI.enabled = true;
			
			// The trajectories toggle sits at +80 in practice and drops to +160 in
			// match-against-computer mode, because the computer toggle takes the +80 slot in match
			// mode.
			if(selectionMode == 0)trajectories = GUI.Toggle(new Rect((groupwidth * 0.5f) + 540, (maxheight*0.5f) + 80, 300,60), trajectories, " "+LanguageManager.GetText("SettingsShowTrajectories"));
			if (selectionMode == 1 && computer) trajectories = GUI.Toggle (new Rect ((groupwidth * 0.5f) + 540, (maxheight * 0.5f) + 160, 300, 60), trajectories, " "+LanguageManager.GetText("SettingsShowTrajectories"));
			if(selectionMode == 1) computer = GUI.Toggle(new Rect((groupwidth * 0.5f) + 540, (maxheight*0.5f) + 80, 300,60), computer, LanguageManager.GetText("Computer Opponent"));
		}else{

			GUI.skin = skinrest;
			// The label style belongs to the shared skin, so the alignment is set back to
			// UpperLeft right after this label to avoid affecting later labels.
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.Label (new Rect ((groupwidth * 0.5f) - 400, (maxheight * 0.5f) + 220, 800, 200), GUIQuabetix.errorstring);
			GUI.skin.label.alignment = TextAnchor.UpperLeft;

			if(!GUIQuabetix.loggedin){

				if(disabled) GUI.enabled = false;


				int offset = 0;
				// For Portuguese the heading is raised 20 pixels.
				if(LanguageManager.langNames[LanguageManager.loadedLang] == "Portuguese") offset = 20;
				GUI.Label (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) - 120-offset, 240, 60), LanguageManager.GetText("SettingsUsernamePassword"));
				// Username and password can be edited only when GUIAbout.unlocked is true; "*"[0]
				// passes the masking character as a char.
				if(!GUIAbout.unlocked) GUI.enabled = false;
				GUIQuabetix.username = GUI.TextField (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) - 80, 200, 60), GUIQuabetix.username);
				GUIQuabetix.password = GUI.PasswordField (new Rect ((groupwidth * 0.5f) - 100, (maxheight*0.5f) + 0, 200, 60), GUIQuabetix.password,"*"[0]);
				if(!GUIAbout.unlocked) GUI.enabled = true;

			if(disabled) GUI.enabled = false;

				// Until GUIQuabetix.allTests is true the button runs TestAndLogin; after that it
				// runs Login directly.
				if(!GUIQuabetix.allTests){
					if(GUI.Button(new Rect((groupwidth * 0.5f) - 100, (maxheight*0.5f) + 80, 200, 60),LanguageManager.GetText("SettingsCheckLogin"))) StartCoroutine(GUIQuabetix.instance.TestAndLogin() );
				}else{
					if(GUI.Button(new Rect((groupwidth * 0.5f) - 100, (maxheight*0.5f) + 80, 200, 60),LanguageManager.GetText("SettingsLogin"))) StartCoroutine(GUIQuabetix.instance.Login() );
				}
			if(disabled) GUI.enabled = true;

				// The register button opens a web page and is shown only when GUIAbout.unlocked is
				// true.
				if(GUIAbout.unlocked){
					if(GUI.Button(new Rect((groupwidth * 0.5f) - 100,   (maxheight*0.5f) + 160, 200, 60),LanguageManager.GetText("SettingsRegister"))) Application.OpenURL("http://www.cuesports.example/Forums/Register.html");
				}
				
			}else if(GUIQuabetix.invitedby == string.Empty && GUIQuabetix.invited == string.Empty){

				GUI.Label (new Rect ((groupwidth * 0.5f) - 150, (maxheight*0.5f) - 120, 200, 40), LanguageManager.GetText("SettingsOnlinePlayers"));
				GUI.skin = skinImage;
				GUI.Label (new Rect ((groupwidth * 0.5f)- 150, (maxheight*0.5f) - 80, 300, 230), "");
				GUI.skin = skinrest;
				// Each friend row is 40 pixels high, so the scrollable content height is
				// friendslist.Length * 40.
				GUIQuabetix.scrollViewVector = GUI.BeginScrollView(new Rect((groupwidth * 0.5f) - 140,  (maxheight*0.5f) - 62, 271, 194), GUIQuabetix.scrollViewVector,  new Rect (0, 0, 255, GUIQuabetix.friendslist.Length * (20*2)));
				
				GUI.skin = skinOnlineStatus;

				// An invisible button sits under the selected row. It is handled before the grid,
				// so it catches clicks on the row that is already selected. Two such clicks less
				// than 0.4 s apart count as a double-click and send an invite.
				if(GUI.Button(new Rect( 10 , GUIQuabetix.selectfriend  * (20*2)  , 240 , (20*2)   ), "")){

					if(Time.time - lastClick < 0.4f){
						inviteTime = Time.time;
						GUIQuabetix.instance.Invite();
					}

					lastClick = Time.time;

				}

				GUI.skin = skinOnlineList;
				GUIQuabetix.selectfriend = GUI.SelectionGrid (new Rect (0, 0, 255, GUIQuabetix.friendslist.Length * (20*2)), GUIQuabetix.selectfriend, GUIQuabetix.friendslist, 1);

				GUI.skin = skinOnlineStatus;
				// Passing -1 leaves every status cell unhighlighted; this grid only shows
				// statuslist next to the names.
				GUI.SelectionGrid (new Rect ( 155  , 0  , 100 ,GUIQuabetix.friendslist.Length * (20*2)) , -1 , GUIQuabetix.statuslist, 1);

				// When a different row becomes selected, the click that selected it is recorded as
				// the first half of a possible double-click.
				if(GUIQuabetix.selectfriend != GUIQuabetix.prevSelectfriend) lastClick = Time.time;
				GUIQuabetix.prevSelectfriend = GUIQuabetix.selectfriend;

				GUI.EndScrollView();
				GUI.skin = skinrest;

				if(GUI.Button(new Rect(((groupwidth*0.5f) - (5+145)), (maxheight*0.5f) + 160, 145, 60),LanguageManager.GetText("SettingsInvite"))){
					inviteTime = Time.time;
					GUIQuabetix.instance.Invite();
				}


				if (GUI.Button (new Rect ((groupwidth * 0.5f) + 5, (maxheight * 0.5f) + 160, 145, 60), LanguageManager.GetText("SettingsLogout"))) StartCoroutine (GUIQuabetix.instance.Logout ());
				
			}else{

				// While an invitation is pending, the view is pinned to the middle panel on every
				// pass.
				settingsGroup = 1;

				GUI.skin = skinImage;
				GUI.Box (new Rect ((groupwidth * 0.5f) - 150, (maxheight*0.5f) - 80, 300, 240) , "");
				GUI.skin = skinrest;
				GUI.Label (new Rect ((groupwidth * 0.5f) - 120, (maxheight*0.5f) - 60, 240, 200), GUIQuabetix.msgstring);

				// An empty invited with a set invitedby means an incoming invitation, which gets
				// Yes and No buttons; otherwise this player sent the invitation and gets Cancel.
				if(GUIQuabetix.invited == string.Empty){

					if(GUI.Button(new Rect((groupwidth * 0.5f) - 100, (maxheight*0.5f) + 80, 95, 60),LanguageManager.GetText("Yes") )  ){
						StartCoroutine(GUIQuabetix.instance.SendMsg(GUIQuabetix.protocol + " Invitation accepted from "+GUIQuabetix.username+" to "+GUIQuabetix.invitedby));
						// Finds the invited game's name in GUIQuabetix.Games and takes its index
						// as the local game; if nothing matches, selectionGame is left unchanged.
						for(x=0;x<GUIQuabetix.Games.Length;x++){
							if(GUIQuabetix.tempgame == GUIQuabetix.Games[x]) selectionGame = x;
						}
						GUIQuabetix.opponent = GUIQuabetix.invitedby;
						GUIQuabetix.msgstring = LanguageManager.GetText("ConnectingPleaseWait");
						// Setting invited makes later passes take the Cancel branch while the
						// connection proceeds.
						GUIQuabetix.invited = GUIQuabetix.username;
						GUIQuabetix.hidesome = true;

						StartCoroutine(GUIQuabetix.instance.Gotoplay(2));
					}
					if(GUI.Button(new Rect((groupwidth * 0.5f) + 5, (maxheight*0.5f) + 80, 95, 60),LanguageManager.GetText("No") )  ){
						StartCoroutine(GUIQuabetix.instance.SendMsg(GUIQuabetix.protocol + " Invitation denied from "+GUIQuabetix.username+" to "+GUIQuabetix.invitedby));
						GUIQuabetix.msgstring = string.Empty;
						// Clearing invitedby, with invited already empty, returns the panel to the
						// friends list.
						GUIQuabetix.invitedby = string.Empty;
					}
				}else{

					if(GUI.Button(new Rect((groupwidth * 0.5f) - 60, (maxheight*0.5f) + 80, 120, 60),LanguageManager.GetText("Cancel"))  ){
						StartCoroutine(GUIQuabetix.instance.SendMsg(GUIQuabetix.protocol + " Invitation cancelled from "+GUIQuabetix.username+" to "+GUIQuabetix.invited));
						GUIQuabetix.msgstring = string.Empty;
						// Both names are cleared, so the next pass shows the friends list again.
						GUIQuabetix.invited = string.Empty;
						GUIQuabetix.invitedby = string.Empty;
					}

				}
			}
		}

			// The options below belong to the right panel and are drawn in every mode.
			reflective = !GUI.Toggle(new Rect((groupwidth * 0.5f) + 540, (maxheight*0.5f) - 80, 300,60), !reflective, " "+LanguageManager.GetText("FasterRender"));
			effects = GUI.Toggle(new Rect((groupwidth * 0.5f) + 540, (maxheight*0.5f) + 0, 300,60), effects, " "+LanguageManager.GetText("BouncingLight"));
		
			// The target-score slider appears only outside practice and only for games 2 and 3.
			// The label is drawn before the slider, so it shows the value from before this event's
			// slider change.
			if(selectionMode>0) if(selectionGame==2 || selectionGame==3){
				GUI.Label(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) + 140, 300,40), LanguageManager.GetText("Target Score")+" "+targetcount);
				caromcount = (int)GUI.HorizontalSlider(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) + 180, 200,40),caromcount, 2,50);
				targetcount = caromcount;
			}

			GUI.Label(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) -100, 300,40), LanguageManager.GetText("Sounds Volume"));
			// All three volumes are kept in the 0 to 1 range by their sliders.
			volumeFX = GUI.HorizontalSlider(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) -60, 200,40),volumeFX, 0.0f,1.0f);
			GUI.Label(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) -20, 300,40), LanguageManager.GetText("Music Volume"));
			volumeBG = GUI.HorizontalSlider(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) +20, 200,40),volumeBG, 0.0f,1.0f);
			GUI.Label(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) +60, 300,40), LanguageManager.GetText("Narrator Volume"));
			volumeNT = GUI.HorizontalSlider(new Rect((groupwidth * 0.5f) + 840, (maxheight*0.5f) +100, 200,40),volumeNT, 0.0f,1.0f);

		// Controls after this point are outside the sliding group, so the header, arrows, update
		// button and flags stay fixed on screen.
		GUI.EndGroup();

		if(settingsGroup == 0){
			
			GUI.skin = skinArrowLeft;
			// On the first panel the left arrow is drawn disabled and does nothing.
			GUI.enabled = false;
			if(GUI.Button(new Rect(maxwidth/2-180,100,60,60),"")){
				
			}
			GUI.enabled = true;
			GUI.skin = skinrest;
			
			// Font size and alignment are saved and restored because they change the shared
			// skinrest label style, which every later label uses.
			previousSkinFontSize = GUI.skin.label.fontSize;
			previousSkinAlignment = GUI.skin.label.alignment;
			
			GUI.skin.label.fontSize = 24;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(maxwidth/2-300, 100, 600, 60 ), LanguageManager.GetText("SettingsStyle"));
			
			GUI.skin.label.fontSize = previousSkinFontSize;
			GUI.skin.label.alignment = previousSkinAlignment;
			
			GUI.skin = skinArrowRight;
			// Only settingsGroup changes here; Update starts the slide on the next frame.
			if(GUI.Button(new Rect(maxwidth/2+120,100,60,60),"")) settingsGroup++;
			
		}

		if(settingsGroup == 1){

			textLabel = LanguageManager.GetText("SettingsPlayMode");

			GUI.skin = skinArrowLeft;
			if(GUI.Button(new Rect(maxwidth/2-180,100,60,60),"")) settingsGroup--;
			GUI.skin = skinrest;

			previousSkinFontSize = GUI.skin.label.fontSize;
			previousSkinAlignment = GUI.skin.label.alignment;
			
			GUI.skin.label.fontSize = 24;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(maxwidth/2-300, 100, 600, 60), LanguageManager.GetText("SettingsPlayMode"));
			
			GUI.skin.label.fontSize = previousSkinFontSize;
			GUI.skin.label.alignment = previousSkinAlignment;

			GUI.skin = skinArrowRight;
			if(GUI.Button(new Rect(maxwidth/2+120,100,60,60),"")) settingsGroup++;

		}
		

		if(settingsGroup == 2){

			GUI.skin = skinArrowLeft;
			if(GUI.Button(new Rect(maxwidth/2-180,100,60,60),"")) settingsGroup--;
			GUI.skin = skinrest;
			
			previousSkinFontSize = GUI.skin.label.fontSize;
			previousSkinAlignment = GUI.skin.label.alignment;
			
			GUI.skin.label.fontSize = 24;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(maxwidth/2-300, 100, 600, 60), LanguageManager.GetText("SettingsOptions"));
			
			GUI.skin.label.fontSize = previousSkinFontSize;
			GUI.skin.label.alignment = previousSkinAlignment;

			GUI.skin = skinArrowRight;
			// On the last panel the right arrow is drawn disabled and does nothing.
			GUI.enabled = false;
			if(GUI.Button(new Rect(maxwidth/2+120,100,60,60),"")){
				
			}
			GUI.enabled = true;
			
		}

		GUI.skin = skinrest;

		// Shown only when the published major version differs from the running one,
		// GUIAbout.unibill is false and the platform is not mobile. Each desktop platform opens
		// its own download; Linux runs xdg-open through Boo.Lang.Builtins.shell.
		if(PlayIntroSound.publmayorversion != PlayIntroSound.mayorversion && !GUIAbout.unibill && !PlayIntroSound.isMobile){
			if(GUI.Button(new Rect((maxwidth*0.5f) - 120, maxheight-140, 240, 60),"Download New Version")){
				if(Application.platform == RuntimePlatform.OSXPlayer) Application.OpenURL("http://www.cuesports.example/Billiards/downloads/MacOSX/Billiards.zip");
				if(Application.platform == RuntimePlatform.WindowsPlayer) Application.OpenURL("http://www.cuesports.example/Billiards/downloads/Windows/Billiards.zip");
				if(Application.platform == RuntimePlatform.LinuxPlayer) Boo.Lang.Builtins.shell ("xdg-open", "http://www.cuesports.example/Billiards/downloads/Linux/Billiards.zip");
			}
		}

		// Twelve one-cell grids use the same base-index trick as the game list, so defaultLanguage
		// stays in 0 to 11. Example: with language 5 only the sixth grid gets 0 and is
		// highlighted. skinFlags must hold at least 12 skins.
		GUI.skin = skinFlags[0];
		defaultLanguage = GUI.SelectionGrid (new Rect (maxwidth/2-360, maxheight-60, 60,60), defaultLanguage, new string[]{""}, 1);
		GUI.skin = skinFlags[1];
		defaultLanguage = 1+GUI.SelectionGrid (new Rect (maxwidth/2-300, maxheight-60, 60,60),defaultLanguage-1, new string[]{""}, 1);
		GUI.skin = skinFlags[2];
		defaultLanguage = 2+GUI.SelectionGrid (new Rect (maxwidth/2-240, maxheight-60, 60,60),defaultLanguage-2, new string[]{""}, 1);
		GUI.skin = skinFlags[3];
		defaultLanguage = 3+GUI.SelectionGrid (new Rect (maxwidth/2-180, maxheight-60, 60,60),defaultLanguage-3, new string[]{""}, 1);
		GUI.skin = skinFlags[4];
		defaultLanguage = 4+GUI.SelectionGrid (new Rect (maxwidth/2-120, maxheight-60, 60,60),defaultLanguage-4 ,new string[]{""}, 1);
		GUI.skin = skinFlags[5];
		defaultLanguage = 5+GUI.SelectionGrid (new Rect (maxwidth/2-60, maxheight-60, 60,60),defaultLanguage-5 ,new string[]{""}, 1);
		GUI.skin = skinFlags[6];
		defaultLanguage = 6+GUI.SelectionGrid (new Rect (maxwidth/2-0, maxheight-60, 60,60),defaultLanguage-6 ,new string[]{""}, 1);
		GUI.skin = skinFlags[7];
		defaultLanguage = 7+GUI.SelectionGrid (new Rect (maxwidth/2+60, maxheight-60, 60,60),defaultLanguage-7 ,new string[]{""}, 1);
		GUI.skin = skinFlags[8];
		defaultLanguage = 8+GUI.SelectionGrid (new Rect (maxwidth/2+120, maxheight-60, 60,60),defaultLanguage-8 ,new string[]{""}, 1);
		GUI.skin = skinFlags[9];
		defaultLanguage = 9+GUI.SelectionGrid (new Rect (maxwidth/2+180, maxheight-60, 60,60),defaultLanguage-9 ,new string[]{""}, 1);
		GUI.skin = skinFlags[10];
		defaultLanguage = 10+GUI.SelectionGrid (new Rect (maxwidth/2+240, maxheight-60, 60,60),defaultLanguage-10 ,new string[]{""}, 1);
		GUI.skin = skinFlags[11];
		defaultLanguage = 11+GUI.SelectionGrid (new Rect (maxwidth/2+300, maxheight-60, 60,60),defaultLanguage-11 ,new string[]{""}, 1);

		// A new flag choice starts loading that language and then fixes the player names.
		if(defaultLanguage != prevLang){
			StartCoroutine(LanguageManager.LoadLanguage(defaultLanguage));
			StartCoroutine(DelayedPlayer());
		}
		prevLang = defaultLanguage;
	}

	public GUISkin[] skinFlags;
	[System.NonSerialized]
	static public int defaultLanguage;
	[System.NonSerialized]
	static public string langsVersions;
	int prevLang;

	/// <summary>
	/// Waits two frames after LoadLanguage is started before calling GetText. If loading takes
	/// longer, the names get text from whichever language is loaded at that moment.
	/// </summary>
	IEnumerator DelayedPlayer(){

		yield return null;
		yield return null;

		// Line breaks are stripped first so that the exact comparisons below can match.
		player1 = player1.Replace("\n",string.Empty);
		player1 = player1.Replace("\r",string.Empty);
		player2 = player2.Replace("\n",string.Empty);
		player2 = player2.Replace("\r",string.Empty);
		
		// A name is replaced only if it still equals one of the built-in default names in the
		// listed languages. Names the player typed are kept.
		if(player1 == "Player 1" || player1 == "플레이어 1" || player1 == "िखलाड़ी 1" || player1 == "١ ﺐﻋﻼﻟا" || player1 == "Jugador 1" || player1 == "Spieler 1" || player1 == "Joueur 1" || player1 == "Giocatore 1" || player1 == "Jogador 1" || player1 == "玩家 1" || player1 == "プレイヤ 1" || player1 == "Игрок 1") player1 = LanguageManager.GetText("Player 1");
		if(player2 == "Player 2" || player2 == "플레이어 2" || player2 == "िखलाड़ी 2" || player2 == "٢ ﺐﻋﻼﻟا" || player2 == "Jugador 2" || player2 == "Spieler 2" || player2 == "Joueur 2" || player2 == "Giocatore 2" || player2 == "Jogador 2" || player2 == "玩家 2" || player2 == "プレイヤ 2" || player2 == "Игрок 2") player2 = LanguageManager.GetText("Player 2");

	}

}
