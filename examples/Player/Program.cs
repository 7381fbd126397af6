// The Player stands in for the Unity player: runs frames in real time and takes typed commands, one a line, on stdin.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Commands run between frames: a background thread reads stdin and posts each line to the loop,
/// and the loop runs the queued lines after each tick until a wait holds them or the player quits.
/// </summary>
public static class Program
{
	const string Usage = "usage: Player --server HOST:PORT --web BASE_URL/ [--platform NAME] [--prefs FILE]";
	static readonly Queue<string> pending = new Queue<string>();   // touched on the loop thread only
	static bool inputEnded;
	/// <summary>
	/// Seconds on the loop's stopwatch. now is read once a frame. Queued commands are held until
	/// now reaches waitUntil, and waitUntil starts at 0, so nothing is held until a wait command
	/// sets it.
	/// </summary>
	static double now, waitUntil;

	public static int Main(string[] args)
	{
		string server = null, web = null, platform = null, prefs = "player.prefs";
		try
		{
			// A flag given as the last argument makes args[++i] throw IndexOutOfRangeException. An
			// unknown flag throws ArgumentException. Both land in the catch below, which prints
			// the usage and exits with 2.
			for (int i = 0; i < args.Length; i++)
				switch (args[i])
				{
					case "--server": server = args[++i]; break;
					case "--web": web = args[++i]; break;
					case "--platform": platform = args[++i]; break;
					case "--prefs": prefs = args[++i]; break;
					default: throw new ArgumentException(args[i]);
				}
			// The server must contain a colon, and the web base must end with a slash and have no
			// query or fragment character.
			if (server == null || web == null || !server.Contains(':') || !web.EndsWith("/") || web.IndexOfAny(new[] { '?', '#' }) >= 0)
				throw new ArgumentException();
		}
		catch (Exception)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		// UTF-8 without a byte order mark, so the first output line begins with text and not a
		// BOM.
		Console.OutputEncoding = new UTF8Encoding(false);
		Console.InputEncoding = new UTF8Encoding(false);
		Scene.Setup(server, web, platform, Path.GetFullPath(prefs));
		Scene.Build();

		new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				// line is declared once, outside the loop, so a lambda capturing it could see a
				// later line by the time it runs. The per-iteration copy keeps each posted line
				// fixed.
				string l = line;
				PlayerLoop.Post(() => pending.Enqueue(l));
			}
			// Posted after every line has been posted, so quitting on end of input comes after the
			// last command is queued.
			PlayerLoop.Post(() => inputEnded = true);
		}) { IsBackground = true }.Start();

		var clock = Stopwatch.StartNew();
		double last = 0;
		while (!PlayerLoop.Quitted)
		{
			now = clock.Elapsed.TotalSeconds;
			// The first frame gets a delta near zero, since last starts at 0.
			PlayerLoop.Tick((float)(now - last));
			last = now;
			// Several commands can run in one frame. A wait stops the rest at once, because
			// waitUntil moves past now.
			while (pending.Count > 0 && now >= waitUntil && !PlayerLoop.Quitted)
				Run(pending.Dequeue().Trim());
			if (inputEnded && pending.Count == 0 && now >= waitUntil && !PlayerLoop.Quitted)
				Application.Quit();   // end of input counts as quit, after any pending wait
			// Paces the loop to about 30 frames a second. For example, with last = 2.000 and 2.010
			// s now elapsed, sleep = (2.0333 − 2.010) × 1000 = 23 ms.
			int sleep = (int)((last + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000);
			if (sleep > 0)
				Thread.Sleep(sleep);
		}
		return 0;
	}

	/// <summary>One command, on the loop thread between frames.</summary>
	static void Run(string line)
	{
		// Blank lines and lines starting with # are skipped.
		if (line.Length == 0 || line[0] == '#')
			return;
		// At most three parts, so the third keeps its spaces. For example, "type Login/Name hello
		// world" gives cmd type, arg Login/Name and rest "hello world".
		string[] w = line.Split(' ', 3, StringSplitOptions.None);
		string cmd = w[0], arg = w.Length > 1 ? w[1] : null, rest = w.Length > 2 ? w[2] : "";
		try
		{
			switch (cmd)
			{
				case "wait": waitUntil = now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture); break;
				case "type":
					foreach (UIInput input in Widgets<UIInput>(arg))
						input.text = rest;
					break;
				// A third word names the message to send instead of OnClick.
				case "click": At(arg)?.SendMessage(w.Length > 2 ? rest.Trim() : "OnClick"); break;
				case "check":
					foreach (UICheckbox box in Widgets<UICheckbox>(arg))
						box.isChecked = rest.Trim() == "on";
					break;
				case "tile":
					Majiang tile = Scene.HandTile(int.Parse(arg));
					if (tile == null)
						Console.WriteLine("no tile " + arg);
					else
						tile.gameObject.SendMessage("OnClick");
					break;
				case "key": Input.QueueKey(Enum.Parse<KeyCode>(arg, true)); break;
				case "pause": PlayerLoop.SendToAll("OnApplicationPause", arg == "on"); break;
				case "net": Application.internetReachability = Enum.Parse<NetworkReachability>(arg, true); break;
				// The path is everything after "show ", so it may contain spaces.
				case "show": Show(w.Length > 1 ? line.Substring(5).Trim() : null); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
			Console.WriteLine("bad command: " + line);
		}
	}

	static GameObject At(string path)
	{
		GameObject go = path == null ? null : Scene.Find(path);
		if (go == null)
			Console.WriteLine("no object " + path);
		return go;
	}

	/// <summary>The object's own widgets of that kind (none is added).</summary>
	static T[] Widgets<T>(string path) where T : Component
	{
		// A missing object gives an empty array, so the callers' loops do nothing.
		T[] found = At(path)?.GetComponents<T>() ?? new T[0];
		if (found.Length == 0)
			Console.WriteLine("no " + typeof(T).Name + " at " + path);
		return found;
	}

	static void Show(string path)
	{
		var lines = new List<string>();
		if (path == null)
		{
			// With no path, every root is listed, each prefixed with its own name.
			foreach (GameObject root in Scene.RootObjects())
				lines.AddRange(Scene.Show(root, root.name));
		}
		else if (At(path) is GameObject go)
			lines.AddRange(Scene.Show(go, ""));
		else
			return;
		// For example, "--- show Login (3)", then the lines, then "---". A missing object prints
		// only the "no object" line.
		Console.WriteLine("--- show " + (path ?? "") + " (" + lines.Count + ")");
		foreach (string l in lines)
			Console.WriteLine(l);
		Console.WriteLine("---");
	}
}
