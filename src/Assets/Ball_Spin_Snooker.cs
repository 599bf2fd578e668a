/*
 * Lets the player set cue-ball spin by dragging a spin widget or using Ctrl/Command with the arrow
 * keys, and toggles a massé mode that tints a shared material. Update runs every frame: it
 * snapshots ball positions when asked, works out from the shared motion values whether all balls
 * have stopped, and applies input only while they have. In networked mode 2, Start launches
 * Beacon, which starts a Beam poll every two seconds. Each Beam checks that the opponent is still
 * present, applies remote ball positions, and relays chat or stop messages. Static fields carry
 * shot state that other scripts read and write.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Ball0 to Ball21 must be assigned in the Inspector, because AllStopped, InitRack and Start read
/// every one of them without null checks.
/// </summary>
[System.Serializable]
public class Ball_Spin_Snooker : MonoBehaviour
{
	public Material BallColor;
	public GameObject[] Balls;
	public GameObject Ball0,Ball1,Ball2,Ball3,Ball4,Ball5,Ball6,Ball7,Ball8,Ball9,Ball10,Ball11,Ball12,Ball13,Ball14,Ball15,Ball16,Ball17,Ball18,Ball19,Ball20,Ball21;
	public GameObject bigSpinBall;
	public GameObject bigSpinDot;
	/// <summary>
	/// Holds last frame's local rotation, which Update compares against to detect when the cue
	/// ball's rotation has been reset to zero.
	/// </summary>
	public Vector3 prevRotation;
	/// <summary>
	/// Counts consecutive polls in which the opponent was missing from the room list. It is reset
	/// to 0 as soon as the opponent is found again.
	/// </summary>
	private int disconncounter;
	
	/// <summary>
	/// Static flags below are shared by every instance and by other scripts, and NonSerialized
	/// keeps them out of saved scene data.
	/// </summary>
	[System.NonSerialized]
	public static bool Masse;
	
	[System.NonSerialized]
	public static bool allballsin;

	[System.NonSerialized]
	public static bool allredsin;

	[System.NonSerialized]
	public static int firsthit;

	[System.NonSerialized]
	public static bool goodshot;

	[System.NonSerialized]
	public static bool lastred;

	[System.NonSerialized]
	public static bool playinitrack;

	[System.NonSerialized]
	public static bool playsound;

	/// <summary>
	/// Screen-relative centre of the spin widget, given as fractions that OnMouseDrag multiplies by
	/// the screen width and height.
	/// </summary>
	[System.NonSerialized]
	public static Vector3 spinballposition;

	/// <summary>
	/// Snapshot of all 22 ball positions taken by InitRack, indexed like Balls.
	/// </summary>
	[System.NonSerialized]
	public static Vector3[] temppos;

	[System.NonSerialized]
	public static bool allstopped=true;

	[System.NonSerialized]
	public static bool redballs=true;

	/// <summary>
	/// Play counts as moving when any ball is at height 3 or higher and its shared motion value is
	/// at least 0.5. A ball below that height is ignored whatever its motion value.
	/// </summary>
	public virtual void AllStopped (){
		if((Ball0.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[0]>=0.5)||
			(Ball1.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[1]>=0.5)||
			(Ball2.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[2]>=0.5)||
			(Ball3.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[3]>=0.5)||
			(Ball4.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[4]>=0.5)||
			(Ball5.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[5]>=0.5)||
			(Ball6.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[6]>=0.5)||
			(Ball7.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[7]>=0.5)||
			(Ball8.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[8]>=0.5)||
			(Ball9.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[9]>=0.5)||
			(Ball10.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[10]>=0.5)||
			(Ball11.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[11]>=0.5)||
			(Ball12.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[12]>=0.5)||
			(Ball13.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[13]>=0.5)||
			(Ball14.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[14]>=0.5)||
			(Ball15.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[15]>=0.5)||
			(Ball16.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[16]>=0.5)||
			(Ball17.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[17]>=0.5)||
			(Ball18.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[18]>=0.5)||
			(Ball19.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[19]>=0.5)||
			(Ball20.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[20]>=0.5)||
			(Ball21.transform.position.y>=3&&Ball_Control_Snooker.ballmotion[21]>=0.5)){
			allstopped=false;
		}else{
			allstopped=true;
		}
	}

	public virtual void InitRack (){
		// A new array is allocated on every snapshot, so a reader holding the old array keeps the
		// old positions.
		temppos=new Vector3[22];
		temppos[0]=Ball0.transform.position;
		temppos[1]=Ball1.transform.position;
		temppos[2]=Ball2.transform.position;
		temppos[3]=Ball3.transform.position;
		temppos[4]=Ball4.transform.position;
		temppos[5]=Ball5.transform.position;
		temppos[6]=Ball6.transform.position;
		temppos[7]=Ball7.transform.position;
		temppos[8]=Ball8.transform.position;
		temppos[9]=Ball9.transform.position;
		temppos[10]=Ball10.transform.position;
		temppos[11]=Ball11.transform.position;
		temppos[12]=Ball12.transform.position;
		temppos[13]=Ball13.transform.position;
		temppos[14]=Ball14.transform.position;
		temppos[15]=Ball15.transform.position;
		temppos[16]=Ball16.transform.position;
		temppos[17]=Ball17.transform.position;
		temppos[18]=Ball18.transform.position;
		temppos[19]=Ball19.transform.position;
		temppos[20]=Ball20.transform.position;
		temppos[21]=Ball21.transform.position;
	}

	public virtual void OnMouseDrag (){
		// Spin can be changed only while every ball is at rest.
		if(allstopped){
			float newX=Input.mousePosition.x-Screen.width*spinballposition.x;
			float newY=Input.mousePosition.y-Screen.height*spinballposition.y;
      		// Limits the drag offset to a 60-pixel radius. For example, an offset of (80,60) has
      		// length 100, so it is scaled to (48,36), which gives a yaw of -48 and a pitch of 36
      		// degrees.
      		if(new Vector2(newX,newY).magnitude>60){
      			Vector2 clamped=new Vector2(newX,newY).normalized*60;
      			newX=clamped.x;
      			newY=clamped.y;
      		}
			// Horizontal drag sets yaw with the sign flipped, and vertical drag sets pitch
			// directly, both in degrees.
			float angle=-newX;
			Vector3 euler=transform.localEulerAngles;
			euler.y=angle;
			transform.localEulerAngles=euler;
			angle=newY;
			euler=transform.localEulerAngles;
			euler.x=angle;
			transform.localEulerAngles=euler;
		}
	}

	public virtual void Start (){
		// The array order must match the Ball0..Ball21 fields, because network messages address
		// balls by this index.
		Balls=new GameObject[]{Ball0, Ball1, Ball2, Ball3, Ball4, Ball5, Ball6, Ball7, Ball8, Ball9, Ball10, Ball11, Ball12, Ball13, Ball14, Ball15, Ball16, Ball17, Ball18, Ball19, Ball20, Ball21};
		// Game-level flags are cleared only on a restart. The per-shot flags after this block are
		// cleared every time the component starts.
		if(GUINavegation.gamestate=="RESTART"){
			Masse=false;
			redballs=true;
			allredsin=false;
			allballsin=false;
			if((GUISettings.selectionMode==2)&&(GUIQuabetix.loggedin)){
				StartCoroutine(Beacon());
			}
		}
		allstopped=true;
		playsound=false;
		goodshot=false;
		firsthit=0;
		lastred=false;
	}

	public virtual void Update (){
		// Another script raises playinitrack to request a snapshot, and lowering it here limits
		// the request to one snapshot.
		if(playinitrack){
			InitRack();
			playinitrack=false;
		}
		// Refreshed every frame before input handling, so the checks below see the current stopped
		// state.
		AllStopped();
		if(playsound){
			// The volume is read from the settings each time the sound plays, so changes apply to
			// the next sound.
			GetComponent<AudioSource>().volume=GUISettings.volumeFX;
			GetComponent<AudioSource>().Play();
			playsound=false;
		}
		if(Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl)||Input.GetKey(KeyCode.LeftApple)||Input.GetKey(KeyCode.RightApple)){
			if(Input.GetKey("down")){       
				float angle=transform.localEulerAngles.x;
				// Unity reports angles from 0 to 360, so values above 180 are shifted into the
				// -180..180 range before stepping. For example, 350 becomes -10 and is stepped
				// down to -11.
				if(angle>180) angle=angle-360;
				Vector3 euler=transform.localEulerAngles;
				euler.x=angle-1;
				transform.localEulerAngles=euler;
				// Clamps pitch at -60 after the step, so holding the key stops at the limit.
				if(angle-1<-60){
					euler=transform.localEulerAngles;
					euler.x=-60;
					transform.localEulerAngles=euler;
				}
			}
			if(Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl)||Input.GetKey(KeyCode.LeftApple)||Input.GetKey(KeyCode.RightApple)){
				if(Input.GetKey("up")){
					float angle=transform.localEulerAngles.x;
					if(angle>180) angle=angle-360;
					Vector3 euler=transform.localEulerAngles;
					euler.x=angle+1;
					transform.localEulerAngles=euler;
					if(angle+1>60){
						euler=transform.localEulerAngles;
						euler.x=60;
						transform.localEulerAngles=euler;
					}
				}
			}
			if(Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl)||Input.GetKey(KeyCode.LeftApple)||Input.GetKey(KeyCode.RightApple)){
				if(Input.GetKey("right")){
					// The right arrow lowers yaw and the left arrow raises it, each by one degree
					// per frame within ±60.
					float angle=transform.localEulerAngles.y;
					if(angle>180) angle=angle-360;
					Vector3 euler=transform.localEulerAngles;
					euler.y=angle-1;
					transform.localEulerAngles=euler;
					if(angle-1<-60){
						euler=transform.localEulerAngles;
						euler.y=-60;
						transform.localEulerAngles=euler;
					}
				}
			}
			if(Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl)||Input.GetKey(KeyCode.LeftApple)||Input.GetKey(KeyCode.RightApple)){
				if(Input.GetKey("left")){
					float angle=transform.localEulerAngles.y;
					if(angle>180) angle=angle-360;
					Vector3 euler=transform.localEulerAngles;
					euler.y=angle+1;
					transform.localEulerAngles=euler;
					if(angle+1>60){
						euler=transform.localEulerAngles;
						euler.y=60;
						transform.localEulerAngles=euler;
					}
				}
			}
		}
		// The widget is opened only on a single-touch press within 0.2 world units of the cue
		// ball. On mobile, Unity maps the first touch to mouse button 0.
		if(Input.GetMouseButtonDown(0)&&Input.touchCount==1){
			float distance;
			distance=touchDistance(Input.mousePosition,transform.position);
			if(distance<.2){
				// Modes below 2 always allow input. Mode 2 allows it only on this client's turn.
				if((GUISettings.selectionMode<2)||(GUISettings.selectionMode==2&&GUISettings.myturn==GUINavegation.currentplayer)){
					// A second tap while the widget is already open, or while the white ball is
					// grabbed, toggles massé instead of opening the widget.
					if(!(bigSpinBall.active)&&!(CameraControl.whitegrabbed)){
						bigSpinBall.active=true;
						bigSpinDot.active=true;
						CameraControl.cameraRotable=false;
					}else{
						Masse=!(Masse);
					}
				}
			}
		}
		// Any ball movement closes the widget, so spin cannot be changed mid-shot.
		if(!(allstopped)){
			bigSpinBall.active=false;
		}
		if(bigSpinBall.active){
			transform.localEulerAngles=bigSpinBall.transform.localEulerAngles;
		}
		if((prevRotation!=Vector3.zero)&&(transform.localEulerAngles==Vector3.zero)){
			bigSpinBall.transform.localEulerAngles=Vector3.zero;
		}
		prevRotation=transform.localEulerAngles;
		// The M key is ignored while chat is open, so typing an "m" into chat does not toggle
		// massé.
		if(Input.GetKeyDown("m")&&!(GUINavegation.showchat)){
			Masse=!(Masse);
		}
		if(Masse==true){
			// BallColor is a material asset, so the tint shows on everything that uses that
			// material.
			BallColor.SetColor("_Color",new Color(0.7f,0.7f,0.1f,1));
		}else{
			BallColor.SetColor("_Color",new Color(1,1,1,1));
		}
	}

	/// <summary>
	/// Casts the screen point onto a plane through objectPos whose normal points from the world
	/// origin toward the camera. If the ray misses the plane, Vector3.zero is returned.
	/// </summary>
	public virtual Vector3 touchPosition (Vector3 touchPos, Vector3 objectPos){
		Ray touchRay;
		Plane touchPlane;
		float touchDist;
		Vector3 touch=Vector3.zero;
		touchRay=Camera.main.ScreenPointToRay(touchPos);
		touchPlane=new Plane(Camera.main.gameObject.transform.position/Camera.main.gameObject.transform.position.magnitude,objectPos);
		touchDist=0;
		if(touchPlane.Raycast(touchRay,out touchDist)){
			touch=touchRay.GetPoint(touchDist);
		}
		return touch;
	}

	/// <summary>
	/// If the plane is missed, the result is objectPos's distance from the origin rather than a
	/// distance to the touch.
	/// </summary>
	public virtual float touchDistance (Vector3 touchPos, Vector3 objectPos){
		Vector3 touch;
		touch=touchPosition(touchPos,objectPos);
		return (objectPos-touch).magnitude;
	}

	/***********Networking***********/

	public virtual System.Collections.IEnumerator Beacon() {
		// Each Beam is started without waiting for it to finish, so a reply slower than two
		// seconds can overlap the next poll.
		while (GUIQuabetix.loggedin) {
			StartCoroutine(Beam());
			yield return new WaitForSeconds(2);
		}
	}

	public virtual System.Collections.IEnumerator Beam() {
		{
			WWWForm form = new WWWForm();
			form.AddField("ajx_user", GUIQuabetix.userid);
			form.AddField("ajx_name", GUIQuabetix.status + GUIQuabetix.username);
			form.AddField("ajx_last", GUIQuabetix.lastID);
			form.AddField("ajx_zone", 0);
			// Both this request and SendMsg send the same fixed value here.
			form.AddField("rnd", 36843314);
			WWW hs_get = new WWW(GUIQuabetix.servername + "aroom.php", form);
			yield return hs_get;
			if (!(System.String.IsNullOrEmpty(hs_get.error))) {
				GUINavegation.chatLog = GUINavegation.chatLog + "\nGame Room Error: " + hs_get.error;
				GUINavegation.chatLog = GUINavegation.chatLog + "\nYou may experience problems";
				GUINavegation.showchat = true;
				yield return new WaitForSeconds(2);
			} else {
				string texto;
				texto = hs_get.text;
				// The reply is split on "^" into three parts: a new lastID, a message list, and a
				// room list. A trailing "|" is appended to each list so that every list ends with
				// a terminator.
				GUIQuabetix.lastID = texto.Substring(0, texto.IndexOf("^"));
				texto = texto.Substring(texto.IndexOf("^") + 1);
				string peoplelist;
				peoplelist = texto.Substring(0, texto.IndexOf("^")) + "|";
				texto = texto.Substring(texto.IndexOf("^") + 1) + "|";
				UnityScript.Lang.Array people;
				people = new UnityScript.Lang.Array();
				// Each room entry runs up to "|". The text before its first "*" is kept unless it
				// contains a fixed substring, checked without regard to case. For example,
				// "12#bob*x|" adds "12#bob".
				while (texto.Length > 1) {
					if (!(texto.Substring(0, texto.IndexOf("*")).ToLower().IndexOf("quabetix") >= 0)) {
						people.Push(texto.Substring(0, texto.IndexOf("*")));
					}
					texto = texto.Substring(texto.IndexOf("|") + 1);
				}
				bool isinlist;
				isinlist = false;
				if (people.length > 0) {
					string name;
					string nid;
					int i;
					string str;
					name = System.String.Empty;
					nid = System.String.Empty;
					for (i = 0; i < people.length; i++) {
						str = (string)people[i];
						// Splits each kept entry into an id before "#" and a name after it. Only
						// the name is compared with the opponent.
						nid = str.Substring(0, str.IndexOf("#"));
						name = str.Substring(str.IndexOf("#") + 1);
						if (GUIQuabetix.opponent == name) {
							isinlist = true;
						}
					}
				}
				if (!(isinlist)) {
					disconncounter = disconncounter + 1;
					// Disconnects on the fourth missed poll in a row, which is about eight seconds
					// at the two-second beacon interval.
					if (disconncounter > 3) {
						GUINavegation.chatLog = GUINavegation.chatLog + "\n" + GUIQuabetix.opponent + " is not online. Disconnecting...";
						GUINavegation.showchat = true;
						yield return new WaitForSeconds(2);
						StartCoroutine(Logout());
						GUINavegation.showchat = false;
						GUISettings.selectionMode = 0;
					}
				} else {
					disconncounter = 0;
				}
				while (peoplelist.Length > 1) {
					string sender;
					// Each message reads as sender*…#to*content|. The recipient is the text
					// between "#" and the next "*", and content runs up to "|".
					sender = peoplelist.Substring(0, peoplelist.IndexOf("*"));
					peoplelist = peoplelist.Substring(peoplelist.IndexOf("*") + 1);
					string to;
					to = peoplelist.Substring(peoplelist.IndexOf("#") + 1, peoplelist.IndexOf("*") - peoplelist.IndexOf("#") - 1);
					peoplelist = peoplelist.Substring(peoplelist.IndexOf("*") + 1);
					string content;
					content = peoplelist.Substring(0, peoplelist.IndexOf("|"));
					peoplelist = peoplelist.Substring(peoplelist.IndexOf("|") + 1);
					string[] acontent;
					acontent = content.Split(new System.Char[] {' '});
					// Position messages need at least 17 space-separated tokens. Token 7 is the
					// ball index, tokens 9 to 11 are the position, and tokens 13 to 16 are the
					// quaternion x, y, z and w.
					if (to == GUIQuabetix.opponent && content.IndexOf("Ball position from " + GUIQuabetix.opponent + " to " + GUIQuabetix.username) > -1 && acontent.Length > 16) {
						int ballindex = UnityScript.Lang.UnityBuiltins.parseInt(acontent[7]);
						// Out-of-range indices are ignored, so a malformed index cannot move a
						// ball outside the array.
						if (ballindex >= 0 && ballindex < Balls.Length) {
							Balls[ballindex].transform.position = new Vector3(UnityScript.Lang.UnityBuiltins.parseFloat(acontent[9]), UnityScript.Lang.UnityBuiltins.parseFloat(acontent[10]), UnityScript.Lang.UnityBuiltins.parseFloat(acontent[11]));
							Balls[ballindex].transform.rotation = new Quaternion(UnityScript.Lang.UnityBuiltins.parseFloat(acontent[13]), UnityScript.Lang.UnityBuiltins.parseFloat(acontent[14]), UnityScript.Lang.UnityBuiltins.parseFloat(acontent[15]), UnityScript.Lang.UnityBuiltins.parseFloat(acontent[16]));
						}
					}
					if (to == GUIQuabetix.opponent && content.IndexOf("Stop Game from " + GUIQuabetix.opponent + " to " + GUIQuabetix.username) > -1) {
						GUINavegation.chatLog = GUINavegation.chatLog + "\nGame terminated by " + GUIQuabetix.opponent + " \nDisconnecting...";
						GUINavegation.messagenabler = false;
						GUINavegation.showchat = true;
						yield return new WaitForSeconds(2);
						StartCoroutine(Logout());
						GUINavegation.showchat = false;
						GUISettings.selectionMode = 0;
					}
					if (to == GUIQuabetix.opponent && content.IndexOf("Send Message from " + GUIQuabetix.opponent + " to " + GUIQuabetix.username) > -1) {
						// The opponent's name is padded or cut to exactly 8 characters, so "Al"
						// shows as "Al      ". The text shown is whatever follows the first colon.
						GUINavegation.chatLog = GUINavegation.chatLog + "\n" + (GUIQuabetix.opponent + "        ").Substring(0, 8) + ": " + content.Substring(content.IndexOf(":") + 1);
						GUINavegation.showchat = true;
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator Logout() {
		// Login state is cleared after the request completes, whether or not it failed. An error
		// is only printed to the console.
		WWW hs_out = new WWW(GUIQuabetix.servername + "login.php?blab_name=" + GUIQuabetix.username);
		yield return hs_out;
		if (!(System.String.IsNullOrEmpty(hs_out.error))) {
			print("Error: " + hs_out.error);
		}
		GUISettings.disabled = false;
		GUIQuabetix.loggedin = false;
	}

	/// <summary>
	/// Posts msg as a chat line with the same identity fields as Beam. A failure is written to the
	/// chat log and opens the chat, but the message is not resent.
	/// </summary>
	public virtual System.Collections.IEnumerator SendMsg (System.String msg){
		WWWForm form=new WWWForm();
		form.AddField("ajx_user",GUIQuabetix.userid);
		form.AddField("ajx_name",GUIQuabetix.status + GUIQuabetix.username);
		form.AddField("ajx_last",GUIQuabetix.lastID);
		form.AddField("ajx_zone",0);
		form.AddField("rnd",36843314);
		form.AddField("ajx_line",msg);
		form.AddField("ajx_lbiu","000");
		form.AddField("ajx_lclr",0);
		WWW hs_send=new WWW(GUIQuabetix.servername + "aroom.php",form);
		yield return hs_send;
		if(!(System.String.IsNullOrEmpty(hs_send.error))){
			GUINavegation.chatLog=GUINavegation.chatLog + "\nMessage Error: " + hs_send.error;
			GUINavegation.showchat=true;
		}
	}
}
