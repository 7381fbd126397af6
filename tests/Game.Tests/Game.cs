using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does (examples/Player's Scene) against a FakeServer, as a fresh
/// process would: the engine and every static of the game's classes back to their first values.
/// </summary>
public static class Game
{
	public const string Web = "http://127.0.0.1:18187/";
	private static readonly Dictionary<FieldInfo, object> firstStatics = new Dictionary<FieldInfo, object>();

	/// <summary>Keeps every static of the game's classes as a new process has them, with the test web address.</summary>
	[ModuleInitializer]
	internal static void KeepFirstStatics()
	{
		GameSdkConfig.BaseHome_Url = Web;
		foreach (Type t in typeof(GameManage).Assembly.GetTypes())
		{
			foreach (FieldInfo f in t.IsGenericTypeDefinition ? new FieldInfo[0] : t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					object v = f.GetValue(null);
					firstStatics[f] = v is Array a ? a.Clone() : v;
				}
			}
		}
	}

	public static FakeServer Start(string platform = null)
	{
		PlayerLoop.Reset();
		foreach (KeyValuePair<FieldInfo, object> kv in firstStatics)
		{
			object v = kv.Value is Array a ? a.Clone() : kv.Value;
			if (!(v is Array))
			{
				(v as IList)?.Clear();
				(v as IDictionary)?.Clear();
			}
			kv.Key.SetValue(null, v);
		}
		FakeServer server = new FakeServer();
		Scene.Setup("127.0.0.1:" + server.Port, Web, platform, Path.GetTempFileName());
		Scene.Build();
		Frames(0.2);
		return server;
	}

	/// <summary>Runs frames of 50 ms in real time for the given seconds, as the Player does.</summary>
	public static void Frames(double seconds)
	{
		for (double t = 0; t < seconds; t += 0.05)
		{
			PlayerLoop.Tick(0.05f);
			Thread.Sleep(50);
		}
	}

	/// <summary>Runs frames until the condition holds (or fails the test after the timeout).</summary>
	public static void Until(Func<bool> done, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Frames(0.05);
		}
	}

	public static GameObject Find(string path)
	{
		GameObject go = Scene.Find(path);
		Assert.True(go != null, "no object " + path);
		return go;
	}

	public static void Click(string path, string message = "OnClick")
	{
		Find(path).SendMessage(message);
	}

	public const string Rooms = "1,新手房,0,100,5000,1000;2,初级房,1,200,10000,5000";

	/// <summary>Types a name and password into the login panel and clicks login; returns the line the server got.</summary>
	public static string ClickLogin(FakeServer server, string name, string password)
	{
		Find("UIManage/LoginPan/Panel/InputUName").GetComponent<UIInput>().text = name;
		Find("UIManage/LoginPan/Panel/InputPwd").GetComponent<UIInput>().text = password;
		Click("UIManage/LoginPan", "Login_OnClick");
		return server.Expect("L");
	}

	/// <summary>Logs in (crabs 12, user id 10001, level 3, beans 8800, tickets 7) and waits for the room list.</summary>
	public static void LogIn(FakeServer server, string name = "zhang3")
	{
		ClickLogin(server, name, "secret77");
		server.Send("L012,0,500,10001,0,3,8800,2,7,0" + FakeServer.SEP + Rooms);
		Until(() => GameManage.gamescene_type == 1);
	}

	/// <summary>Logs in and enters the first room of the list (room id 1, type 0, table 1).</summary>
	public static void EnterRoom(FakeServer server)
	{
		LogIn(server);
		Click("UIManage", "roomClick0");
		server.Expect("M1" + FakeServer.SEP + "0");
		server.Send("M00" + FakeServer.SEP + "0" + FakeServer.SEP + "1");
		Until(() => GameManage.gamescene_type == 3 && Label("UIGameTools/RoomNamePanel/offset/Label") == "四人麻将-新手");
	}

	public static string Label(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}
}
