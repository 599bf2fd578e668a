// Stand-in for the Unity player's frame loop: loads a scene that the start builds, calls each component's
// Awake, Start, Update, OnMouseDrag and OnGUI by name, runs the coroutines and takes the frame's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public IEnumerator body;
			public object wait;
			public float until;
			public int frame;
		}

		public const float step = 0.02f;
		public static Action<string> build;
		public static string scene;
		public static List<string> drawn = new List<string>();
		internal static string pending;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<Component> started = new HashSet<Component>();
		static int frame;

		// The program starts: game time begins at 0 and the scene loads.
		public static void Start(string name)
		{
			Time.time = 0;
			Load(name);
		}

		public static void Load(string name)
		{
			Console.WriteLine("Level " + name);
			objects.Clear();
			routines.Clear();
			started.Clear();
			scene = name;
			if (build != null) build(name);
		}

		// The scene's first component of that class.
		public static Component Find(Type type)
		{
			return objects.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T Find<T>() where T : Component { return (T)Find(typeof(T)); }

		static List<Component> Live()
		{
			return objects.Where(o => o.active).SelectMany(o => o.components).ToList();
		}

		static void Call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		static void Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { routines.Remove(r); return; }
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				routines.Remove(r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			WaitForSeconds w = r.wait as WaitForSeconds;
			if (w != null) r.until = Time.time + w.seconds;
		}

		static bool Ready(Routine r)
		{
			WWW www = r.wait as WWW;
			if (www != null) return www.isDone;
			if (r.wait is WaitForSeconds) return Time.time >= r.until;
			// Any yield other than a WWW or a WaitForSeconds waits one frame here, a Coroutine
			// included, unlike Unity, where yielding a started Coroutine waits until that routine
			// ends.
			return frame > r.frame;
		}

		// One frame with the given input: a click or touch at a GUI point (origin top left), a drag, keys, typed text, a scroll.
		public static void Frame(Vector2? click = null, bool touch = false, bool drag = false, string keys = null, string typed = null, float? scroll = null)
		{
			frame++;
			Thread.Sleep((int)(step * 1000));
			Time.deltaTime = step;
			Time.time += step;
			if (click != null) Input.mousePosition = new Vector3(click.Value.x, Screen.height - click.Value.y, 0);
			Input.mouseDown = click != null && !drag;
			Input.touchCount = touch ? 1 : 0;
			Input.keys = new HashSet<string>(keys == null ? new string[0] : keys.Split('+'));
			GUI.typed = typed ?? "";
			if (Input.keys.Contains("backspace")) GUI.typed += "\b";
			GUI.click = drag ? null : click;
			List<Component> live = Live();
			foreach (Component c in live.Where(c => !started.Contains(c))) Call(c, "Awake");
			foreach (Component c in live.Where(c => started.Add(c))) Call(c, "Start");
			if (drag) foreach (Component c in live) Call(c, "OnMouseDrag");
			foreach (Component c in live) Call(c, "Update");
			foreach (Routine r in routines.ToList()) if (routines.Contains(r) && Ready(r)) Advance(r);
			drawn.Clear();
			Event.current.type = GUI.click != null ? EventType.MouseDown : scroll != null ? EventType.ScrollWheel : EventType.Repaint;
			Event.current.delta = new Vector2(scroll ?? 0, 0);
			GUI.BeginFrame();
			// OnGUI runs once a frame for a single event here, unlike Unity, which calls it for a
			// layout pass and again for each event.
			foreach (Component c in live) Call(c, "OnGUI");
			GUI.click = null;
			if (pending == null) return;
			string next = pending;
			pending = null;
			Load(next);
		}
	}
}
