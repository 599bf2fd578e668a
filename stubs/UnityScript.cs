// Stand-in for the UnityScript runtime (Boo.Lang, UnityScript.Lang): a small working replacement of the members the scripts call.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Boo.Lang
{
	public static class Builtins
	{
		// Runs a program with its arguments and returns what it printed.
		public static string shell(string filename, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(filename, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
			using (Process p = Process.Start(info))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();
		public void Push(object value) { items.Add(value); }
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	}

	public static class UnityBuiltins
	{
		// As UnityScript does: the leading number of the text, 0 when there is none.
		public static int parseInt(string value) { return (int)parseFloat(value); }
		public static float parseFloat(string value)
		{
			float result;
			string s = (value ?? "").Trim();
			for (int n = s.Length; n > 0; n--)
				if (float.TryParse(s.Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return result;
			return 0;
		}
	}
}
