using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the start's scenes as a user does, each test in a new working directory (its own PlayerPrefs).
public abstract class Play
{
	protected Play()
	{
		// Every test gets its own temporary directory, so the relative PlayerPrefs.txt path points
		// to a separate file per test.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		Host.build = Scenes.Build;
		// Reset to English because some tests change the language, and the asserted texts are
		// English.
		GUISettings.defaultLanguage = 0;
	}

	protected static void Start(string scene)
	{
		Host.Start(scene);
		Host.Frame();
	}

	protected static void Run(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
	}

	// Clicks the middle of the first drawn control with that text.
	protected static void Click(string text)
	{
		// Drawn entries read as [x,y WxH] "text". First throws when no control has that text.
		Match m = Host.drawn.Select(d => Regex.Match(d, @"\[(-?\d+),(-?\d+) (\d+)x(\d+)\] """ + Regex.Escape(text) + @"""")).First(x => x.Success);
		float[] r = Enumerable.Range(1, 4).Select(i => float.Parse(m.Groups[i].Value)).ToArray();
		// Example: [10,20 100x30] is clicked at 60,35.
		Host.Frame(new Vector2(r[0] + r[2] / 2, r[1] + r[3] / 2));
	}

	// Runs frames until the condition holds, for at most that many seconds of game time.
	protected static void Until(Func<bool> done, float seconds = 10)
	{
		// The limit counts game time. The assert after the loop fails the test when the condition
		// never holds.
		for (float end = Time.time + seconds; !done() && Time.time < end;) Host.Frame();
		Assert.True(done());
	}

	protected static bool Shows(string text)
	{
		return Host.drawn.Any(d => d.Contains("\"" + text + "\""));
	}
}
