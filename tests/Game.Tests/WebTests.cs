/*
 * Tests the game's bank, bean–crab exchange and recharge panels against a local HttpListener that
 * plays their web pages. Each test starts the game with Game.Start, logs in, then drives panels by
 * clicking handler names and typing into inputs. Pages.Post sets the reply for one page, clicks,
 * waits until the game has taken the answer, and returns the post it got as "path form". The game
 * shows each reply without its leading 1 or 0: "18800" shows as 8800, and "0旧保险箱密码不正确" shows as
 * the text after the 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>Bank, exchange and recharge against a listener playing the web pages.</summary>
public class WebTests
{
	/// <summary>
	/// Scene path prefixes: the bank panel's inputs and labels, and the recharge card tab.
	/// </summary>
	private const string Item = "UIGameTools/SafePanel/itemPanel/";
	private const string Card = "UIGameTools/RechangePanel/dapai8/";
	// the pages get the md5 of the password typed at login, "save password" ticked or not
	private static readonly string LoginFields = "userid=10001&userpsw=" + ZXBase.getMD5String("secret77");

	/// <summary>
	/// The bank answers are chained: each step's carried and banked amounts come from the reply
	/// posted before it.
	/// </summary>
	[Fact]
	public void BankSetsItsPasswordThenDepositsAndWithdraws()
	{
		using FakeServer server = Game.Start();
		using Pages pages = new Pages();
		// Login has to come first; every page post carries LoginFields.
		Game.LogIn(server);
		// Opening the bank with the fifth reply value 0 makes the panel ask for a first password;
		// the second test replies with 1 there and goes straight to the amount panels.
		Assert.Equal("/bank/index.asp " + LoginFields, pages.Post("bank/index.asp", "18800,12,500,0,0,0", "SafeBtnClick"));
		Assert.Equal("您还没设置保险箱密码，请设置保险箱密码！", Game.Label(Item + "Error"));

		// The first-password panel uses input 1 for the new password and input 2 for the repeat.
		Type(1, "abcdefg");
		Type(2, "abcdefg");
		// Only the md5 of the bank password is posted, never the typed text.
		Assert.Equal("/bank/setpsw.asp " + LoginFields + "&bankpsw=" + ZXBase.getMD5String("abcdefg"), pages.Post("bank/setpsw.asp", "1保险箱密码设置成功！", "Safe_Ok_OnClick"));
		Assert.Equal("保险箱密码设置成功！", Game.Label(Item + "Error"));
		// Returning to the main bank page shows 8800 carried and 500 banked, from "18800" and
		// "500" in the index reply.
		Game.Click("UIGameTools", "Safe_Return_OnClick");
		Assert.Equal("8800", Game.Label("UIGameTools/SafePanel/main/LabelOutDou"));
		Assert.Equal("500", Game.Label("UIGameTools/SafePanel/main/LabelInDou"));

		// page opened, amount, password, page posted, reply, text shown, carried and banked shown
		string[][] steps =
		{
			new[] { "Safe_OpenInDouPanel", "3000", "", "put_money", "15800,12,3500,0,1,0", "存入快乐豆成功！", "5800", "3500" },
			new[] { "Safe_OpenInXiePanel", "10", "", "put_pxie", "15800,2,3500,10,1,0", "存入螃蟹成功！", "2", "10" },
			new[] { "Safe_OpenOutDouPanel", "800", "abcdefg", "get_money", "16600,2,2700,10,1,0", "取出快乐豆成功！", "6600", "2700" },
			new[] { "Safe_OpenOutXiePanel", "10", "abcdefx", "get_pxie", "0保险箱密码不正确", "保险箱密码不正确", "2", "10" },
		};
		// Each amount panel uses input 2 for the amount and input 3 for the password, which is
		// left empty on deposits.
		foreach (string[] s in steps)
		{
			Game.Click("UIGameTools", s[0]);
			Type(2, s[1]);
			Type(3, s[2]);
			// bankpsw is posted only when a password was typed, so deposits carry none; the amount
			// is always posted as putmoney, for crabs and withdrawals too.
			string psw = s[2].Length > 0 ? "&bankpsw=" + ZXBase.getMD5String(s[2]) : "";
			Assert.Equal("/bank/" + s[3] + ".asp " + LoginFields + psw + "&putmoney=" + s[1], pages.Post("bank/" + s[3] + ".asp", s[4], "Safe_Ok_OnClick"));
			Assert.Equal(s[5], Game.Label(Item + "Error"));
			Assert.Equal(s[6], Game.Label(Item + "lbltxt_0"));
			Assert.Equal(s[7], Game.Label(Item + "lbltxt_1"));
			// The last step gets "0保险箱密码不正确", so the game shows the text and the amounts stay at 2
			// carried and 10 banked.
			Game.Click("UIGameTools", "Safe_Return_OnClick");
		}
		// the main screen follows: carried beans and crabs, banked beans
		Assert.Equal("6600", Game.Label("UIManage/pNick/Button_Nick0/Labelcoin2"));
		// Carried crabs go from 12 to 2 after banking 10, and the bad-password step leaves them
		// there.
		Assert.Equal("2", Game.Label("UIManage/pNick/Button_Nick0/PangXieNum"));
		// hall_userinfo[2] holds the banked beans: 500 + 3000 - 800 = 2700.
		Assert.Equal(2700, GameManage.hall_userinfo[2]);
		Assert.Equal("2700", Game.Label("UIGameTools/SafePanel/main/LabelInDou"));
	}

	/// <summary>
	/// Every check fails in the game itself, so nothing is posted for it.
	/// </summary>
	[Fact]
	public void BankChecksAmountsAndPasswordsBeforePosting()
	{
		using FakeServer server = Game.Start();
		using Pages pages = new Pages();
		// The reply has 1 in fifth place, so the panel goes straight to the amounts without asking
		// for a first password.
		Game.LogIn(server);
		pages.Post("bank/index.asp", "18800,12,500,0,1,0", "SafeBtnClick");
		// page opened, amount, password, text shown
		string[][] checks =
		{
			new[] { "Safe_OpenInDouPanel", "", "", "请输入要存入的快乐豆数" },
			new[] { "Safe_OpenInDouPanel", "1x0", "", "输入的存入快乐豆格式不对" },
			new[] { "Safe_OpenInDouPanel", "99", "", "存入金额不能少于100" },
			new[] { "Safe_OpenInXiePanel", "", "", "请输入要存入的螃蟹数" },
			new[] { "Safe_OpenInXiePanel", "9.5", "", "输入的存入螃蟹格式不对" },
			new[] { "Safe_OpenInXiePanel", "9", "", "存入金额不能少于10" },
			new[] { "Safe_OpenOutDouPanel", " ", "abcdefg", "请输入要取出的快乐豆数" },
			new[] { "Safe_OpenOutDouPanel", "abc", "abcdefg", "输入的取出快乐豆格式不对" },
			new[] { "Safe_OpenOutDouPanel", "99", "abcdefg", "取出金额不能少于100" },
			new[] { "Safe_OpenOutDouPanel", "100", "abcde", "请输入保险箱密码，不少于6位" },
			new[] { "Safe_OpenOutXiePanel", "", "abcdefg", "请输入要取出的螃蟹数" },
			new[] { "Safe_OpenOutXiePanel", "-", "abcdefg", "输入的取出螃蟹格式不对" },
			new[] { "Safe_OpenOutXiePanel", "9", "abcdefg", "取出金额不能少于10" },
			new[] { "Safe_OpenOutXiePanel", "10", "abcde", "请输入保险箱密码，不少于6位" },
			// first password: new, repeat
			new[] { "Safe_NewPassWord_OnClick", "abcde", "abcde", "保险箱密码不能少于6位" },
			new[] { "Safe_NewPassWord_OnClick", "abcdefghijklm", "abcdefghijklm", "保险箱密码不能大于12位" },
			new[] { "Safe_NewPassWord_OnClick", " abcdef", " abcdef", "保险箱密码不能包含有空格" },
			new[] { "Safe_NewPassWord_OnClick", "abcdefg", "abcdefh", "输入的新保险箱密码跟重复密码不一致" },
		};
		foreach (string[] c in checks)
		{
			Game.Click("UIGameTools", c[0]);
			// The first-password panel has no amount field, so its two passwords sit one input
			// lower than on the amount panels.
			bool isNew = c[0] == "Safe_NewPassWord_OnClick";
			Type(isNew ? 1 : 2, c[1]);
			Type(isNew ? 2 : 3, c[2]);
			Game.Click("UIGameTools", "Safe_Ok_OnClick");
			Assert.Equal(c[3], Game.Label(Item + "Error"));
		}
		// changed password: old, new, repeat
		Game.Click("UIGameTools", "Safe_SetPassWord_OnClick");
		// Item_lbl_1 now labels input 1 as the old password, so inputs 1, 2 and 3 take old, new
		// and repeat.
		Assert.Equal("旧保险箱密码：", Game.Label(Item + "item_lbl_1"));
		string[][] changes =
		{
			new[] { "abcde", "newpass1", "newpass1", "请输入旧保险箱密码，不少于6位" },
			new[] { "abcdefg", "newpa", "newpa", "新保险箱密码不能少于6位" },
			new[] { "abcdefg", "newpass1234567", "newpass1234567", "新保险箱密码不能大于12位" },
			new[] { "abcdefg", "newpass1 ", "newpass1 ", "新保险箱密码不能包含有空格" },
			new[] { "abcdefg", "newpass1", "newpass2", "输入的新保险箱密码跟重复密码不一致" },
		};
		// The inputs keep their text between rows; each row overwrites all three.
		foreach (string[] c in changes)
		{
			Type(1, c[0]);
			Type(2, c[1]);
			Type(3, c[2]);
			Game.Click("UIGameTools", "Safe_Ok_OnClick");
			Assert.Equal(c[3], Game.Label(Item + "Error"));
		}
		// The only post so far is the index page: every check above was refused before posting.
		Assert.Equal(1, pages.Count);
		// Inputs 1 and 2 still hold "abcdefg" and "newpass1" from the last row; fixing the repeat
		// is enough to pass.
		Type(3, "newpass1");
		Assert.Equal("/bank/setpsw.asp " + LoginFields + "&oldbankpsw=" + ZXBase.getMD5String("abcdefg") + "&bankpsw=" + ZXBase.getMD5String("newpass1"),
			pages.Post("bank/setpsw.asp", "0旧保险箱密码不正确", "Safe_Ok_OnClick"));
		Assert.Equal("旧保险箱密码不正确", Game.Label(Item + "Error"));
	}

	[Fact]
	public void ExchangeShowsTheRatesThenRefusesOrExchanges()
	{
		using FakeServer server = Game.Start();
		using Pages pages = new Pages();
		Game.LogIn(server);
		// From this reply the panel shows 8800 beans and 500 crabs, and option A at 200 and option
		// B at 150000; 12 goes into the hint text.
		Assert.Equal("/pxtdou/index.asp " + LoginFields, pages.Post("pxtdou/index.asp", "18800,500;200,600,40000,150000,12", "OnExchangeClick"));
		Assert.Equal("8800", Game.Label("UIGameTools/ExchangePanel/offset/Dou"));
		Assert.Equal("500", Game.Label("UIGameTools/ExchangePanel/offset/PangXie"));
		Assert.Equal("200", Game.Label("UIGameTools/ExchangePanel/offset/btnA/hnum_0"));
		Assert.Equal("150000", Game.Label("UIGameTools/ExchangePanel/offset/btnB/hnum_1"));
		Assert.Equal("快乐豆12小时才能换一次，所得快乐豆会自动增加到您随身所带中。", Game.Label("UIGameTools/ExchangePanel/offset/item_lbl_2"));

		// Option B needs 600 crabs and only 500 are carried, so the game refuses with a message
		// box and posts nothing.
		Game.Click("UIGameTools", "OnExBtnBClick");
		Assert.Equal("您随身所带螃蟹不够600，不能兑换。", Game.Label("UIMsgBox/Label"));
		Assert.Equal(1, pages.Count);
		Game.Click("UIMsgBox/btnOk");

		// Option A posts actype=0; the reply gives 48800 beans and 500 - 200 = 300 crabs.
		Assert.Equal("/pxtdou/ptdou.asp " + LoginFields + "&actype=0", pages.Post("pxtdou/ptdou.asp", "148800,300", "OnExBtnAClick"));
		Assert.Equal("螃蟹换豆成功！所得豆已加到您随身豆中。", Game.Label("UIMsgBox/Label"));
		Assert.Equal("48800", Game.Label("UIGameTools/ExchangePanel/offset/Dou"));
		Assert.Equal("48800", Game.Label("UIManage/pNick/Button_Nick0/Labelcoin2"));
		Assert.Equal("300", Game.Label("UIManage/pNick/Button_Nick0/PangXieNum"));
		Game.Click("UIMsgBox/btnOk");
		// Closing the success message closes the exchange panel too.
		Assert.False(Game.Find("UIGameTools/ExchangePanel").activeInHierarchy);
	}

	[Fact]
	public void RechargeChecksTheCardThenShowsTheBillingAnswerAndOpensPayPages()
	{
		using FakeServer server = Game.Start();
		using Pages pages = new Pages();
		Game.LogIn(server);
		Game.Click("UIGameTools", "OnRechangeClick");
		Assert.Equal("zhang3", Game.Label(Card + "Label_name"));
		// The sprite shows that the recharge panel opens on the dapai8 tab.
		Assert.Equal("dapai8_B", Game.Find(Card + "Btn_dapai8/Background").GetComponent<UISprite>().spriteName);
		// tab, card number, card password, text shown
		string[][] checks =
		{
			new[] { "OnDapai8Click", "1234", "12345", "打牌吧充值卡卡号不少于5位" },
			new[] { "OnDapai8Click", "1234a", "12345", "打牌吧充值卡卡号格式不对" },
			new[] { "OnDapai8Click", "12345", "1234", "打牌吧充值卡密码不少于5位" },
			new[] { "OnDapai8Click", "12345", "12345678901234567890", "打牌吧充值卡密码格式不对" },
			new[] { "OnTianXingClick", "ab-12", "12345", "天星/天宏充值卡卡号格式不对" },
			new[] { "OnTianXingClick", "ab123", "cd_45", "天星/天宏充值卡密码格式不对" },
		};
		// Each row picks its tab before typing, because the dapai8 and TianXing tabs check the
		// card differently.
		foreach (string[] c in checks)
		{
			Game.Click("UIGameTools", c[0]);
			Game.Find(Card + "Input_CardNum").GetComponent<UIInput>().text = c[1];
			Game.Find(Card + "Input_CardPsw").GetComponent<UIInput>().text = c[2];
			Game.Click("UIGameTools", "OnCzBtnClick");
			Assert.Equal(c[3], Game.Label(Card + "Error"));
		}
		// No check reached the billing page.
		Assert.Equal(0, pages.Count);
		// The card number "ab123" and the TianXing tab remain from the last row; only the password
		// is replaced.
		Game.Find(Card + "Input_CardPsw").GetComponent<UIInput>().text = "cd345";
		// The card post has no login password and sends the card fields as typed, with no md5.
		Assert.Equal("/cz/card_pay_1.asp userid=10001&cardNum=ab123&cardpsw=cd345", pages.Post("cz/card_pay_1.asp", "0充值未完成", "OnCzBtnClick"));
		Assert.Equal("充值未完成", Game.Label(Card + "Error"));

		Game.Click("UIGameTools", "OnOtherClick");
		Assert.True(Game.Find("UIGameTools/RechangePanel/other").activeInHierarchy);
		Assert.False(Game.Find("UIGameTools/RechangePanel/dapai8").activeInHierarchy);
		// The pay pages are opened through OpenURL, which the test sees as lines printed to the
		// console, so the console is captured and restored.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Game.Click("UIGameTools", "OnType0Click");
			Game.Click("UIGameTools", "OnType5Click");
		}
		finally
		{
			Console.SetOut(console);
		}
		// Each pay tab opens pay_other.asp with its own payway number; "\r" is stripped so the
		// text matches on any newline style.
		Assert.Equal("OpenURL: " + Game.Web + "cz/pay_other.asp?payway=0\nOpenURL: " + Game.Web + "cz/pay_other.asp?payway=5\n", printed.ToString().Replace("\r", ""));
		// the Player takes no --web that the pages' paths can't be appended to (here they would land on the bank page)
		Assert.Equal(2, Program.Main(new[] { "--server", "127.0.0.1:1", "--web", Game.Web + "bank/index.asp?" }));
	}

	/// <summary>
	/// Input numbers follow the scene names input_txt_1 to input_txt_3.
	/// </summary>
	private static void Type(int input, string text)
	{
		Game.Find(Item + "input_txt_" + input).GetComponent<UIInput>().text = text;
	}

	/// <summary>Plays the web pages on Game.Web: answers a post with the reply set for its page, keeps "page form".</summary>
	private sealed class Pages : IDisposable
	{
		/// <summary>
		/// The listener takes only Game.Web, so the game's page paths must sit beneath it.
		/// </summary>
		private readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// Replies are keyed by request path with its leading slash; posts are appended by the
		/// serving thread and read by the test thread, so both are locked.
		/// </summary>
		private readonly Dictionary<string, string> replies = new Dictionary<string, string>();
		private readonly List<string> posts = new List<string>();

		public Pages()
		{
			listener.Prefixes.Add(Game.Web);
			listener.Start();
			// A background thread keeps a blocked GetContext from holding the test process open.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int Count
		{
			get { lock (posts) return posts.Count; }
		}

		/// <summary>Sets the page's reply, clicks, runs frames until the game has dealt with the answer; returns the post.</summary>
		public string Post(string page, string reply, string click)
		{
			lock (replies) replies["/" + page] = reply;
			int n = Count;
			Game.Click("UIGameTools", click);
			// A new post alone isn't enough: the game may not yet have handled the reply, so the
			// wait also needs the waiter to be hidden.
			Game.Until(() => Count > n && !UIManage.WaiterIsShow());
			// Posts[n] is the first post after the click, the one this click made.
			lock (posts) return posts[n];
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					// GetContext blocks until a request comes; after Dispose closes the listener
					// it throws, and the catch ends the loop.
					HttpListenerContext ctx = listener.GetContext();
					string path = ctx.Request.Url.AbsolutePath;
					string form = WebUtility.UrlDecode(new StreamReader(ctx.Request.InputStream).ReadToEnd());
					string reply;
					// A page with no reply set gets "0".
					lock (replies) reply = replies.TryGetValue(path, out string r) ? r : "0";
					// The post is logged before the answer is sent, so Count has already gone up
					// when the game gets the reply.
					lock (posts) posts.Add(path + " " + form);
					byte[] bytes = Encoding.UTF8.GetBytes(reply);
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				}
			}
			catch (Exception)
			{
				// closed
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
