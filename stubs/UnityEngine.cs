// Stand-in for the Unity engine: only the types and members the game's scripts call, doing that work plainly
// (see Host.cs for the frame loop that calls them). No rendering, no sound device, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			Vector3 v = axis / axis.magnitude * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}
		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, p) * 2;
			return p + t * q.w + Cross(u, t);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Matrix4x4
	{
		Vector3 t, s;
		Quaternion r;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 scale) { return new Matrix4x4 { t = pos, r = q, s = scale }; }
		public static Matrix4x4 identity { get { return TRS(Vector3.zero, new Quaternion(0, 0, 0, 1), new Vector3(1, 1, 1)); } }
		public Vector3 MultiplyPoint(Vector3 p) { return t + r * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "[{0:0},{1:0} {2:0}x{3:0}]", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal / inNormal.magnitude; distance = -Vector3.Dot(normal, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			enter = Math.Abs(along) < 1e-6f ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
			return enter > 0;
		}
	}

	public static class Mathf
	{
		public static float SmoothStep(float from, float to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Setting timeScale changes nothing in this stub, unlike Unity, where it scales both time
		/// and deltaTime.
		/// </summary>
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 that scripts can assign, unlike Unity, whose width and height are
		/// read-only and follow the window.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXDashboardPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { English, Spanish, German, French, Italian, Chinese, Japanese, Korean, Portuguese, Russian, Arabic, Hindi, Unknown }

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				// The first word of the UI culture's English name must match a member of this
				// enum, so "German (Germany)" gives German; a language missing from this enum,
				// which is shorter than Unity's, gives Unknown.
				string name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
			}
		}
		public static void LoadLevel(string name) { Host.pending = name; }
		/// <summary>
		/// Only prints the address, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine's name, unlike Unity, which gives an identifier derived from the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	// A text file in the working directory, one "key=value" a line, written on each Set.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
					if (line.Contains('=')) prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1).Replace("\\n", "\n");
			return prefs;
		}
		static string Get(string key) { string v; return Read().TryGetValue(key, out v) ? v : null; }
		static void Set(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.Replace("\n", "\\n");
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	// A real HTTP GET, or a form POST; a coroutine that yields it waits until it is done.
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task task;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) { task = Fetch(url, form); }
		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				text = "";
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction { }

	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool active = true;
		public Transform transform { get; private set; }
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for Host's next frame here, unlike Unity, which calls it as the
			// component is added to an active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// The Euler angles are stored apart from rotation, so setting one leaves the other as it
		/// was, unlike Unity, where both describe one rotation.
		/// </summary>
		Vector3 euler;
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		// Kept in degrees from 0 to 360, as Unity gives them back.
		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public static void print(object message) { Console.WriteLine(message); }
	}

	// A pinhole camera at its position looking along +z.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// Gives the scene's first Camera, unlike Unity, which picks the one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Host.Find<Camera>(); } }
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float dx = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
			float dy = (2 * position.y / Screen.height - 1) * tan;
			return new Ray(transform.position, new Vector3(dx, dy, 1));
		}
	}

	// No sound device: nothing plays.
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get { return false; } }
		public void Play() { }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public override string ToString() { return string.Join(", ", colors.Select(c => c.Key + "=" + c.Value)); }
	}

	public class Texture : Object { }
	public class RenderTexture : Texture { }
	public enum ScaleMode { StretchToFill }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter }

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		// Lines of text wrapped at the width, at half the font size a character.
		public float CalcHeight(GUIContent content, float width)
		{
			int size = fontSize > 0 ? fontSize : 13;
			int perLine = Math.Max(1, (int)(width / (size * 0.5f)));
			return content.text.Split('\n').Sum(l => 1 + l.Length / perLine) * size * 1.25f;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public enum EventType { Repaint, MouseDown, ScrollWheel }

	public class Event
	{
		/// <summary>
		/// Always set here, unlike Unity, where Event.current is null outside OnGUI.
		/// </summary>
		public static Event current = new Event();
		public EventType type;
		public Vector2 delta;
	}

	public enum KeyCode { LeftControl, RightControl, LeftApple, RightApple }

	public static class Input
	{
		static readonly string[] codeNames = { "left ctrl", "right ctrl", "left cmd", "right cmd" };
		internal static HashSet<string> keys = new HashSet<string>();
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get; internal set; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		/// <summary>
		/// True on every frame that lists the key, unlike Unity, where GetKeyDown is true only in
		/// the frame the press begins.
		/// </summary>
		public static bool GetKeyDown(string name) { return keys.Contains(name); }
		public static bool GetKey(KeyCode key) { return keys.Contains(codeNames[(int)key]); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	// Each control draws into Host.drawn; a click goes to the first enabled control under it.
	public static class GUI
	{
		static GUISkin current, defaultSkin = new GUISkin();
		static List<Vector2> offsets = new List<Vector2>();
		static List<Rect> clips = new List<Rect>();
		static int fieldId, focus = -1;
		internal static Vector2? click;
		internal static string typed = "";
		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool enabled = true;

		internal static void BeginFrame()
		{
			current = null;
			matrix = Matrix4x4.identity;
			enabled = true;
			offsets.Clear();
			clips.Clear();
			fieldId = 0;
			if (click != null) focus = -1;
		}

		static Rect ToScreen(Rect r)
		{
			Vector2 o = offsets.Count > 0 ? offsets[offsets.Count - 1] : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + r.width + o.x, r.y + r.height + o.y, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		// Draws the control; true, with the point's place in it from 0 to 1, when the click is its own.
		static bool Draw(string kind, Rect position, string text, object value, out Vector2 at)
		{
			Rect s = ToScreen(position);
			if (s.x < Screen.width && s.y < Screen.height && s.x + s.width > 0 && s.y + s.height > 0)
				Host.drawn.Add(kind + " " + s + " \"" + text.Replace("\n", "\\n") + "\"" + (value == null ? "" : " " + value) + (enabled ? "" : " disabled"));
			at = click == null ? Vector2.zero : new Vector2((click.Value.x - s.x) / s.width, (click.Value.y - s.y) / s.height);
			if (click == null || !enabled || kind == "Label" || kind == "Box" || kind == "Texture" || kind == "ScrollView") return false;
			if (!s.Contains(click.Value) || clips.Any(c => !c.Contains(click.Value))) return false;
			click = null;
			return true;
		}

		static bool Draw(string kind, Rect position, string text, object value = null)
		{
			Vector2 at;
			return Draw(kind, position, text, value, out at);
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		/// <summary>
		/// The style is ignored here, unlike Unity, which draws the text with its font size and
		/// alignment.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text); }
		public static void Box(Rect position, string text) { Draw("Box", position, text); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Draw("Texture", position, ""); }
		/// <summary>
		/// True in the frame of the click, unlike Unity, where a button reports true on the
		/// release.
		/// </summary>
		public static bool Button(Rect position, string text) { return Draw("Button", position, text); }
		public static bool Toggle(Rect position, bool value, string text) { return Draw("Toggle", position, text, value) ? !value : value; }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2 at;
			// Only a click moves the value, straight to the clicked fraction: a click a quarter
			// along a slider from 0 to 100 gives 25; Unity also follows a drag, which never
			// reaches this code because Host clears the click on a drag.
			return Draw("Slider", position, "", value, out at) ? leftValue + at.x * (rightValue - leftValue) : value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = rows > 0 ? position.height / rows : 0;
			int chosen = selected;
			for (int i = 0; i < texts.Length; i++)
				if (Draw("Cell", new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h), texts[i], i == selected ? "selected" : null)) chosen = i;
			return chosen;
		}

		public static string TextField(Rect position, string text) { return Field(position, text, null); }
		public static string PasswordField(Rect position, string password, char maskChar) { return Field(position, password, maskChar); }

		// Takes the keyboard focus on a click; the focused field takes the typed characters ('\b' deletes one).
		static string Field(Rect position, string text, char? mask)
		{
			int id = ++fieldId;
			if (Draw("TextField", position, mask == null ? text : new string(mask.Value, text.Length))) focus = id;
			if (focus != id) return text;
			foreach (char c in typed) text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			typed = "";
			return text;
		}

		public static void BeginGroup(Rect position)
		{
			Rect s = ToScreen(position);
			Vector2 o = offsets.Count > 0 ? offsets[offsets.Count - 1] : Vector2.zero;
			offsets.Add(new Vector2(o.x + position.x, o.y + position.y));
			clips.Add(s);
		}

		public static void EndGroup()
		{
			offsets.RemoveAt(offsets.Count - 1);
			clips.RemoveAt(clips.Count - 1);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Draw("ScrollView", position, "", viewRect);
			BeginGroup(position);
			offsets[offsets.Count - 1] = new Vector2(offsets[offsets.Count - 1].x - scrollPosition.x, offsets[offsets.Count - 1].y - scrollPosition.y);
			// The position comes back unchanged, since neither the wheel nor a scrollbar moves it
			// here, unlike Unity.
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }
	}
}
