// The Player stands in for the Unity player: Scene sets the settings, makes the scene's root objects and finds objects by path.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene
{
	/// <summary>One root object per game script that no other script's field refers to. Order matters: a script's
	/// null public field of a game-script type gets the live instance if one exists, so users come after what they share
	/// (GameManage makes the one MJGame, HandsPaiTouch then gets it).</summary>
	public static readonly Type[] Roots =
	{
		typeof(GameManage), typeof(HandsPaiTouch), typeof(UIManage), typeof(Reg), typeof(ServerAction),
		typeof(HttpConnect), typeof(UIGameTools), typeof(ShowDaojishi), typeof(AudioClipArr), typeof(RollText), typeof(UISysTime),
	};

	/// <summary>server "host:port", web the pages' base URL, platform a RuntimePlatform name (null: leave),
	/// prefsFile the PlayerPrefs file. Call before any game class runs.</summary>
	public static void Setup(string server, string web, string platform, string prefsFile)
	{
		int colon = server.LastIndexOf(':');
		GameSdkConfig.LoginSvr_Ip = server.Substring(0, colon);
		GameSdkConfig.LoginSvr_Port = int.Parse(server.Substring(colon + 1));
		GameSdkConfig.BaseHome_Url = web;
		if (!string.IsNullOrEmpty(platform))
			Application.platform = Enum.Parse<RuntimePlatform>(platform, true);
		PlayerPrefs.FilePath = prefsFile;
	}

	/// <summary>Makes the roots (Awake runs on AddComponent) and links the references the game's scripts depend on, before the first Tick.</summary>
	public static void Build()
	{
		foreach (Type t in Roots)
		{
			Component script = new GameObject(t.Name).AddComponent(t);
			if (script is UIManage ui)
			{
				LinkLogin(ui.LoginPan);
				ui.GameStringTip[1] = "确定要退出游戏吗？";   // the scene's texts: only the ones the code reads
				foreach (string box in new[] { "sound1", "sound2" })   // the sound boxes start ticked: the sound starts on
					ui.uiRoot.Find("PanelFunction/mainbtn/soundFrm/" + box).GetComponent<UICheckbox>().isChecked = true;
			}
			if (script is Reg reg)   // the form's widgets live in the form's panel, so they hide with it
			{
				foreach (Transform child in reg.transform)
					if (child != reg.panelObj_Reg.transform && child != reg.panelObj_Head.transform)
						child.parent = reg.panelObj_Reg.transform;
				reg.Error_TipStr[1] = "用户名长度为2-16个字符";
				reg.Error_TipStr[4] = "密码长度为7-16个字符";
				reg.Error_TipStr[5] = "两次输入的密码不一致";
				reg.Error_TipStr[6] = "身份证号码不正确";
				reg.Error_TipStr[8] = "真实姓名须为2-15个汉字";
				reg.Error_TipStr[10] = "该用户名已被注册";
				reg.Error_TipStr[11] = "用户名只能含字母、数字、下划线和汉字";
			}
			if (script is UIGameTools tools)   // the card inputs: typed into, read through their labels
				foreach (string input in new[] { "dapai8/Input_CardNum", "dapai8/Input_CardPsw" })
					tools.RechangePanel.Find(input).gameObject.AddComponent<UIInput>();
		}
	}

	/// <summary>Login reads its name and password from labels and writes them through the inputs: the same widgets.
	/// The game-type checkboxes are one radio group.</summary>
	static void LinkLogin(Login login)
	{
		Transform panel = login.transform.Find("Panel");
		UnityEngine.Object.DestroyImmediate(login.UILablename.gameObject);
		UnityEngine.Object.DestroyImmediate(login.UILablePassWord.gameObject);
		login.UILablename = panel.Find("InputUName").GetComponent<UIInput>().label;
		login.UILablePassWord = panel.Find("InputPwd").GetComponent<UIInput>().label;
		login.UILablePassWord.password = true;
		foreach (string box in new[] { "Checkbox0", "Checkbox1" })
			login.GameType.Find(box).GetComponent<UICheckbox>().radioButtonRoot = login.GameType;
	}

	/// <summary>The object at "Root/child/..." (inactive ones too), or null; never makes anything.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/', 2);
		foreach (GameObject root in RootObjects())
		{
			if (root.name != parts[0])
				continue;
			Transform t = parts.Length > 1 ? root.transform.FindExisting(parts[1]) : root.transform;
			if (t != null)
				return t.gameObject;
		}
		return null;
	}

	public static IEnumerable<GameObject> RootObjects() =>
		UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null);

	/// <summary>The visible tiles of a table row, left to right as the seat sees them.</summary>
	public static List<Majiang> LeftToRight(IEnumerable<Majiang> row) =>
		row.Where(m => m != null && m.Visible).OrderBy(m => m.transform.localPosition.x).ToList();

	/// <summary>The Nth (1 = leftmost) visible tile of the own hand, or null.</summary>
	public static Majiang HandTile(int n)
	{
		MJGame game = GameManage.getInstance()?.majiangGame;
		if (game == null || game.PlayerHandsPai.Count == 0)
			return null;
		List<Majiang> hand = LeftToRight(game.PlayerHandsPai[0]);
		return n >= 1 && n <= hand.Count ? hand[n - 1] : null;
	}

	/// <summary>What the objects under root show, one line each: label text, sprite name, checkbox state, enabled
	/// collider (a clickable button), tile value; and the table
	/// (hand, melds, discards per seat) when the MJGame is under root.</summary>
	public static List<string> Show(GameObject root, string prefix)
	{
		var lines = new List<string>();
		MJGame game = GameManage.getInstance()?.majiangGame;
		var table = new HashSet<Majiang>();
		if (game != null)
			foreach (var rows in new[] { game.PlayerHandsPai, game.PlayerDaopuPai, game.PlayerDachuPai })
				foreach (var row in rows)
					table.UnionWith(row.Where(m => m != null));
		Walk(root, prefix, true, table, lines);
		if (game != null && game.transform.IsChildOf(root.transform) && game.gameObject.activeInHierarchy)
			for (int p = 0; p < game.PlayerHandsPai.Count; p++)
			{
				TableRow(lines, p, "hand", game.PlayerHandsPai[p]);
				TableRow(lines, p, "melds", game.PlayerDaopuPai[p]);
				TableRow(lines, p, "discards", game.PlayerDachuPai[p]);
			}
		return lines;
	}

	static void TableRow(List<string> lines, int seat, string row, List<Majiang> tiles)
	{
		List<Majiang> shown = row == "hand" ? LeftToRight(tiles) : tiles.Where(m => m != null && m.Visible).ToList();
		if (shown.Count > 0)
			lines.Add("table seat" + seat + " " + row + ": " + string.Join(" ", shown.Select(m => Value(m.MajangVal))));
	}

	static string Value(MajiangValue v) => string.IsNullOrEmpty(v.MJVal) ? "?" : v.MJVal;

	/// <summary>Widgets show while enabled and their nearest UIPanel is enabled; inactive objects show nothing.</summary>
	static void Walk(GameObject go, string path, bool panelOn, HashSet<Majiang> table, List<string> lines)
	{
		if (!go.activeInHierarchy)
			return;
		string at = path.Length == 0 ? "." : path;
		bool tableTile = go.GetComponents<Majiang>().Any(table.Contains);   // listed in the table lines
		UIPanel[] panels = go.GetComponents<UIPanel>();
		if (panels.Length > 0)
			panelOn = panels[0].enabled;
		foreach (UILabel l in go.GetComponents<UILabel>())
			if (panelOn && l.enabled && !string.IsNullOrEmpty(l.text))
				lines.Add(at + ": \"" + l.shownText + "\"");
		foreach (UISprite s in go.GetComponents<UISprite>())
			if (panelOn && s.enabled && !string.IsNullOrEmpty(s.spriteName))
				lines.Add(at + ": [" + s.spriteName + "]");
		foreach (UICheckbox c in go.GetComponents<UICheckbox>())
			if (panelOn && c.enabled)
				lines.Add(at + ": " + (c.isChecked ? "checked" : "unchecked"));
		foreach (Collider c in go.GetComponents<Collider>())
			if (panelOn && c.enabled && !tableTile)
				lines.Add(at + ": (button)");
		foreach (UIMaJiang m in go.GetComponents<UIMaJiang>())
			if (!string.IsNullOrEmpty(m.MajangVal.MJVal))
				lines.Add(at + ": tile " + m.MajangVal.MJVal);
		foreach (Majiang m in go.GetComponents<Majiang>())
			if (!tableTile && m.Visible && !string.IsNullOrEmpty(m.MajangVal.MJVal))
				lines.Add(at + ": tile " + m.MajangVal.MJVal);
		foreach (Transform child in go.transform)
			Walk(child.gameObject, path.Length == 0 ? child.name : path + "/" + child.name, panelOn, table, lines);
	}
}
