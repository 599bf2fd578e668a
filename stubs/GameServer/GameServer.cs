// Stand-in for the game's room server, on 127.0.0.1: login.php and aroom.php as the game speaks them,
// the players and the messages kept in memory. Usage: GameServer [PORT] (8080 when none is given).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class GameServer
{
	class User
	{
		public int id;
		public string name, password, status = "";
		public DateTime seen;
		public bool online;
	}

	static List<User> users = new List<User>();
	static List<string> messages = new List<string>();

	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => { while (listener.IsListening) try { Serve(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
		return listener;
	}

	static void Serve(HttpListenerContext context)
	{
		Dictionary<string, string> form = new StreamReader(context.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split('=', 2)).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : ""));
		foreach (string key in context.Request.QueryString.AllKeys) form[key] = context.Request.QueryString[key];
		string answer;
		lock (users) answer = Answer(context.Request.Url.AbsolutePath, form);
		if (answer == null) context.Response.StatusCode = 404;
		context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "Not found"));
		context.Response.Close();
	}

	static string Answer(string path, Dictionary<string, string> form)
	{
		Func<string, string> field = k => form.ContainsKey(k) ? form[k] : null;
		if (path == "/") return "Room server";
		if (path == "/login.php")
		{
			User user = users.FirstOrDefault(u => u.name == field("blab_name"));
			// The name alone logs out; the first password given for a name is its password from then on.
			if (field("blab_pass") == null)
			{
				if (user != null) user.online = false;
				return "Logged out";
			}
			if (string.IsNullOrEmpty(field("blab_name")) || field("blab_pass") == "") return "Error: enter a name and a password";
			if (user != null && user.password != field("blab_pass")) return "Error: wrong password";
			if (user == null) users.Add(user = new User { id = users.Count + 1, name = field("blab_name"), password = field("blab_pass") });
			user.online = true;
			user.seen = DateTime.UtcNow;
			return user.id.ToString();
		}
		if (path != "/aroom.php") return null;
		// ajx_name is the status followed by the name; an empty ajx_last asks for no old messages.
		User me = users.FirstOrDefault(u => u.online && u.id.ToString() == field("ajx_user"));
		if (me != null)
		{
			string name = field("ajx_name") ?? "";
			me.status = name.EndsWith(me.name) ? name.Substring(0, name.Length - me.name.Length).Trim() : "";
			me.seen = DateTime.UtcNow;
			if (!string.IsNullOrEmpty(field("ajx_line"))) messages.Add(messages.Count + 1 + "*" + me.id + "#" + me.name + "*" + field("ajx_line"));
		}
		int last;
		string news = int.TryParse(field("ajx_last"), out last) ? string.Join("|", messages.Skip(last)) : "";
		IEnumerable<User> present = users.Where(u => u.online && DateTime.UtcNow - u.seen < TimeSpan.FromSeconds(10));
		return messages.Count + "^" + news + "^" + string.Join("|", present.Select(u => u.id + "#" + u.name + "*" + (u.status == "" ? "Online" : u.status)));
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Start(port);
		Console.WriteLine("Room server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
