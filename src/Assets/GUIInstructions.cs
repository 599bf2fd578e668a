/*
 * Shows the localized instructions in a centered scroll box. Start joins the texts once, using
 * mobile variants for the first two, and measures their height; OnGUI draws the box each frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIInstructions : MonoBehaviour
{
public GUIStyle CustomTextBox;
public GUISkin skinrest;
private string instructions;
private string translations;
private int textheight;
private float maxheight;
private float maxwidth;
private Vector2 scrollViewVector = Vector2.zero;
public void Start()
{
	if (PlayIntroSound.isMobile)	translations= LanguageManager.GetText("Instructions1m") +"\n\n"+LanguageManager.GetText("Instructions2m");
	else	translations= LanguageManager.GetText("Instructions1")+"\n\n"+LanguageManager.GetText("Instructions2");
	
	translations = translations + "\n\n"+LanguageManager.GetText("Instructions3")+"\n\n"+LanguageManager.GetText("Instructions4")+"\n\n"+
	LanguageManager.GetText("Instructions5")+	"\n\n"+LanguageManager.GetText("Instructions6")+	"\n\n"+LanguageManager.GetText("Instructions7");
	GUIContent content = new GUIContent(translations);
	// Measured at width 950, the same width as the label and scroll content, so the scroll range
	// matches the text.
	textheight=(int)CustomTextBox.CalcHeight(content, 950);
}

public void OnGUI () 
{
maxwidth=Screen.width;
maxheight=Screen.height;
if(Screen.width<GUISettings.widthLimit || PlayIntroSound.isMobile)
{
// Scales by Screen.width/widthLimit; with an 800-pixel screen and a limit of 1000, the factor is
// 0.8 and the layout uses a virtual width of 1000 and a proportionally scaled height.
GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, Vector3.up),  new Vector3(1.0f*Screen.width/GUISettings.widthLimit, 1.0f*Screen.width/GUISettings.widthLimit, 1));
 maxwidth=GUISettings.widthLimit;
 maxheight=(GUISettings.widthLimit*Screen.height)/(Screen.width);
}
instructions=translations;
GUI.skin = skinrest;
// The 1000x440 view is centered, and taller text scrolls.
scrollViewVector = GUI.BeginScrollView(new Rect((maxwidth /2)-500,(maxheight/2)-220,1000,440), scrollViewVector, new Rect(0, 0,950, textheight)); 
// Language index 10 is right-aligned.
if(GUISettings.defaultLanguage==10) CustomTextBox.alignment=TextAnchor.UpperRight;
else CustomTextBox.alignment=TextAnchor.UpperLeft;
GUI.Label(new Rect(0,0,950, textheight), instructions,CustomTextBox);
GUI.EndScrollView(); 
}
}
