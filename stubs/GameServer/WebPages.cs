// Stand-in for the game's servers, not the real one: the bank, exchange and recharge pages, on
// in-memory accounts made on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
	/// <summary>
	/// The pages UIGameTools posts to. Every reply is one line of text: "1" and the values the
	/// game's Re_* handler reads, or "0" and a message.
	/// </summary>
	internal class WebPages
	{
		private class Account
		{
			public int beans;		// carried
			public int crabs;		// carried
			public int bankBeans;
			public int bankCrabs;
			public string bankPsw;	// md5 of the bank password, null until set
		}

		// Crabs for beans: crabs of offer A, crabs of offer B, beans of A, beans of B, hours between.
		private static readonly int[] RATES = new int[5] { 300, 800, 50000, 160000, 24 };
		private static readonly UTF8Encoding utf8 = new UTF8Encoding(false);

		private readonly object sync = new object();
		private HttpListener listener = new HttpListener();
		private Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		private int startBeans;
		private int startCrabs;

		public WebPages(int port, int beans, int crabs)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			startBeans = beans;
			startCrabs = crabs;
		}

		public void Start()
		{
			listener.Start();
			Thread th = new Thread(Serve);
			th.IsBackground = true;
			th.Start();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				string reply;
				int status = 200;
				try
				{
					Dictionary<string, string> form = ReadForm(ctx.Request);
					string path = ctx.Request.Url.AbsolutePath.ToLowerInvariant();
					Program.Print("# web " + ctx.Request.HttpMethod + " " + path + " " + string.Join("&", FormPairs(form)));
					lock (sync)
					{
						reply = Page(path, form);
					}
					if (reply == null)
					{
						status = 404;
						reply = "0没有这个页面";
					}
				}
				catch (Exception e)
				{
					status = 500;
					reply = "0" + e.Message;
				}
				Program.Print("# web reply " + reply);
				byte[] bts = utf8.GetBytes(reply);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = bts.Length;
				ctx.Response.OutputStream.Write(bts, 0, bts.Length);
				ctx.Response.Close();
			}
		}

		private string Page(string path, Dictionary<string, string> form)
		{
			// Recharge under /cz/ is always refused here, with no payment taken and no balance
			// changed.
			if (path.StartsWith("/cz/"))
			{
				return "0充值未完成：这是测试服务器，不收款也不充值。";
			}
			Account a = GetAccount(form);
			int amount = GetInt(form, "putmoney");
			switch (path)
			{
			case "/bank/index.asp":
				return "1" + BankValues(a);
			case "/bank/put_money.asp":
				return Move(a, ref a.beans, ref a.bankBeans, amount, "随身携带的快乐豆不足");
			case "/bank/put_pxie.asp":
				return Move(a, ref a.crabs, ref a.bankCrabs, amount, "随身携带的螃蟹不足");
			case "/bank/get_money.asp":
				return CheckBankPsw(a, form) ?? Move(a, ref a.bankBeans, ref a.beans, amount, "保险箱中的快乐豆不足");
			case "/bank/get_pxie.asp":
				return CheckBankPsw(a, form) ?? Move(a, ref a.bankCrabs, ref a.crabs, amount, "保险箱中的螃蟹不足");
			case "/bank/setpsw.asp":
				{
					string newpsw = Get(form, "bankpsw");
					if (newpsw.Length == 0)
					{
						return "0请输入保险箱密码";
					}
					if (form.ContainsKey("oldbankpsw"))
					{
						if (a.bankPsw == null || a.bankPsw != Get(form, "oldbankpsw"))
						{
							return "0旧保险箱密码不正确";
						}
						a.bankPsw = newpsw;
						return "1保险箱密码修改成功！";
					}
					if (a.bankPsw != null)
					{
						return "0已经设置过保险箱密码";
					}
					a.bankPsw = newpsw;
					return "1保险箱密码设置成功！";
				}
			case "/pxtdou/index.asp":
				return "1" + a.beans + "," + a.crabs + ";" + string.Join(",", RATES);
			case "/pxtdou/ptdou.asp":
				{
					int actype = GetInt(form, "actype");
					if (actype != 0 && actype != 1)
					{
						return "0兑换类型不对";
					}
					int cost = RATES[actype];
					if (a.crabs < cost)
					{
						return "0您随身所带螃蟹不够" + cost + "，不能兑换。";
					}
					a.crabs -= cost;
					a.beans += RATES[2 + actype];
					return "1" + a.beans + "," + a.crabs;
				}
			default:
				return null;
			}
		}

		/// <summary>As Re_OpenSafe reads it: beans, crabs, bank beans, bank crabs, password set, 0.</summary>
		private static string BankValues(Account a)
		{
			return a.beans + "," + a.crabs + "," + a.bankBeans + "," + a.bankCrabs + "," + (a.bankPsw != null ? 1 : 0) + ",0";
		}

		/// <summary>A withdrawal's bank password: null when right, else the refusal.</summary>
		private static string CheckBankPsw(Account a, Dictionary<string, string> form)
		{
			if (a.bankPsw == null)
			{
				return "0请先设置保险箱密码";
			}
			if (a.bankPsw != Get(form, "bankpsw"))
			{
				return "0保险箱密码不正确";
			}
			return null;
		}

		/// <summary>Moves amount from one balance to another: the new balances, or the shortfall text.</summary>
		private static string Move(Account a, ref int from, ref int to, int amount, string shortText)
		{
			if (amount <= 0 || amount > from)
			{
				return "0" + shortText;
			}
			from -= amount;
			to += amount;
			return "1" + BankValues(a);
		}

		private Account GetAccount(Dictionary<string, string> form)
		{
			string uid = Get(form, "userid");
			Account a;
			if (!accounts.TryGetValue(uid, out a))
			{
				a = new Account();
				a.beans = startBeans;
				a.crabs = startCrabs;
				accounts[uid] = a;
			}
			return a;
		}

		private static string Get(Dictionary<string, string> form, string key)
		{
			string v;
			return form.TryGetValue(key, out v) && v != null ? v : string.Empty;
		}

		private static int GetInt(Dictionary<string, string> form, string key)
		{
			int v;
			return int.TryParse(Get(form, key), out v) ? v : 0;
		}

		private static IEnumerable<string> FormPairs(Dictionary<string, string> form)
		{
			foreach (KeyValuePair<string, string> kv in form)
			{
				yield return kv.Key + "=" + kv.Value;
			}
		}

		/// <summary>The query string, then the body: url-encoded or multipart.</summary>
		private static Dictionary<string, string> ReadForm(HttpListenerRequest req)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			AddPairs(form, req.Url.Query.TrimStart('?'));
			if (!req.HasEntityBody)
			{
				return form;
			}
			string body;
			using (StreamReader sr = new StreamReader(req.InputStream, utf8))
			{
				body = sr.ReadToEnd();
			}
			string ctype = req.ContentType ?? string.Empty;
			int bpos = ctype.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (ctype.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && bpos >= 0)
			{
				string boundary = "--" + ctype.Substring(bpos + 9).Trim('"', ' ');
				foreach (string part in body.Split(boundary))
				{
					int npos = part.IndexOf("name=\"");
					int vpos = part.IndexOf("\r\n\r\n");
					if (npos < 0 || vpos < 0)
					{
						continue;
					}
					int nend = part.IndexOf('"', npos + 6);
					string val = part.Substring(vpos + 4);
					if (val.EndsWith("\r\n"))
					{
						val = val.Substring(0, val.Length - 2);
					}
					form[part.Substring(npos + 6, nend - npos - 6)] = val;
				}
			}
			else
			{
				AddPairs(form, body);
			}
			return form;
		}

		private static void AddPairs(Dictionary<string, string> form, string query)
		{
			if (query.Length == 0)
			{
				return;
			}
			System.Collections.Specialized.NameValueCollection nv = HttpUtility.ParseQueryString(query, utf8);
			foreach (string key in nv.AllKeys)
			{
				if (key != null)
				{
					form[key] = nv[key];
				}
			}
		}
	}
}
