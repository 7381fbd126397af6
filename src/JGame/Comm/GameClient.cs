using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace JGame.Comm
{
	/// <summary>
	/// The one connection of the game to its server, for the hall, the rooms and the table: text
	/// lines in UTF-8, the first character the kind, fields split by GameSdkConfig.SEPARAT_CHAR.
	/// A background thread per connection connects and reads; every reply is handed to the game the
	/// way the game reads it: GameManage.GameState (read and reset by GameManage.Update once a
	/// frame), GameClientMsg, RecRoomInfo, CurrentPaiDuiNum, MssageBoxActType/MessageBoxText, the
	/// hall_userinfo array (filled in place) and, for table messages, ServerAction's queue.
	/// </summary>
	public class GameClient
	{
		/// <summary>Where to get a new client when the server says this one is too old (act type 20).</summary>
		public static string gamehall_down_url;

		/// <summary>
		/// Filled in place on every hall login: GameManage keeps a reference to this same array.
		/// [0] crabs, [2] bank beans, [3] user id, [5] level, [6] beans, [7] head, [8] tickets,
		/// [9] recharge kind.
		/// </summary>
		public int[] hall_userinfo = new int[10];

		/// <summary>1 when the last room login rejoined a game in progress, else 0.</summary>
		public int isreconn_game = 0;

		/// <summary>
		/// A table made on a room login: it takes the table messages ("G" lines) of the connection.
		/// </summary>
		internal interface ITable
		{
			void OnTableMsg(string msg);
			void CloseTable();
		}

		private const int CONNECT_TIMEOUT_MS = 8000;
		private const int RESUME_TRIES = 3;
		private const int RESUME_DELAY_MS = 2000;
		private const string ERR_CONNECT = "无法连接服务器，请检查网络后重试";
		private const string ERR_LOST = "与服务器的连接已断开，请重试";
		private const string ERR_RESUME = "网络中断，无法重新连接到游戏，请重新进入房间。";

		private static readonly UTF8Encoding utf8 = new UTF8Encoding(false);
		private const char SEP = GameSdkConfig.SEPARAT_CHAR;

		// The state this client last put in GameManage.GameState (any client: the state is global).
		private static GameManage.GameStateType posted_state;
		private static bool has_posted = false;

		private readonly object sync = new object();
		private Link cur_link = null;
		private string game_keys;

		// The hall login, kept for logging in again on a reconnect.
		private string svr_ip = null;
		private int svr_port = 0;
		private string login_uname = null;
		private string login_md5psw = null;
		private string login_gameid = null;
		private int login_platform = 0;
		private string login_mobile = null;
		private int login_flag = 0;
		private bool hall_ok = false;

		private int room_id = -1;
		private int room_type = -1;
		private int room_reconn = 0;		// flag sent with the next room login
		private bool want_room = false;		// a room login waits for its answer
		private bool resuming = false;		// reconnecting: hall login again, then the room
		private int resume_tries = 0;
		private char wait_reply = '\0';		// the reply a request waits for: 'L', 'R', 'N', 'M'
		private ITable cur_table = null;
		private long last_data_ms = 0;

		protected GameClient(string keys)
		{
			game_keys = keys;
		}

		/// <summary>
		/// One TCP connection and the thread that connects and reads it. Lines sent before it is
		/// connected wait and go out in order once it is.
		/// </summary>
		private class Link
		{
			public string ip;
			public int port;
			public TcpClient tcp;
			public NetworkStream stream;
			public bool connected = false;
			public volatile bool closed = false;	// closed on purpose: its end is not a loss
			public List<string> pending = new List<string>();
			public readonly object wlock = new object();

			public void Send(string line)
			{
				lock (wlock)
				{
					if (closed)
					{
						return;
					}
					if (!connected)
					{
						pending.Add(line);
						return;
					}
					try
					{
						byte[] bts = utf8.GetBytes(line + "\n");
						stream.Write(bts, 0, bts.Length);
						stream.Flush();
					}
					catch
					{
						// the reader sees the broken connection and reports it
					}
				}
			}

			public void Close()
			{
				lock (wlock)
				{
					connected = false;
					if (tcp != null)
					{
						try
						{
							tcp.Close();
						}
						catch
						{
						}
					}
				}
			}
		}

		/*---------------------------- called by the game ----------------------------*/

		/// <summary>
		/// Hall login on a new connection to ip:port. Answers: GameState LoginHallSuccess (with
		/// hall_userinfo and GameManage.RecRoomInfo filled) or LoginHallFail with GameClientMsg.
		/// </summary>
		public void startLoginHall(string uname, string pwd, string ip, int port, string gameId, int platform, string mobileType, int flag)
		{
			lock (sync)
			{
				svr_ip = ip;
				svr_port = port;
				login_uname = uname;
				login_md5psw = ZXBase.getMD5String(pwd);
				login_gameid = gameId;
				login_platform = platform;
				login_mobile = mobileType;
				login_flag = flag;
				resuming = false;
				resume_tries = 0;
				want_room = false;
				LeaveRoom();
				wait_reply = 'L';
				OpenLink(ip, port);
			}
			Send(LoginLine());
		}

		/// <summary>
		/// Register: regInfo is the message Reg builds (md5 password, name, id card, phone info).
		/// Answers: GameState Reg_ok with the reply in GameClientMsg, or Reg_fail when the connection fails.
		/// </summary>
		public void startUserReg(string userId, string regInfo, string ip, int port)
		{
			lock (sync)
			{
				wait_reply = 'R';
				KeepLink(ip, port);
			}
			Send("R" + userId + SEP + regInfo);
		}

		/// <summary>
		/// Is this name taken? Answers: GameState Reg_quname with GameClientMsg "1name" (taken) or
		/// "0name" (free).
		/// </summary>
		public void queryUserUname(string userId, string ip, int port)
		{
			lock (sync)
			{
				wait_reply = 'N';
				KeepLink(ip, port);
			}
			Send("N" + userId);
		}

		/// <summary>
		/// Enter a room. When the connection has gone since the hall login, the hall login is done
		/// again first. Answers: GameState LoginRoomSuccess (after the table is made and
		/// GameManage.OnGameTableShow ran) or LoginRoomFail with GameClientMsg.
		/// </summary>
		public void startLoginGameRoom(int roomId)
		{
			bool relogin = false;
			lock (sync)
			{
				room_id = roomId;
				room_reconn = 0;
				want_room = true;
				resuming = false;
				resume_tries = 0;
				if (LinkAlive() && hall_ok)
				{
					wait_reply = 'M';
				}
				else if (login_uname != null)
				{
					wait_reply = 'L';
					OpenLink(svr_ip, svr_port);
					relogin = true;
				}
				else
				{
					want_room = false;
					GameManage.GameClientMsg = ERR_CONNECT;
					GameManage.GameState = GameManage.GameStateType.LoginRoomFail;
					return;
				}
			}
			if (relogin)
			{
				Send(LoginLine());
			}
			else
			{
				Send(RoomLine());
			}
		}

		/// <summary>A table command: E, K…, T, Q, F…, I….</summary>
		public void sendDataToGameClient(string data)
		{
			Send("G" + data);
		}

		/// <summary>
		/// Reconnect now (after a pause, or when the network changed or the server went silent):
		/// the connection is replaced, the hall login done again with the saved name and password,
		/// then the room entered again with the reconnect flag.
		/// </summary>
		public void ResumeConnect(int type)
		{
			lock (sync)
			{
				if (login_uname == null)
				{
					return;
				}
				resume_tries = 0;
			}
			StartResume();
		}

		/// <summary>
		/// Closes the connection. The end is then handled like any loss: GameManage.tobeReConnect
		/// decides whether to reconnect, which it refuses when the game set DisconnectionType to 0
		/// first (OnDisable); ChangeNetWork leaves it set so the game reconnects over the new
		/// network. A type other than 0 closes without asking.
		/// </summary>
		public void do_closeConnect(int type)
		{
			Link lk;
			lock (sync)
			{
				lk = cur_link;
				if (lk != null && type != 0)
				{
					resuming = false;
					CloseLink();
					return;
				}
			}
			if (lk != null)
			{
				lk.Close();
			}
		}

		/// <summary>Seconds since the server last sent anything.</summary>
		public int GetNoDataTime()
		{
			long t = Interlocked.Read(ref last_data_ms);
			if (t == 0)
			{
				return 0;
			}
			return (int)((NowMs() - t) / 1000);
		}

		private static long NowMs()
		{
			return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>The room type of the last room login (0..5, 100 and up a match), -1 for none.</summary>
		public int GetCurRoomType()
		{
			return room_type;
		}

		/// <summary>Leaves the room and drops the table; the hall login stays.</summary>
		public void LogoutGameRoom()
		{
			Send("O");
			lock (sync)
			{
				want_room = false;
				resuming = false;
				LeaveRoom();
			}
		}

		/// <summary>Closes the connection for good and forgets the login.</summary>
		public void LogoutHall()
		{
			lock (sync)
			{
				CloseLink();
				want_room = false;
				resuming = false;
				wait_reply = '\0';
				login_uname = null;
				login_md5psw = null;
				LeaveRoom();
			}
		}

		/*---------------------------- tables ----------------------------*/

		/// <summary>The table of a room login; the game's client makes its own kind.</summary>
		internal virtual ITable NewTable(int tablenum)
		{
			return null;
		}

		// Call with sync held.
		private void LeaveRoom()
		{
			if (cur_table != null)
			{
				cur_table.CloseTable();
				cur_table = null;
			}
			room_id = -1;
			room_type = -1;
			isreconn_game = 0;
		}

		/*---------------------------- connection ----------------------------*/

		// Call with sync held: the connection, if any, is closed on purpose (its end is no loss).
		private void CloseLink()
		{
			if (cur_link != null)
			{
				cur_link.closed = true;
				cur_link.Close();
			}
			cur_link = null;
			hall_ok = false;
		}

		// Call with sync held. The old connection, if any, is closed on purpose.
		private void OpenLink(string ip, int port)
		{
			CloseLink();
			Link lk = new Link();
			lk.ip = ip;
			lk.port = port;
			lk.tcp = new TcpClient();
			cur_link = lk;
			Thread th = new Thread(() => RunLink(lk));
			th.IsBackground = true;
			th.Name = "GameClient";
			th.Start();
		}

		// Call with sync held: keeps an open connection to the same server, else opens one.
		private void KeepLink(string ip, int port)
		{
			if (!LinkAlive() || cur_link.ip != ip || cur_link.port != port)
			{
				OpenLink(ip, port);
			}
		}

		private bool LinkAlive()
		{
			return cur_link != null && !cur_link.closed;
		}

		private void Send(string line)
		{
			Link lk;
			lock (sync)
			{
				lk = cur_link;
			}
			if (lk != null)
			{
				lk.Send(line);
			}
		}

		private void RunLink(Link lk)
		{
			try
			{
				IAsyncResult ar = lk.tcp.BeginConnect(lk.ip, lk.port, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT_MS))
				{
					throw new TimeoutException();
				}
				lk.tcp.EndConnect(ar);
				lock (lk.wlock)
				{
					if (lk.closed)
					{
						return;
					}
					lk.stream = lk.tcp.GetStream();
					lk.connected = true;
					List<string> early = lk.pending;
					lk.pending = new List<string>();
					foreach (string line in early)
					{
						byte[] bts = utf8.GetBytes(line + "\n");
						lk.stream.Write(bts, 0, bts.Length);
					}
				}
			}
			catch
			{
				lk.Close();
				if (!lk.closed)
				{
					OnLinkEnd(lk, false);
				}
				return;
			}

			Interlocked.Exchange(ref last_data_ms, NowMs());
			try
			{
				StreamReader reader = new StreamReader(lk.stream, utf8, false);
				string line;
				while ((line = reader.ReadLine()) != null && !lk.closed)
				{
					Interlocked.Exchange(ref last_data_ms, NowMs());
					if (line.Length == 0)
					{
						continue;
					}
					try
					{
						OnLine(lk, line);
					}
					catch
					{
						// a malformed line is dropped; the connection carries on
					}
				}
			}
			catch
			{
			}
			lk.Close();
			if (!lk.closed)
			{
				OnLinkEnd(lk, true);
			}
		}

		/// <summary>
		/// The connection could not be made (connected false) or ended without being closed on
		/// purpose. A request still waiting for its answer fails; otherwise the game is asked
		/// whether to reconnect.
		/// </summary>
		private void OnLinkEnd(Link lk, bool connected)
		{
			char waited;
			bool room;
			bool resume;
			lock (sync)
			{
				if (lk != cur_link)
				{
					return;
				}
				cur_link = null;
				hall_ok = false;
				waited = wait_reply;
				wait_reply = '\0';
				room = want_room;
				resume = resuming;
			}
			string why = connected ? ERR_LOST : ERR_CONNECT;
			if (!resume)
			{
				if (room && (waited == 'L' || waited == 'M'))
				{
					want_room = false;
					Fail(GameManage.GameStateType.LoginRoomFail, why);
					return;
				}
				if (waited == 'L')
				{
					Fail(GameManage.GameStateType.LoginHallFail, why);
					return;
				}
				if (waited == 'R' || waited == 'N')
				{
					Fail(GameManage.GameStateType.Reg_fail, why);
					return;
				}
			}

			WaitPosted();	// tobeReConnect sets GameState itself
			if (!GameManage.tobeReConnect())
			{
				resuming = false;
				return;
			}
			// tobeReConnect has set GameState = Disconnection.
			posted_state = GameManage.GameStateType.Disconnection;
			has_posted = true;
			if (resume)
			{
				resume_tries++;
				if (resume_tries >= RESUME_TRIES)
				{
					GiveUpResume(ERR_RESUME);
					return;
				}
				Thread.Sleep(RESUME_DELAY_MS);
				lock (sync)
				{
					if (cur_link != null || !resuming)
					{
						return;	// reconnected or stopped meanwhile
					}
				}
			}
			else
			{
				resume_tries = 0;
			}
			StartResume();
		}

		/// <summary>New connection, hall login with the saved data, then the room with flag 1.</summary>
		private void StartResume()
		{
			lock (sync)
			{
				if (login_uname == null)
				{
					resuming = false;
					return;
				}
				resuming = true;
				want_room = room_id >= 0;
				room_reconn = 1;
				wait_reply = 'L';
				OpenLink(svr_ip, svr_port);
			}
			Send(LoginLine());
		}

		private void GiveUpResume(string text)
		{
			lock (sync)
			{
				resuming = false;
				want_room = false;
				resume_tries = 0;
			}
			GameManage.GameClientMsg = text;
			GameManage.MessageBoxText = text;
			GameManage.MssageBoxActType = 10;	// leaves the room when confirmed
			PostState(GameManage.GameStateType.ShowMessageBox);
		}

		/// <summary>A login refused with "1" and a text: a reconnect gives up, else the state with the text.</summary>
		private void Refused(string data, bool resume, GameManage.GameStateType state)
		{
			string text = data.Length > 0 ? data.Substring(1) : string.Empty;
			if (resume)
			{
				GiveUpResume(text.Length > 0 ? text : ERR_RESUME);
			}
			else
			{
				Fail(state, text);
			}
		}

		private void Fail(GameManage.GameStateType state, string text)
		{
			GameManage.GameClientMsg = text;
			PostState(state);
		}

		/// <summary>
		/// GameManage.Update takes one state a frame and sets Wait when it has; so that a quick
		/// second answer does not overwrite a first one not yet taken, this waits (reader thread
		/// only, at most 0.6 s) until the state this client set last has been taken.
		/// </summary>
		private static void PostState(GameManage.GameStateType state)
		{
			WaitPosted();
			posted_state = state;
			has_posted = true;
			GameManage.GameState = state;
		}

		private static void WaitPosted()
		{
			for (int i = 0; i < 30 && has_posted && GameManage.GameState == posted_state; i++)
			{
				Thread.Sleep(20);
			}
		}

		/*---------------------------- lines from the server ----------------------------*/

		private void OnLine(Link lk, string line)
		{
			lock (sync)
			{
				if (lk != cur_link)
				{
					return;
				}
			}
			char kind = line[0];
			string data = line.Substring(1);
			switch (kind)
			{
			case 'L':
				OnHallLogin(data);
				break;
			case 'R':
				OnRegister(data);
				break;
			case 'N':
				ClearWait('N');
				GameManage.GameClientMsg = data;
				PostState(GameManage.GameStateType.Reg_quname);
				break;
			case 'M':
				OnRoomLogin(data);
				break;
			case 'P':
				GameManage.CurrentPaiDuiNum = ParseInt(data);
				PostState(GameManage.GameStateType.PaiDui);
				break;
			case 'B':
				{
					string[] ps = data.Split(new char[] { SEP }, 2);
					GameManage.MessageBoxText = ps.Length > 1 ? ps[1] : null;
					GameManage.MssageBoxActType = ParseInt(ps[0]);
					PostState(GameManage.GameStateType.ShowMessageBox);
				}
				break;
			case 'U':
				OnOldClient(data);
				break;
			case 'G':
				OnTableLine(data);
				break;
			default:
				break;
			}
		}

		/// <summary>"L0" ten ints by ',' SEP room list, or "L1" text.</summary>
		private void OnHallLogin(string data)
		{
			bool resume;
			bool room;
			lock (sync)
			{
				resume = resuming;
				room = want_room;
				if (wait_reply == 'L')
				{
					wait_reply = '\0';
				}
			}
			if (data.Length == 0 || data[0] != '0')
			{
				if (room)
				{
					want_room = false;
				}
				Refused(data, resume, room ? GameManage.GameStateType.LoginRoomFail : GameManage.GameStateType.LoginHallFail);
				return;
			}

			string[] ps = data.Substring(1).Split(new char[] { SEP }, 2);
			string[] vals = ps[0].Split(',');
			for (int i = 0; i < hall_userinfo.Length; i++)
			{
				hall_userinfo[i] = i < vals.Length ? ParseInt(vals[i]) : 0;
			}
			GameManage.RecRoomInfo = ps.Length > 1 ? ps[1] : string.Empty;

			bool enter = false;
			lock (sync)
			{
				hall_ok = true;
				if (room && room_id >= 0)
				{
					wait_reply = 'M';
					enter = true;
				}
				else
				{
					want_room = false;
					resuming = false;
				}
			}
			if (enter)
			{
				if (resume)
				{
					UIManage.ShowMsg_Type = 2;	// back in the hall: the notice that the game is being rejoined
				}
				Send(RoomLine());
			}
			else if (!resume)
			{
				PostState(GameManage.GameStateType.LoginHallSuccess);
			}
		}

		/// <summary>"R" then the answer as Reg.re_register_send reads it: "0…" registered, else "1" and the reason.</summary>
		private void OnRegister(string data)
		{
			ClearWait('R');
			GameManage.GameClientMsg = data;
			PostState(GameManage.GameStateType.Reg_ok);
		}

		/// <summary>
		/// "M0" reconnect SEP room type SEP table number: the table is made, the game told the table
		/// shows (GameManage.OnGameTableShow, which sets statics only), then LoginRoomSuccess.
		/// "M1" text: LoginRoomFail.
		/// </summary>
		private void OnRoomLogin(string data)
		{
			bool resume;
			lock (sync)
			{
				resume = resuming;
				resuming = false;
				want_room = false;
				if (wait_reply == 'M')
				{
					wait_reply = '\0';
				}
			}
			if (data.Length == 0 || data[0] != '0')
			{
				if (!resume)
				{
					lock (sync)
					{
						LeaveRoom();
					}
				}
				Refused(data, resume, GameManage.GameStateType.LoginRoomFail);
				return;
			}

			string[] ps = data.Substring(1).Split(SEP);
			lock (sync)
			{
				resume_tries = 0;
				if (cur_table != null)
				{
					cur_table.CloseTable();
				}
				isreconn_game = ParseInt(ps[0]) == 1 ? 1 : 0;
				room_type = ps.Length > 1 ? ParseInt(ps[1]) : room_id;
				int tablenum = ps.Length > 2 ? ParseInt(ps[2]) : 0;
				cur_table = NewTable(tablenum);
			}
			GameManage gm = GameManage.getInstance();
			if (gm != null)
			{
				gm.OnGameTableShow();
			}
			PostState(GameManage.GameStateType.LoginRoomSuccess);
		}

		/// <summary>"U" url SEP text: this client is too old; the game offers the download and exits.</summary>
		private void OnOldClient(string data)
		{
			string[] ps = data.Split(new char[] { SEP }, 2);
			lock (sync)
			{
				if (wait_reply == 'L')
				{
					wait_reply = '\0';
					GameManage.SetLoginTimeOut(0);
				}
				resuming = false;
				want_room = false;
			}
			gamehall_down_url = ps[0];
			GameManage.MessageBoxText = ps.Length > 1 ? ps[1] : string.Empty;
			GameManage.MssageBoxActType = 20;
			PostState(GameManage.GameStateType.ShowMessageBox);
		}

		/// <summary>
		/// A table message goes to the table; without one (in the hall) straight to ServerAction,
		/// which takes '#' messages anywhere. New game keys ("#A…") are also kept for the next login.
		/// </summary>
		private void OnTableLine(string msg)
		{
			if (msg.Length == 0)
			{
				return;
			}
			if (msg.StartsWith("#A"))
			{
				game_keys = msg.Substring(2);
			}
			ITable table;
			lock (sync)
			{
				table = cur_table;
			}
			if (table != null)
			{
				table.OnTableMsg(msg);
			}
			else
			{
				ServerAction.addGameClientMsg(msg);
			}
		}

		/*---------------------------- helpers ----------------------------*/

		private void ClearWait(char kind)
		{
			lock (sync)
			{
				if (wait_reply == kind)
				{
					wait_reply = '\0';
				}
			}
		}

		private string LoginLine()
		{
			StringBuilder sb = new StringBuilder(120);
			lock (sync)
			{
				sb.Append('L').Append(login_uname).Append(SEP).Append(login_md5psw).Append(SEP);
				sb.Append(login_gameid).Append(SEP).Append(login_platform).Append(SEP);
				sb.Append(login_mobile).Append(SEP).Append(login_flag).Append(SEP).Append(game_keys);
			}
			return sb.ToString();
		}

		private string RoomLine()
		{
			lock (sync)
			{
				return "M" + room_id + SEP + room_reconn;
			}
		}

		private static int ParseInt(string s)
		{
			int v;
			if (s != null && int.TryParse(s.Trim(), out v))
			{
				return v;
			}
			return 0;
		}
	}
}
