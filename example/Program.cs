// The start: plays the Unity player's part. Builds the scenes with the values the scripts read (blank art),
// runs frames and takes commands on standard input: see README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// Gives every empty skin, style, texture and material field of a script a blank one.
	static T Fill<T>(T script) where T : Component
	{
		// GetFields with no flags visits only public fields, and only those still null are filled,
		// so values set by the script itself are kept.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(script) == null))
		{
			// A null GUISkin array gets twelve blank skins, so indexes 0 to 11 can be read.
			if (f.FieldType == typeof(GUISkin[])) f.SetValue(script, Enumerable.Range(0, 12).Select(i => new GUISkin()).ToArray());
			else if (f.FieldType == typeof(GUISkin) || f.FieldType == typeof(GUIStyle) || f.FieldType == typeof(RenderTexture) || f.FieldType == typeof(Material))
				f.SetValue(script, Activator.CreateInstance(f.FieldType));
		}
		return script;
	}

	public static void Build(string name)
	{
		// All of a scene's scripts sit on one object named after the scene; an unknown name gives
		// that object with no components.
		GameObject scene = new GameObject(name);
		if (name == "Intro")
		{
			scene.AddComponent<AudioSource>();
			// Intro starts as a Generic build; IntroTests sets another store on this component
			// after Host.Start and before the first frame.
			Fill(scene.AddComponent<PlayIntroSound>()).appStore = AppStore.Generic;
			scene.AddComponent<LanguageManager>();
		}
		if (name == "Settings")
		{
			Fill(scene.AddComponent<GUISettings>());
			scene.AddComponent<GUIQuabetix>();
			scene.AddComponent<LanguageManager>();
		}
		if (name == "Instructions")
		{
			scene.AddComponent<LanguageManager>();
			Fill(scene.AddComponent<GUIInstructions>());
		}
		if (name == "Game_Snooker") BuildSnooker();
	}

	// The camera looks along +z; the spin indicator stands 10 units ahead, at screen point (1120, 120) from the bottom left.
	static void BuildSnooker()
	{
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject[] balls = new GameObject[22];
		for (int i = 0; i < 22; i++)
		{
			balls[i] = new GameObject("Ball" + i);
			// Six balls per row, x from -2.5 to 2.5 and a row per unit of z from 20: ball 8 stands
			// at (-0.5, 3.2, 21).
			balls[i].transform.position = new Vector3(i % 6 - 2.5f, 3.2f, 20 + i / 6);
			// ballnumber indexes Ball_Control_Snooker.ballmotion, which has 22 entries.
			balls[i].AddComponent<Ball_Control_Snooker>().ballnumber = i;
		}
		GameObject spin = new GameObject("SpinBall");
		// π/6 is half of a 60° vertical view.
		float tan = (float)Math.Tan(Math.PI / 6);
		// The screen point is turned into -1..1 coordinates and scaled by the view's half height
		// (and half width, through the aspect ratio) at 10 units: on a 1280×720 screen x =
		// 0.75·0.577·1.778·10 ≈ 7.70 and y = -0.667·0.577·10 ≈ -3.85.
		spin.transform.position = new Vector3((2 * 1120f / Screen.width - 1) * tan * Screen.width / Screen.height * 10, (2 * 120f / Screen.height - 1) * tan * 10, 0);
		// The same point as fractions of the screen, 0.875 and 0.167 on 1280×720.
		Ball_Spin_Snooker.spinballposition = new Vector3(1120f / Screen.width, 120f / Screen.height, 0);
		spin.AddComponent<AudioSource>();
		Ball_Spin_Snooker script = Fill(spin.AddComponent<Ball_Spin_Snooker>());
		script.bigSpinBall = new GameObject("BigSpinBall") { active = false };
		script.bigSpinDot = new GameObject("BigSpinDot") { active = false };
		// The script reads the balls through public fields Ball0 to Ball21; a missing name makes
		// GetField return null and SetValue throw.
		for (int i = 0; i < 22; i++) typeof(Ball_Spin_Snooker).GetField("Ball" + i).SetValue(script, balls[i]);
	}
}

public static class Program
{
	// A static, or a member of the scene's component of that class, then members of that.
	static object Print(string path)
	{
		// The first name is a type, the rest members, as in "GUISettings.player1"; a path with no
		// dot throws at names[1], and Main prints the error.
		string[] names = path.Split('.');
		// Game scripts are looked up first, then UnityEngine types from Host's assembly.
		Type type = typeof(GUISettings).Assembly.GetType(names[0]) ?? typeof(Host).Assembly.GetType("UnityEngine." + names[0]);
		MemberInfo first = type.GetMember(names[1]).First();
		bool isStatic = first is FieldInfo ? ((FieldInfo)first).IsStatic : ((PropertyInfo)first).GetMethod.IsStatic;
		// Only the first member decides whether the path starts from a static or from the scene's
		// component of that type.
		object value = isStatic ? null : Host.Find(type);
		foreach (string n in names.Skip(1))
		{
			// Later members are looked up on the runtime type of the current value, private ones
			// included.
			MemberInfo m = (value == null ? type : value.GetType()).GetMember(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).First();
			value = m is FieldInfo ? ((FieldInfo)m).GetValue(value) : ((PropertyInfo)m).GetValue(value);
		}
		// Arrays print comma-joined, for example "0, 0, 1".
		return value is Array ? string.Join(", ", ((Array)value).Cast<object>()) : value;
	}

	public static void Run(string line)
	{
		// Words are split at single spaces; rest keeps everything after the command word, spaces
		// included, for key, type and load.
		string[] w = line.Trim().Split(' ');
		string rest = line.Trim().Substring(w[0].Length).Trim();
		// Invariant culture makes "1.5" parse the same on every locale.
		Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "frames": for (int i = 0; i < f(1); i++) Host.Frame(); break;
			case "wait": for (float t = Time.time + f(1); Time.time < t;) Host.Frame(); break;
			case "click": Host.Frame(new Vector2(f(1), f(2))); break;
			case "touch": Host.Frame(new Vector2(f(1), f(2)), touch: true); break;
			case "drag": Host.Frame(new Vector2(f(1), f(2)), drag: true); break;
			case "key": Host.Frame(keys: rest); break;
			case "type": Host.Frame(typed: rest); break;
			case "scroll": Host.Frame(scroll: f(1)); break;
			case "screen": Console.WriteLine(string.Join("\n", Host.drawn)); break;
			// One frame follows the load, as in Main after Host.Start.
			case "load": Host.Load(rest); Host.Frame(); break;
			case "print": Console.WriteLine(Print(rest)); break;
			case "": break;
			default: Console.WriteLine("Unknown command: " + w[0]); break;
		}
	}

	public static void Main(string[] args)
	{
		// The first argument is the starting scene (Intro when none is given), the second replaces
		// the room server address.
		if (args.Length > 1) GUIQuabetix.servername = args[1];
		// build is set before Host.Start so that the start scene is built through Scenes.Build.
		Host.build = Scenes.Build;
		Host.Start(args.Length > 0 ? args[0] : "Intro");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A failing command prints its message and the loop goes on; the program ends with the
			// input.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
		}
	}
}
