/*
 * Runs the client side of a networked mahjong table in Unity. One MonoBehaviour holds the shared
 * connection (m_GameClient) and a set of static flags that the network layer and the UI read and
 * write. Server messages arrive as delimited strings through public handlers such as Player_Enter,
 * StartPaoFen, TurnToPlay and GameEnd. Each handler parses its string, turns server seats into
 * display seats with GameSdkConfig.GetDisplaySite, and passes the results to MJGame, the Desk
 * players and UIManage. Other code posts a GameStateType into the static GameState, and each
 * Update handles it once through CheckLoginState. Update also runs a 30-second login timeout and,
 * once the player is in a room, a reachability check every second that can trigger a throttled
 * reconnect.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using Debug=UnityEngine.Debug;
using JGame.Comm;


public class GameManage : MonoBehaviour
{

	 //游戏参数
	public   const  int  GameID=2;
	public   const  int  VER = 1;
	private  const int KeepLiveTime = 15;  //客户端给服务器发送消息的时间间隔（保持客户端在线状态）
	
	public readonly int ServerPort =4002;//游戏管理端口
	public readonly int gamePort =4001;  //游戏地址端口
	
	public string  Userid;
	public string  UserPwd;
	
	/// <summary>
	/// Written by handlers and by code outside this class, and read once per frame by Update. Any
	/// value other than Wait is handled on the next frame and then put back to Wait.
	/// </summary>
	public static GameStateType GameState;
	
	/// <summary>
	/// Set to 1 when a room login succeeds or a round is restored, and to 0 on logout, on going
	/// back to login and in OnDisable. tobeReConnect asks for a reconnect only while it is 1.
	/// </summary>
	public static  int DisconnectionType =-1;
	public static  string MessageBoxText =string.Empty;
	/// <summary>
	/// -1 means no message box is pending. OnShowMessageBox reads this value to choose the box's
	/// follow-up action and resets it. tobeReConnect stays false unless it is -1.
	/// </summary>
	public static  int MssageBoxActType =-1;
	/// <summary>
	/// 1 while a dropped round is being recovered. While it is 1, SetPlayer_Ready and RecountComm
	/// clear the table, and ExitGameTable skips the full reset.
	/// </summary>
	public static  int isReconnectGame =  0;
	public static  string RecRoomInfo;
	
	public static GameManage instance;
	
	public static  GameClient m_GameClient = null;
	/// <summary>
	/// Points at the GameClient's own array and is re-pointed whenever a new client is made. The
	/// indexes used here are 0, 3, 5, 6, 7 and 8.
	/// </summary>
	public static  int[] hall_userinfo = null;
	public static  List<string[]> RoomListInfo;
	
	/// <summary>
	/// 1 while a round is in progress and 0 between rounds. Player_Exit, the ready handlers and the
	/// first branch of OnLoginRoomOk act only when it is 0.
	/// </summary>
	public static  int gamestart_state=0;
	/// <summary>
	/// Scene depth as this class sets it: 0 after going back to login, 1 after leaving a room, 2 on
	/// entering a room and 3 at the table. Several checks compare against it with &gt; 1 or &gt; 2.
	/// </summary>
	public static  int gamescene_type = 0;
	
	/// <summary>
	/// 0 means no timeout is armed. 1 is the hall stage and 2 is the room stage, which
	/// LoginToGameRoom arms. LoginTimeOut compares this with gamescene_type + 1.
	/// </summary>
	public static  int login_timeout_type=0;
	public static  float login_timeout_time = 0.0f; 
	public static  int CurrentPaiDuiNum = 0;
	
	public static byte socketState=0;
	
	public static  MyInifo MyGameInfo=new MyInifo();//当前登录用户信息
	
	/// <summary>
	/// Starts at -2, a value that no normalized g_type can take, so the first InitHhmjGameClient
	/// call always builds a client.
	/// </summary>
	private static int cur_init_gametype=-2;
	
	public  MJGame  majiangGame;
	// 桌子对象
	public Desk TableDesk=new Desk();
	public GameObject UIRoot;
	
	public UIFont gameFont;
	public static string GameClientMsg;//传递客户端游戏大厅 服务器游戏房间信息
	
	public Camera handsCamera;
	
	public int RLoginBTime = -1;
	
	private Resolution[] resoList;
	
	/// <summary>
	/// Last reachability seen by check_network_state. Each check compares against it to detect a
	/// change.
	/// </summary>
	private static NetworkReachability c_net_state = NetworkReachability.NotReachable;
	/// <summary>
	/// Reachability saved at room login or at a disconnection. checkWifiNetToUse compares the
	/// current state against it.
	/// </summary>
	private static NetworkReachability use_net_state = NetworkReachability.NotReachable;
	
	/// <summary>
	/// 0 turns the per-second network check off. Any other value is the Time.time of the last
	/// check. It is armed on LoginRoomSuccess and cleared on hall login and on logout.
	/// </summary>
	private static float t_check_net = 0.0f;
	
	/// <summary>
	/// Time of the last reachability change that is still waiting for its follow-up check, or 0
	/// when none is pending.
	/// </summary>
	private static float last_netchange_time = 0.0f;
	/// <summary>
	/// Time of the last throttled ResumeConnect call. Zeroing it lets the next call through at
	/// once.
	/// </summary>
	private static float last_resumeConnect = 0.0f;
	
	private bool App_isPause = false;


	void Awake()
    {
        instance = this;
    }
	
	/// <summary>
	/// On resume after a pause that was recorded at the table, this reconnects straight away with
	/// type 1, without the 2-second throttle. It also zeroes last_resumeConnect so the next
	/// throttled reconnect is not blocked.
	/// </summary>
	void  OnApplicationPause(bool  pause)
	{
		if(pause==false && App_isPause && gamescene_type>2 && m_GameClient!=null)
		{
			// The check time is refreshed only when checking is already on, so a 0 (off) stays
			// off. The refresh puts off the next reachability check by one second.
			if(t_check_net>0.0f)
			{
				t_check_net = Time.time;
			}
			last_resumeConnect = 0.0f;
			m_GameClient.ResumeConnect(1);
		}
		// A pause is remembered only in a room or at the table with a live client. Elsewhere the
		// flag is cleared, so a later resume does not reconnect.
		if(m_GameClient != null && gamescene_type>1)
		{
			App_isPause = pause;
		}
		else
		{
			App_isPause = false;
		}
	}
	
	
	/// <summary>
	/// Allows at most one reconnect per 2 seconds. For example, after a call at 10.0, a call at
	/// 11.5 is dropped and a call at 12.1 goes through.
	/// </summary>
	void ResumeConnect(int rsdtype)
	{
		if(Time.time > last_resumeConnect + 2)
		{
			last_resumeConnect = Time.time;
			m_GameClient.ResumeConnect(rsdtype);
		}
	}
	

	
	/// <summary>
	/// Returns true, and moves the game to Disconnection, only when a room connection was made
	/// (DisconnectionType 1), no message box is pending, and the player is at the table or a round
	/// is running. last_netchange_time is cleared in every case.
	/// </summary>
	public static bool tobeReConnect()
	{
		last_netchange_time = 0.0f;
		if(DisconnectionType == 1 && MssageBoxActType == -1)
		{
			if(gamescene_type > 2 || gamestart_state > 0)
			{
				isReconnectGame = 1;
				GameState = GameStateType.Disconnection;
				return true;
			}
		}
		return false;
	}
	
	
	void OnApplicationFocus()
	{
	}

    /// <summary>
    /// -1 keeps the current client if there is one, and any other negative value is treated as 0. A
    /// new client is built only when the type changes or no client exists. For example, -1 with no
    /// client becomes 0 and builds one, a later 0 does nothing, and a 1 replaces the client.
    /// </summary>
    public static void InitHhmjGameClient(int g_type)
    {
        if (g_type == -1 && m_GameClient != null)
        {
            return;
        }

        if(g_type < 0)
        {
            g_type = 0;
        }
		
        if (cur_init_gametype != g_type || m_GameClient == null)
        {
            // InitGameID must run before GetGameKeys, which reads JGame.Comm.GlobalVar.GAME_ID to
            // pick the keys for the new client.
            JGame.HhMjClient.GlobalVar.InitGameID(g_type);
            cur_init_gametype = g_type;
			string keys = GameSdkConfig.GetGameKeys(JGame.Comm.GlobalVar.GAME_ID);
            m_GameClient = new JGame.HhMjClient.GameClient(keys);
			// Re-pointed so that every later read of hall_userinfo sees the new client's array.
			hall_userinfo = m_GameClient.hall_userinfo;
            ClientAction.InitGameClient(m_GameClient);
        }
    }
	
	public static GameManage getInstance()
	{
		return instance;
	}
	
	// Use this for initialization
	void Start () 
	{
		// EnterGame makes the first Update hide the waiting animation and clear the notification.
		GameState = GameStateType.EnterGame;
		InitGameApp();
		initHandsCamera();
		StartGame();
		
		majiangGame.aniOverEvent += majiangGame_aniOverEvent;
			
		if(Application.platform == RuntimePlatform.Android)
		{
	        using (AndroidJavaClass jc = new AndroidJavaClass("com.melvovex.hhmj_plugin.MainActivity"))
	        { 

	        }
		}
		
	}
	
	
	/// <summary>
	/// DisconnectionType is set to 0 before the connection closes, so tobeReConnect returns false
	/// from then on.
	/// </summary>
	void OnDisable()
	{
		DisconnectionType = 0;
		if (m_GameClient != null)
		{
			m_GameClient.do_closeConnect(0);
		}
	}

    /// <summary>
    /// Chooses the camera pose from the aspect ratio, with a tolerance of 0.1. For example,
    /// 1024x768 gives 1.333, the 4:3 branch, and 1920x1080 gives 1.778, the 16:9 branch. 1280x800
    /// gives 1.6 and falls into the last branch, which matches the 16:9 pose.
    /// </summary>
    void initHandsCamera()
    {
        float rate = (float)Screen.width / (float)Screen.height;
        if (Mathf.Abs(rate - 1.33f) < 0.1f) //4:3分辨率
        {
            // Only this branch sets localPosition. The other two set the world position.
            handsCamera.transform.localPosition = new Vector3(0.03f, 2.756515f, -11.43023f);
            handsCamera.orthographicSize = 1.65f;
        }
        else if (Mathf.Abs(rate - 1.77f) < 0.1f) //16:9分辨率
        {
            handsCamera.transform.position = new Vector3(0.03f, 2.603189f, -11.43023f);
            handsCamera.orthographicSize = 1.5f;
        }
        else
        {
            handsCamera.transform.position = new Vector3(0.03f, 2.603189f, -11.43023f);
            handsCamera.orthographicSize = 1.5f;
        }

    }
	
	private void majiangGame_aniOverEvent(string aniName)
	{
		if (aniName.Equals("Fapai"))
		{
			
		}
	}
	

	public void KeepLive()
	{
	}
	
	
	
	//游戏方法		

	void OnGUI ()
	{
	}
	
	//启动游戏
	public  bool  StartGame()
	{
		return  true;
	}
	
	
	public  void InitGame()
	{
		TableDesk.Players[0].State=10;
		
	}
	
	
	/// <summary>
	/// Stores an absolute deadline in whole seconds. At Time.time 12.7 with t = 5, RLoginBTime
	/// becomes 17. It always returns 0.
	/// </summary>
	public int SetRloginTime(int t)
	{
		RLoginBTime = (int)Time.time + t;
		return 0;
	}
	
	void Update()
	{
		// Escape or Home returns at once, so GameState and the timers are not processed on that
		// frame.
		if(Input.GetKeyDown(KeyCode.Escape) ||  Input.GetKeyDown(KeyCode.Home)) 
		{
			ClickExitGame();
			return;
		}
		else if (gamescene_type > 1)
		{
			if(Input.GetKeyDown(KeyCode.Menu))
			{
				UIManage.getInstance().Btn_Set_Click();
			}
		}

		if(GameState != GameStateType.Wait)
		{
			CheckLoginState(GameState);
		}
		// A login stage that has been armed for more than 30 seconds without being disarmed fails
		// through LoginTimeOut.
		if(login_timeout_type>0 && Time.time - login_timeout_time > 30.0f)
		{
			LoginTimeOut(login_timeout_type);
		}
		
		// Runs at most once a second, and only while checking is on and the player is in a room or
		// at the table.
		if(t_check_net > 0.0f && gamescene_type>1 && Time.time - t_check_net > 1.0f)
		{
			t_check_net = Time.time;
			check_network_state();
		}
	}
	
	/// <summary>
	/// Arms the room-stage timeout and records the current reachability as the network used for
	/// this login. m_GameClient must already exist.
	/// </summary>
	internal static void LoginToGameRoom(int rid)
	{
		SetLoginTimeOut(2);
		last_netchange_time = 0.0f;
		c_net_state = Application.internetReachability;
		use_net_state = c_net_state;
		m_GameClient.startLoginGameRoom(rid);
	}
	
	/// <summary>
	/// A reconnect is allowed at the table while a round runs, or in a room or at the table while
	/// the start button is hidden.
	/// </summary>
	bool Can_ReconnState(UIManage uimange)
	{
		if(gamescene_type > 2 && gamestart_state > 0)
		{
			return true;
		}
		if(gamescene_type > 1 && !uimange.StartBtnIsShow())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Uses two paths. When reachability changes, it records the time and tries a type-0 reconnect.
	/// If no change happens on a later tick, it waits more than 4 seconds past the recorded change
	/// and then tries a type-1 reconnect if the client's no-data time is above 12. For example, a
	/// change at t=100 and a check at 104.5 with no-data time 15 reconnect. The recorded time is
	/// cleared, so the second path runs once per change.
	/// </summary>
	void check_network_state()
	{
		UIManage uimange = UIManage.getInstance();
		if(uimange==null || m_GameClient==null)
		{
			return;
		}
		float sectime = Time.time;
		if(c_net_state != Application.internetReachability)
		{
			c_net_state = Application.internetReachability;
			last_netchange_time = sectime;
			if(Can_ReconnState(uimange))
			{
				ResumeConnect(0);
			}
		}
		else if(last_netchange_time > 0 && Can_ReconnState(uimange) && sectime > last_netchange_time+4.0f)
		{
			last_netchange_time = 0.0f;
			int nodatatime = m_GameClient.GetNoDataTime();
			if(nodatatime > 12)
			{
				ResumeConnect(1);			
			}
		}
	}

	/// <summary>
	/// The timeout is cleared first so it fires only once. It fails the login only if the player
	/// has not moved on: stage 1 needs scene 0 and stage 2 needs scene 1. Otherwise it does
	/// nothing.
	/// </summary>
	void LoginTimeOut(int t_type)
	{
		login_timeout_type = 0;
		login_timeout_time = 0.0f;
		if(t_type == gamescene_type + 1)
		{
			GameClientMsg = "连接超时，请重新登陆";
			if(t_type == 1){
				GameState = GameStateType.LoginHallFail;
			}else{
				GameState = GameStateType.LoginRoomFail;
			}
		}
	}

	/// <summary>
	/// 0 disarms the timer and does not hide the waiting animation. Any other stage starts the
	/// timer now and shows the animation.
	/// </summary>
	public static void SetLoginTimeOut(int t_type)
	{
		login_timeout_type = t_type;
		if(t_type == 0)
		{
			login_timeout_time = 0.0f;
		}
		else
		{
			login_timeout_time = Time.time;
			UIManage.ShowWaiterAni(true);
		}
	}
	
	private void InitChineseString()
	{
		
	}
	

	public void InitGameApp()
	{
		InitChineseString();
		// Cached for GetMaxResolution, which reads only the last entry.
		resoList = Screen.GetResolution;
	}
	
	/// <summary>
	/// True only when the room login was not made over the local-area network and the device is on
	/// one now.
	/// </summary>
	private bool checkWifiNetToUse()
	{
		if(use_net_state != NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// PaiDui makes the next Update show the queue count from CurrentPaiDuiNum. After that, the "E"
	/// message is sent.
	/// </summary>
	public void SendStartMessage()
	{
		GameState = GameStateType.PaiDui;
		m_GameClient.sendDataToGameClient("E");
	}
	
	public void ChangeNetWork()
	{
		SetNotifyMessage("正在切换到无线网络重新连接游戏...");
		m_GameClient.do_closeConnect(0);
	}
	
	/// <summary>
	/// When checkWifiNetToUse is true, a box offers the network switch, with ChangeNetWork on one
	/// choice and SendStartMessage on the other. Otherwise the start message is sent at once.
	/// </summary>
	void ClickStartButton()
	{
		if(checkWifiNetToUse())
		{	
			UIMsgBox.ShowMsxBox("检测到有无线网络可以用，是否用无线网络重新连接进入游戏？",ChangeNetWork,SendStartMessage);
		}else{
			SendStartMessage();
		}
	}

	/// <summary>
	/// Unlike SendReady, this only hides the start panel and resets the tile count. It does not
	/// reset the round flags or GameState.
	/// </summary>
	void EnterDesk()
	{
		DebugMsg("按了开始");
		UIManage uimange = UIManage.getInstance();
		uimange.RenWuTip.text = string.Empty;
		uimange.HiddenStartBtnPanel();
		uimange.LiuJuPanel.SetActiveRecursively(false);
		
		majiangGame.RecountInitPai();
		
		gamescene_type=3;
		ClickStartButton();	
	}
	
	

	
	/// <summary>
	/// Clears the whole table first, which also sets GameState to Wait and gamestart_state to 0,
	/// before the start request.
	/// </summary>
	void SendReady()
	{
		ClearGameTable();
		gamescene_type=3;
		ClickStartButton();
	}
	
	
	private void ClearGameTable()
	{
		gamestart_state = 0;
		UIManage uimange = UIManage.getInstance();
		uimange.RenWuTip.text = string.Empty;
		uimange.HiddenStartBtnPanel();
		uimange.SetUnAutoControl();
		ShowDaojishi.ClearDaojishi();
		uimange.CloseFunToolsBtn(true);
		uimange.LiuJuPanel.SetActiveRecursively(false);
		GameState = GameStateType.Wait;
		majiangGame.deskShowZhuang.endAni();		
		majiangGame.RecountInitPai();
	}
    
	void ChangeDesk()
	{
		EnterDesk();
	}
		
	/// <summary>
	/// Asks for confirmation only on Android, with ExitApp as the confirm callback. On other
	/// platforms the key does nothing.
	/// </summary>
	private void ClickExitGame()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
	       	UIMsgBox.ShowMsxBox(UIManage.instance.GameStringTip[1],ExitApp,null); //退出游戏
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}
	
	void WebClose()
	{
        Application.ExternalCall("zx_closewindows");
	}
	
	public static void ExitApp()
	{
		if(m_GameClient != null)
		{
			m_GameClient.do_closeConnect(0);
		}
		Application.Quit();
	}
	
	
	/// <summary>
	/// Takes the last cached resolution and trims one side to fit the requested width/height ratio.
	/// For example, 1600x1200 (1.333) with ratio 1.5 keeps the width and sets the height to
	/// 1600/1.5, truncated to 1066. resoList must not be empty, so InitGameApp must run first.
	/// </summary>
	private Resolution  GetMaxResolution(float WAndHRate)
	{
		int arrayOldID = resoList.Length-1;
		
		Resolution newResolution;
		
		newResolution = new Resolution();
		
		newResolution.width =  resoList[arrayOldID].width;
		newResolution.height =  resoList[arrayOldID].height;
		
		
		float currentWAndHRate = (float)newResolution.width/(float)newResolution.height;
		if(currentWAndHRate != WAndHRate)
		{
			if(currentWAndHRate < WAndHRate)
			{
				newResolution.height =  (int)((float)newResolution.width/WAndHRate);
			}else{
				newResolution.width =  (int)((float)newResolution.height * WAndHRate);
			}
		}
		return newResolution;
	}
	
	
	
	public static void DebugMsg(string msg)
	{
	}
	

	/// <summary>
	/// The first character is a one-digit server seat, and the rest is a comma list in
	/// SetPlayerInfo's layout. For example, "2Nick,1,..." is seat 2.
	/// </summary>
	public void Player_Enter(string datastr)
	{
		int upno = int.Parse(datastr.Substring(0,1));
		string[] datas = datastr.Remove(0,1).Split(',');
	
		SetPlayerInfo(datas,upno);
	}
	
	
	/// <summary>
	/// Acts only between rounds. The whole string is the server seat. The site is hidden, the
	/// player's data is cleared and the side panels are closed.
	/// </summary>
	public void Player_Exit(string datastr)
	{
		if(gamestart_state == 0)
		{
			int upno = int.Parse(datastr);
			int u_site = GameSdkConfig.GetDisplaySite(upno);
			UIManage.SetUSiteVisable(u_site,false);
	
			Player player = TableDesk.Players[u_site];	
			UIManage umanage = UIManage.getInstance();
			
			if(player != null){
				player.ClearPleyerInfo();		
			}
			
			umanage.HideZuoPaoTiLaSite(u_site);
			umanage.CloseFunToolsBtn(false);
		}
	}

	public void Player_Update(string datastr)
	{
		// Same layout as Player_Enter. The seat is read from the first character.
		int upno = int.Parse(datastr[0].ToString());
		string[] datas = datastr.Remove(0,1).Split(',');			
		SetPlayerInfo(datas,upno);
	}
	
	/// <summary>
	/// Reads fields by position: 0 nick, 1 sex, 2 head image, 4 level, 7 money, 8 ticket, 10 pxie
	/// and 14 HailFrom, so it needs at least 15 fields. Receiving player data also disarms any
	/// login timeout.
	/// </summary>
	private void SetPlayerInfo(string[] ds,int upos)
	{
		SetLoginTimeOut(0);
		int u_site=GameSdkConfig.GetDisplaySite(upos);
		
		if(TableDesk.Players[u_site]== null)
		{
			TableDesk.Players[u_site] = new Player();
		}
		
		string sNick = ds[0];
		// An empty nick hides the site, but the Player object is still filled from the other
		// fields.
		if(sNick==null || sNick==string.Empty)
		{
			UIManage.SetUSiteVisable(u_site,false);
		}
		else
		{
			UIManage.SetUSiteVisable(u_site,true);
			// This runs before player.Nick is overwritten, so CheckToFullUser sees the seat's
			// previous nick. The notification clears when a newly filled seat completes the table.
			if(CheckToFullUser(u_site))
			{
				SetNotifyMessage(string.Empty);
			}
		}
		
		Player player = TableDesk.Players[u_site];	
		player.Usex=byte.Parse(ds[1]);
	
		// Sex 2 selects sound sets 4 to 7, and any other value selects sets 0 to 3 by display
		// seat.
		if(player.Usex==2)
		{
			SoundHelper.PlayerSoundIndex[u_site] = u_site+4;
		}else
		{
			SoundHelper.PlayerSoundIndex[u_site] = u_site;
		}
		player.Siteid=u_site;
		player.Nick=sNick;
		player.Level=int.Parse(ds[4]);
		player.HailFrom = ds[14];
		
		int p_pxie = int.Parse(ds[10]);
		int p_ticket = int.Parse(ds[8]);
		player.SetHeadImage(int.Parse(ds[2]));
		int p_money = int.Parse(ds[7]);
		// For the local seat (display 0), money, pxie and ticket are also copied into
		// hall_userinfo at 6, 0 and 8.
		if(u_site == 0)
		{
			hall_userinfo[0] = p_pxie;
			hall_userinfo[6] = p_money;
			hall_userinfo[8] = p_ticket;
			UIManage.getInstance().SetBeiBao(ds[10],ds[8]);
		}
		player.SetPlayerInfo(p_money, p_pxie, p_ticket);
		
		player.LoginState = 2;
		player.Enable=true;
	}
	
	/// <summary>
	/// Returns false if the seat already had a nick or if any other display seat has no Player or
	/// no nick. It walks every server seat up to GetPlayerCount, turns each into a display seat and
	/// skips the seat being checked.
	/// </summary>
	private bool CheckToFullUser(int usite)
	{
		Player player = TableDesk.Players[usite];	
		if(player!=null && player.Nick!=null  && player.Nick.Length>0)
		{
			return false;
		}
		int playerCount = GameSdkConfig.GetPlayerCount();
		for (int i=0;i<playerCount;i++)
		{
			int jIndex = GameSdkConfig.GetDisplaySite(i);
			if(jIndex == usite)
				continue;
			
			Player p2 = TableDesk.Players[jIndex];
			
			if(p2 == null || p2.Nick == null|| p2.Nick == string.Empty)
				return false;
		}
		return true;
	}

	private  void SetMyInfo(){
		gamestart_state=0;
		FlushMyUInfo();
		UIManage.SetUSiteVisable(0,true);
		// hall_userinfo[3] must already be filled by the client before the hall login succeeds.
		Login.getInstance().SavePassWord(hall_userinfo[3]);
	}

	
	/// <summary>
	/// Adds the reward to the shared hall counters and redraws seat 0. Money at index 6 is passed
	/// on unchanged.
	/// </summary>
	internal void GetRenWuJiangli(int pxie, int ticket)
	{
		hall_userinfo[0] += pxie;
		hall_userinfo[8] += ticket;
		Player player = TableDesk.Players[0];
		if(player!=null)
		{
			player.SetPlayerInfo(hall_userinfo[6], hall_userinfo[0], hall_userinfo[8]);
		}
	}
	
	
	/// <summary>
	/// Rebuilds display seat 0 from hall_userinfo and the login name. It creates the Player if it
	/// is missing.
	/// </summary>
	internal void FlushMyUInfo()
	{
		if(TableDesk.Players[0]==null)
		{
			TableDesk.Players[0] = new Player();
		}
		Player player = TableDesk.Players[0];	
		player.Nick = Login.getInstance().uName;
		player.Level = hall_userinfo[5];
		player.SetHeadImage(hall_userinfo[7]);
		player.SetPlayerInfo(hall_userinfo[6],hall_userinfo[0],hall_userinfo[8]);
	}
	
	internal void ShowPaoLaWaitMsg(bool ispao)
	{
		UIManage.SystemTips[0].enabled = true;
		if(ispao)
		{
			UIManage.SystemTips[0].text ="等待其他人跑分...";
		}
		else
		{
			UIManage.SystemTips[0].text ="等待其他闲家拉分...";
		}
	}
	
	
	/// <summary>
	/// Comma list in which [0] and [2] select the panel. With exactly three fields, a [0] other
	/// than "-1" prompts the local player: [2] "0" opens the zuo panel and any other [2] opens the
	/// pao panel. A [0] of "-1" shows a waiting message for [2] "1" or "2". With any other length,
	/// the la panel opens with all fields when [0] is not "-1" and [2] is "2". Both paths need at
	/// least three fields.
	/// </summary>
	public void Turn2Talk(string datastr)
	{
		UIManage uimange =	UIManage.getInstance();
		string[] myTurnZuoPa = datastr.Split(',');
		if(myTurnZuoPa.Length == 3)
		{
			string m_askZhuang = myTurnZuoPa[0];
			string m_nums = myTurnZuoPa[2];
			if("-1" != m_askZhuang)
			{
				if("0" == m_nums)
				{
					uimange.ShowZuoPanel();
				}else
				{
					uimange.ShowPaoPanel();
				}
			}else
			{
				if("-1" == m_askZhuang && "1" == m_nums)
				{//显示正在跑分
					ShowPaoLaWaitMsg(true);
				}
				if("-1" == m_askZhuang && "2" == m_nums)
				{
					ShowPaoLaWaitMsg(false);
				}
			}
			
		}else{
			string m_askZhuang = myTurnZuoPa[0];
			string m_nums = myTurnZuoPa[2];
			if("-1" != m_askZhuang  && "2" == m_nums){
				uimange.ShowLaPanel(myTurnZuoPa);
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Starts a round. This disarms the timeout, marks the round as running and hides the pre-round
	/// panels. It then reads ';'-separated seat records, and mode 1 is passed to SetZuoPaoTiLa.
	/// </summary>
	public  void StartPaoFen(string datastr)
	{
		SetLoginTimeOut(0);
		
		GameState=GameStateType.GameStart;
		gamestart_state=1;
		
		SetNotifyMessage(string.Empty);
		
		UIManage uimange = UIManage.getInstance();
		majiangGame.InitVals();
	
		uimange.ShowPanelSet(false);
		uimange.HideZuoPaoTiLaPanel();
		uimange.CloseFunToolsBtn(false);
		uimange.HiddenStartBtnPanel();
		
		UIManage.HideReady();
		
		string[] allGameUserInfo = datastr.Split(';');
		majiangGame.SetZuoPaoTiLa(allGameUserInfo, 1);
		
		// The first record gives the dealer's server seat at [1], its streak at [2] and the four
		// directions at [3]..[6]. The local direction is the one of display seat 0, at [3].
		string[] myDisplayInfo = allGameUserInfo[0].Split(',');		
		int myDisplaySit = GameSdkConfig.GetDisplaySite(int.Parse(myDisplayInfo[1]));
		
		majiangGame.ZhuangIndex = myDisplaySit;
		uimange.SetLianZhuang(myDisplaySit,myDisplayInfo[2]);
		// MySite must be set here, because StartFaPai later reads it.
		SetDSNB(myDisplayInfo[3]);
		string[] fangXiangInfo= new string[4]{myDisplayInfo[3],
											  myDisplayInfo[4],
											  myDisplayInfo[5],
											  myDisplayInfo[6]};
		majiangGame.deskShowZhuang.SetFangXiang(fangXiangInfo, myDisplaySit);
		
	}
	
	/// <summary>
	/// Maps the four direction characters to MySite values 1 to 4. Any other string leaves MySite
	/// unchanged.
	/// </summary>
	private void SetDSNB(string datastr)
	{
		switch(datastr)
		{
		case "西":
			majiangGame.MySite = 3;
			break;
		case "北":
			majiangGame.MySite = 4;
			break; 
		case "东":	
			majiangGame.MySite = 1;
			break; 
		case "南":
			majiangGame.MySite = 2;
			break;
		}
	}
	
	public void EndPaoFen(string datastr)
	{
		SoundHelper.PlaySound(SoundHelper.E_KaiShi,SoundType.effectSound);
		string[] allGameUserInfo = datastr.Split(';');
		// Same record layout as StartPaoFen, but mode 0 is passed.
		majiangGame.SetZuoPaoTiLa(allGameUserInfo, 0);
		SetNotifyMessage(string.Empty);
	}
	
	/// <summary>
	/// The ';' fields are [0] zuo value, [1] dice id, [2] server seat and [3], which is passed
	/// through to G_Begin. It uses the MySite that StartPaoFen set.
	/// </summary>
	public void StartFaPai(string datastr)
	{
		UIGameTools tools = UIGameTools.getInstance();
		tools.ShowRoomNamePanel(false,0);
		
		gamestart_state=1;
		SetNotifyMessage(string.Empty);
		UIManage uimange = UIManage.getInstance();
		uimange.CloseFunToolsBtn(true);
		
		SoundHelper.PlayBKSound(SoundHelper.E_BkSound,SoundType.backSound,true);
		
		string[] myDisplayInfo = datastr.Split(';');
		int m_zuo = int.Parse(myDisplayInfo[0]);
		int m_diceID_1 = int.Parse(myDisplayInfo[1]);
		int dispSite = GameSdkConfig.GetDisplaySite(int.Parse(myDisplayInfo[2]));
		int mysite = majiangGame.MySite;
		
		majiangGame.G_Begin(mysite, dispSite, m_zuo, m_diceID_1, myDisplayInfo[3]);
	}


	/// <summary>
	/// Layout is "value,serverSeat" with an optional third field. Lengths other than 2 or 3 skip
	/// G_Qipai, but the draw sound still plays.
	/// </summary>
	public void CatchATile(string datastr)
	{
		string[] allUserInfo = datastr.Split(',');
		
		int dispSite = GameSdkConfig.GetDisplaySite(int.Parse(allUserInfo[1]));
		int cardValue = int.Parse(allUserInfo[0]);
		
		int infoCount = allUserInfo.Length;
		if(infoCount == 2)
		{	
			majiangGame.G_Qipai(dispSite,string.Empty,cardValue);
		}
		else  if(infoCount == 3)
		{
			majiangGame.G_Qipai(dispSite,allUserInfo[2],cardValue);
		}
		SoundHelper.PlaySound(SoundHelper.E_ZhuaPai,SoundType.effectSound);
	}

	public void TurnToPlay(string datastr)
	{	
		//value,operType,playServerIndex,tile13_log
		UIManage.getInstance().HideOperBtns();
		string[] pInfo = datastr.Split(',');
		// The code reads the seat from [0], the operation value from [1], the action index from
		// [2] and the discard flag from [3].
		int disp_site = GameSdkConfig.GetDisplaySite(int.Parse(pInfo[0]));
		
		majiangGame.PlayActionType = "0";
		majiangGame.PlayActionIndex = pInfo[2];
		
		// Only the local seat gets operation buttons and a countdown, and it may discard only when
		// [3] is "1". Other seats clear the countdown.
		if(disp_site == 0)
		{
			int val = int.Parse(pInfo[1]);
			majiangGame.deskShowZhuang.ShowOper(0,val);
			
			UIManage.getInstance().setOperBtnval(pInfo);
			
			ShowDaojishi.SetDaojishiVal(val);
			majiangGame.flgCanDaPai = (pInfo[3]=="1");
		}
		else
		{
			ShowDaojishi.ClearDaojishi();			
			majiangGame.deskShowZhuang.ShowOper(disp_site,0);
		}	
	}

	internal void SetMyCardCanSelect()
	{
		majiangGame.SetMyCardCanSelect();
	}

	//接收出牌
	public void ReceivePlayTiles(string datastr)
	{
		//value,type,site,logstr
		UIManage.getInstance().HideOperBtns();
		string[] pInfo = datastr.Split(',');
		// The seat is read from [0]. A type [1] of 0 is a plain discard. Any other type is passed
		// to G_OperCPG as the operation code, with [2] as its data.
		int dispSite = GameSdkConfig.GetDisplaySite(int.Parse(pInfo[0]));
		
		if(int.Parse(pInfo[1]) == 0)
		{
			majiangGame.G_Chupai(dispSite,pInfo[2]);
		}
		else
		{
			majiangGame.G_OperCPG(dispSite,int.Parse(pInfo[1]),pInfo[2]);
		}
		ShowDaojishi.ClearDaojishi();
	}
	
	/// <summary>
	/// When the seat's hasPZG flag is set, this waits 0.2 s, clears the flag and skips the update.
	/// Otherwise ds[1] is the hand. The local hand is replaced only when it differs from the shown
	/// hand. Another seat's hand is replaced only when its count is off by more than 1, so shown 13
	/// with server 14 is kept and server 11 is replaced. Any exception ends the update with nothing
	/// changed after that point.
	/// </summary>
	public IEnumerator UpdateTiles(int usite, string datastr)
	{
		if(majiangGame.hasPZG[usite] == 1)
		{
			yield return new WaitForSeconds(0.2f);
			majiangGame.hasPZG[usite] = 0;
		}else
		{
		  try
		  {
			string[] ds = datastr.Split(';');
			bool can_up = false;
			if(usite==0 && !check_card_same(ds[1]))
			{
				can_up = true;
			}
			else
			if(usite>0)
			{
				int upaicount = majiangGame.getHandsPaiCount(usite);
				int pcount = int.Parse(ds[1]);
				if(Math.Abs(pcount-upaicount)>1)
				{
					can_up = true;
				}
			}
			if(can_up)
			{
			// Meld records follow from index 2. They are rebuilt only when their count differs
			// from DaopuCount.
			int daopucount = ds.Length-2;
			int c_daopucount = majiangGame.DaopuCount[usite];
			majiangGame.UpdateTiles(usite,ds[1]);
			if(daopucount>0 && c_daopucount!=daopucount)
			{
				majiangGame.Init_PGZ(usite);
				
				for(int i=2;i<ds.Length;i++)
				{
					majiangGame.UpdatePGZ(usite,ds[i].Split(','));	
				}
			}}
		  }catch{ }
		}
	}
	
	
	/// <summary>
	/// Also counts as equal when moving the last tile to the front gives the shown hand. For
	/// example, "3,5,7" becomes "7,3,5". A string with no comma always counts as equal.
	/// </summary>
	private bool check_card_same(string pcardstr)
	{
		string myhscard = majiangGame.getMyHandsPaiString();
		if(pcardstr == myhscard)
		{
			return true;
		}
		
		int utlen = pcardstr.LastIndexOf(',');
		if(utlen<0)
		{
			return true;
		}
		string new_pcard = pcardstr.Substring(utlen+1) + "," + pcardstr.Substring(0,utlen);
		return (new_pcard==myhscard);
	}

	public void UpdateHandCards(string datastr)
	{
		// The server seat comes before the first ';'. An empty seat or a missing ';' does nothing.
		int utlen = datastr.IndexOf(';');
		if(utlen>0)
		{
		try
		{
			string d_usite = datastr.Substring(0,utlen);
			int usite = GameSdkConfig.GetDisplaySite(int.Parse(d_usite));
			// Flag set: it is cleared and no coroutine starts. UpdateTiles checks the same flag
			// again after it starts.
			if(majiangGame.hasPZG[usite] == 1)
			{
				majiangGame.hasPZG[usite] = 0;
			}else
			{
				StartCoroutine(UpdateTiles(usite,datastr));
			}
		}catch{ }
		}
	}
	
	
	public void ShowLeftTiles(string datastr)
	{
		// The round is marked over before the tile reveal runs.
		gamestart_state=0;
		StopBgSound();		
		StartCoroutine(majiangGame.GameEndShowLeftTiles(datastr));
	}
	
	
	/// <summary>
	/// Cleanup shared by the end of a round and by leaving a room mid-round.
	/// </summary>
	private void GameEnd_0()
	{
		isReconnectGame =0;
		UIManage u_m = UIManage.getInstance();
		u_m.HideOperBtns();
		u_m.CloseFunToolsBtn(true);
		
		majiangGame.deskShowZhuang.endAni();
		
		ClientAction.QuitTuoGuan();
	}
	
	
	/// <summary>
	/// Payload separated by ';': the winner's server seat, then the discarder's seat, where -1 for
	/// both is a drawn round. Per-seat scores come next, four of them or two for table type 1. Then
	/// the bid bonus, skipped fields (2, or 4 for four seats), the winning sets joined by '_', the
	/// winning tile, the dealer streak and the hand types. For example, on a 4-seat table the bonus
	/// is at index 6 and the sets at 11.
	/// </summary>
	public void GameEnd(string datastr)
	{
		GameEnd_0();
	
	try
	{
		UIManage uimange = UIManage.getInstance();
		string[] allUserInfo = datastr.Split(';');
		
		int m_zhuang = GameSdkConfig.GetDisplaySite(int.Parse(allUserInfo[0]));
		int m_dp = GameSdkConfig.GetDisplaySite(int.Parse(allUserInfo[1]));
		
		// -1 for both seats is a drawn round. It plays one of two sounds at random, shows the draw
		// panel, posts GameContinue to bring back the start button and returns before
		// gamestart_state is cleared at the end.
		if(m_zhuang==-1 && m_dp==-1)
		{
			SoundHelper.PlaySound((UnityEngine.Random.Range(0, 2) == 0)? SoundHelper.E_LiuJu1:SoundHelper.E_LiuJu2,SoundType.effectSound);	
			uimange.LiuJuPanel.SetActiveRecursively(true);
			GameState = GameStateType.GameContinue;
			return;
		}
		else
		{
			// For table type 1 the scores sit at 2 and 3, the bonus at 4, the sets at 7, the
			// winning tile at 8, the streak at 9 and the hand types at 10. ju_fs[1] and ju_fs[3]
			// stay null.
			int mj_len = 6;
			string[] ju_fs = new string[4];
			if(GameSdkConfig.mj_table_type == 0)
			{
				for(int i=0;i<4;i++)
				{
					ju_fs[i] = allUserInfo[2+i];
				}					
			}
			else
			{
				ju_fs[0] = allUserInfo[2];
				ju_fs[2] = allUserInfo[3];			
				mj_len = 4;
			}				
			
			int paoFan = int.Parse(allUserInfo[mj_len]);
			mj_len += 3;
			
			if(GameSdkConfig.mj_table_type == 0){
				mj_len += 2;
			}	
			
			string[] allmj = allUserInfo[mj_len].Split('_');//胡牌牌
			List<string> allCard = new List<string>();
			mj_len++;
			
			string m_paivalue = allUserInfo[mj_len];//胡牌牌
			bool flag = false;
			// Removes the first copy of the winning tile from the sets and adds it at the end. For
			// example, sets "1,1,1_2,3,4" with tile "3" give 1,1,1,2,4,3.
			foreach(string card in allmj)
			{
				string[] m = card.Split(',');
				for(int k=0;k<m.Length;k++)
				{
					if(m[k] == m_paivalue && !flag)
					{
						flag = true;
					}else
					{
						allCard.Add(m[k]);
					}
				}
			}
			allCard.Add(m_paivalue);
			
			mj_len++;
			int m_LianZhuang = int.Parse(allUserInfo[mj_len]);//连庄
			mj_len++;
			string[] all_fans = allUserInfo[mj_len].Split(',');//番种
			getInstance().majiangGame.SetLianZhuang(m_zhuang,m_LianZhuang);
			
			SuanFenResult sfr = new SuanFenResult();
			
			PlayerScore[] playerScore = new PlayerScore[4];
			for(int i=0;i<4;i++)
			{
				playerScore[i] = new PlayerScore();
			}
			
			// Hand types come as name,value pairs, capped at 22 entries, which is 11 pairs. The
			// values are summed with the bid bonus before TotleFan.
			int fansLen = all_fans.Length;
			if(fansLen > 22)
				fansLen = 22;
			Scorelable[] strFans = new  Scorelable[fansLen/2];
			
			
			int j=0;
			int initValInPlayer = 0;
			for(int i = 0;i < fansLen;i += 2)
			{
				strFans[j] = new Scorelable(all_fans[i],all_fans[i+1]);
				initValInPlayer += int.Parse(all_fans[i+1]);
				StartCoroutine(PlaySound_Fan(all_fans[i],j));
				j++;
			}
			
			string paoFanStr = majiangGame.GetPaoFanStr(m_zhuang, m_dp, paoFan);
			
			initValInPlayer += paoFan;
			initValInPlayer = majiangGame.TotleFan(m_zhuang, m_dp, initValInPlayer);
			/************************上面是前奏部分计算各种番数至这里****************************/

			//计算总数
			for(int i=0;i < playerScore.Length;i++)
			{
				int scorevalue = 0;
				PlayerScore score = playerScore[i];
				
				// A null score, as at seats 1 and 3 on table type 1, shows an empty nick and 0.
				if(ju_fs[i] == null)
				{
					score.Nick = string.Empty;
				}else
				{
					scorevalue = int.Parse(ju_fs[i]);
					score.Nick = TableDesk.Players[i].sortNick;
				}
				
				score.Fen1 = scorevalue;
				score.Fen3 = playerScore[i].Fen3 + scorevalue;
				
				
				// The winner seat gets the hand types, JieGuo 2 and the totals. Every other seat
				// gets JieGuo 1 and no hand types.
				if(i==m_zhuang)
				{
					score.strFans = strFans;
					score.JieGuo = 2;
					score.ZongFan = initValInPlayer;
					score.EndFan = initValInPlayer;
					score.paofanStr = paoFanStr;
				}
				else
				{
					score.strFans = new Scorelable[0];
					score.JieGuo = 1;
					score.ZongFan = 0;
					score.paofanStr = string.Empty;
				}
			}
			
			// When there is a discarder, both the discarder and the winner get markers. Otherwise
			// the win is shown as self-drawn.
			if(m_dp != -1)
			{
				playerScore[m_dp].DianPao = 1;
				SoundHelper.PlayDapaiSound("hu_dp",SoundHelper.PlayerSoundIndex[m_zhuang]);
				StartCoroutine(uimange.ShowHuPaiType(m_dp,"fangpao"));
				StartCoroutine(uimange.ShowHuPaiType(m_zhuang,"hupai"));
			} 
			else if(m_zhuang!=-1) 
			{
				SoundHelper.PlayDapaiSound("zimo",SoundHelper.PlayerSoundIndex[m_zhuang]);
				StartCoroutine(uimange.ShowHuPaiType(m_zhuang,"zimo"));
			}
			/******  此处是前奏全部数据*****/
		
			if(GameSdkConfig.mj_table_type == 1){
				PlayerScore[] my_ps = new PlayerScore[4];
				my_ps[0] = playerScore[1];
				my_ps[1] = playerScore[0];
				my_ps[2] = playerScore[2];
				my_ps[3] = playerScore[3];
				sfr.playerScore = my_ps;
			}else{
				sfr.playerScore = playerScore;
			}
			
			uimange.bSuanFen(sfr,m_zhuang,allCard);
		}
		} catch{ }
		
		// Reached after a scored round or a parse failure, but not after the drawn-round return.
		gamestart_state=0;
	}
	
	/// <summary>
	/// Finds the hand type's name in the sound list and plays clip i+1 after index+5 seconds. For
	/// example, the third listed type (index 2) found at position 4 plays fan5 after 7 s.
	/// </summary>
	private IEnumerator PlaySound_Fan(string fanVal,int index)
	{
		string[] fans = SoundHelper.SoundList.fans;
		for(int i=0;i<fans.Length;i++)
		{	
			if(fans[i] == fanVal)
			{	
				yield return new WaitForSeconds(index + 5);
				int idx = i + 1;
				SoundHelper.PlaySound("effects/fans/fan" +idx,SoundType.effectSound);
			}
		}
	}

	/// <summary>
	/// One character per server seat, where '1' means ready. It acts only between rounds, and msg
	/// must have at least GetPlayerCount characters.
	/// </summary>
	internal void SetPlayerReadyState(string msg)
	{
		if(gamestart_state==0)
		{
			int playerCount = GameSdkConfig.GetPlayerCount();
			for (int i=0;i<playerCount;i++)
			{
				if(msg[i] == '1')
				{
					SetPlayer_Ready(i);
				}
			}
		}
	}
	
	public  void Player_Ready(string str)
	{
		if(gamestart_state==0)
		{
			int pos=int.Parse(str);
			SetPlayer_Ready(pos);
		}
	}
	
	/// <summary>
	/// During recovery the table is cleared first. A seat with no Player shows its ready sprite
	/// directly. The local seat also shows the room name and resets the draw panel.
	/// </summary>
	private void SetPlayer_Ready(int pos)
	{
		pos=GameSdkConfig.GetDisplaySite(pos);
		
		// 断线重连时，需要清空桌面
		if (isReconnectGame == 1)
		{
		 	ExitGameTable();
		}
		
		if(TableDesk.Players[pos] != null)
		{
			TableDesk.Players[pos].State=Player.STATE_READY;
		}else
		{
			UIManage.SpriteState[pos].enabled=true;
		}
		
		if (pos==0)
		{
			int roomtype = m_GameClient.GetCurRoomType();
			UIGameTools.getInstance().ShowRoomNamePanel(true, roomtype);
			
			UIManage.getInstance().CloseFunToolsBtn(true);
			UIManage.getInstance().ResetGetTilePanel();//玩家准备之后进行初始化需要重置摸牌栏
		}
	}
	
	
	public  void Talk_ZPL(string str)
	{
		
		// Layout is "serverSeat,flag,...". Flags 0 and 1 fill allZP[0..2] from the next three
		// fields when there are more than three fields. Flag 2 fills allZP[3] from field 2. Values
		// that are not given stay 0. For example, "1,0,2,0,1" gives {2,0,1,0}, whose sum of 3
		// plays the pao sound.
		string[] allinfo = str.Split(',');
		
		int usite = GameSdkConfig.GetDisplaySite(int.Parse(allinfo[0]));
				
		string flg = allinfo[1];
		int[] allZP = new int[4];
		
		if(flg == "0" || flg == "1")
		{
			if(allinfo.Length > 3)
			{
				int num=0;
				for(int i=0;i<3;i++)
				{
					allZP[i] = int.Parse(allinfo[2+i]);
					num += allZP[i];
				}
				if(num > 0)
				{
					SoundHelper.PlayDapaiSound("pao",SoundHelper.PlayerSoundIndex[usite]);
				}
			}
			majiangGame.SetZuoPaoTiLaSite(usite,allZP);
		}
		if(flg == "2")
		{
			if(allinfo.Length > 2)
			{
				allZP[3] = int.Parse(allinfo[2]);
				if(allZP[3] > 0)
				{
					SoundHelper.PlayDapaiSound("lazhuang",SoundHelper.PlayerSoundIndex[usite]);
				}
			}
			majiangGame.GetZuoPaoTiLaSite(usite,allZP);
		}
		UIManage.getInstance().SetZuoPaoTiLaSite(usite,allZP);
	}
	
	/// <summary>
	/// The notification is shown only for a non-null, non-empty message.
	/// </summary>
	private void SetNotifyMessage(string msg)
	{
		bool visble = false;
		if(msg != null && msg != string.Empty)
		{
			visble = true;
		}
		UIManage.SetNotifyMessage(msg,visble);
	}
	
	
	/// <summary>
	/// GameState is reset before the switch, so a handler that posts a new state, as ExitGameTable
	/// does, has it handled on the next frame instead of losing it.
	/// </summary>
	private void CheckLoginState(GameStateType type)
	{
		UIManage umanage = UIManage.getInstance();
		GameState = GameStateType.Wait;
		// This covers enum values 1 to 10 (LoginHallFail through EnterGame), so PaiDui, GameStart
		// and Disconnection also disarm the timeout. Later values such as Ready do not.
		if(type >= GameStateType.LoginHallFail && type <= GameStateType.EnterGame){
			SetLoginTimeOut(0); 
		}
		switch(type)
		{
		case GameStateType.EnterGame:
			UIManage.ShowWaiterAni(false);
			SetNotifyMessage(string.Empty);
			break;
		
		case GameStateType.LoginHallSuccess:
			isReconnectGame = 0;
			// The room list and the hall screen appear only between rounds. Network checking is
			// turned off in every case.
			if(gamestart_state==0)
			{
				UIGameTools.getInstance().ShowRoomNamePanel(true, -1);
				umanage.ShowRoomList(null);
				Login.getInstance().LoadGameScreen("success");
				SetMyInfo();
			}
			last_netchange_time = 0.0f;
			t_check_net = 0.0f;
			break;

		case GameStateType.LoginHallFail:
			if(gamestart_state==0)
			{
				UIGameTools.getInstance().ShowRoomNamePanel(false,-1);
				UIManage.ShowWaiterAni(false);
				
				gamescene_type=0;
				
				Login.getInstance().SetLoginVisible(true);
				Login.getInstance().ShowLoginError(GameClientMsg);
			}
			break;
			
		case GameStateType.LoginRoomSuccess:
			OnLoginRoomOk();
			// Turns the per-second reachability check on.
			t_check_net = Time.time;
			last_netchange_time = 0.0f;
			break;

		case GameStateType.LoginRoomFail:
			umanage.ShowRoomList(GameClientMsg);
			break;

		case GameStateType.Reg_ing:
			UIManage.ShowWaiterAni(true);
			break;

		case GameStateType.Reg_fail:
			UIManage.ShowWaiterAni(false);
			Reg.instance.SetBtn_RegVisable(true,true,GameClientMsg);
			break;

		case GameStateType.Reg_ok:
			UIManage.ShowWaiterAni(false);
			Reg.instance.re_register_send(GameClientMsg);
			break;
		
		case GameStateType.Reg_quname:
			Reg.instance.re_check_name_is_Exist(GameClientMsg);
			break;	

		case GameStateType.GameContinue:
			umanage.ShowStartBtn(1);
			break;

		case GameStateType.Ready:
			UIManage.ShowWaiterAni(false);
			break;

		case GameStateType.GameStart:		
			UIManage.ShowWaiterAni(false);
			umanage.HiddenStartBtnPanel();
			gamestart_state=1;
			gamescene_type=3;
			break;
			
		case GameStateType.Disconnection:
			
			isReconnectGame = 1;
			UIManage.ShowWaiterAni(true);
			// Saves the reachability at the time of the drop for checkWifiNetToUse.
			c_net_state = Application.internetReachability;
			use_net_state = c_net_state;
			
			last_netchange_time = 0.0f;
			SetNotifyMessage("网络中断，正在重新连接中.....");
			break;
		case GameStateType.PaiDui:
			SetNotifyMessage("已有 " + CurrentPaiDuiNum + " 名玩家正在排队...");
			break;
			
		case GameStateType.ShowMessageBox:
			OnShowMessageBox();
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reads the action and sets it to 0. Codes 10 and above stop the music. Code 20 opens the
	/// download link and exits. Code 12 with null text leaves the table at once. Codes 11, 12 and
	/// 13 leave the table after the box, codes 10 and 14 leave the room after it, and any other
	/// code shows a plain box and goes back to -1.
	/// </summary>
	private void  OnShowMessageBox()
	{
		UIManage.ShowWaiterAni(false);
		int act_type = MssageBoxActType;
		MssageBoxActType = 0;
		if(act_type>=10)
		{
			StopBgSound();
		}
		
		if(act_type==20)
		{
			UIMsgBox.ShowMsxBox(MessageBoxText,ErrClientVersion);
		}
		else
		if (act_type == 12 && MessageBoxText==null)
		{
			ExitGameTable();
		}
		else
		if (act_type == 12 || act_type == 11 || act_type == 13)
		{	
			UIMsgBox.ShowMsxBox(MessageBoxText,ExitGameTable);
		}
		else
		if (act_type == 10 || act_type == 14)
		{
			UIMsgBox.ShowMsxBox(MessageBoxText,LogoutGameRoom);
		}
		else
		{		
			UIMsgBox.ShowMsxBox(MessageBoxText,null);
			MssageBoxActType = -1;
		}
	}
	
	
	private void ErrClientVersion()
	{
		string durl = GameClient.gamehall_down_url;
		if(durl != null)
		{
			Application.OpenURL(durl);
		}
		ExitApp();
	}

	
	public void OnGameTableShow()
	{
		if(m_GameClient != null)
		{
			gamescene_type = 3;
			if (m_GameClient.isreconn_game == 1)
			{
				UIManage.ShowMsg_Type = 1;
			}
		}
		
	}
	
	/// <summary>
	/// Between rounds, a fresh entry shows the start button, while a recovery clears the table and
	/// goes to scene 3. During a round, a non-recovery login means the round ended while away, so a
	/// code-11 box leads back to the table reset.
	/// </summary>
	private void  OnLoginRoomOk()
	{
		if (gamestart_state == 0)
		{
			isReconnectGame = m_GameClient.isreconn_game;
			UIManage umanage = UIManage.getInstance();
			UIManage.ShowWaiterAni(false);
			umanage.ShowPanelSet(false);
			SetNotifyMessage(string.Empty);
			
			DisconnectionType = 1;
			if(isReconnectGame==0)
			{
				if(gamescene_type<2)
				{
					gamescene_type = 2;
				}
				int roomtype = m_GameClient.GetCurRoomType();
				UIGameTools.getInstance().ShowRoomNamePanel(true, roomtype);
				
				umanage.ShowStartBtn(0);
			}
			else
			{
				ExitGameTable();
				
				gamescene_type = 3;
			}
			
			isReconnectGame = 0;
		}
		else if(m_GameClient.isreconn_game == 0)
		{
			gamestart_state = 0;
			isReconnectGame = 0;
			MssageBoxActType = 11;
			MessageBoxText = "游戏已经结束，请重新开始新游戏。";
			OnShowMessageBox();
		}
	}
	
	
	/// <summary>
	/// When not recovering, this resets the table and removes server seats 1 to 3, or only 1 on
	/// table type 1. It then goes back to the room and, if the scene was above 0, posts
	/// LoginRoomSuccess, so the next frame runs OnLoginRoomOk again.
	/// </summary>
	private void  ExitGameTable()
	{
		gamestart_state=0;
		UIManage.HideReady();
		UIManage umanage = UIManage.getInstance();
		
		if (isReconnectGame ==0)
		{
			ClearGameTable();
			Player_Exit("1");
			
			if(GameSdkConfig.mj_table_type == 0)
			{
				Player_Exit("2");
			    Player_Exit("3");
			}
			
			umanage.ShowStartBtn(0);
			if(gamescene_type > 0)
			{
				GameState = GameStateType.LoginRoomSuccess;
			}
			gamescene_type = 2;
		}
		
		StopBgSound();
		umanage.SetTurnToTalkVisible(false);
		umanage.CloseAllHeadPanel();
		majiangGame.RecountInitPai();
		isReconnectGame = 0;
		MssageBoxActType = -1;
	}
	
	
	private void OnClickExitRoom()
	{
		// Mid-round, leaving needs confirmation. Code 0 keeps tobeReConnect false while the box is
		// open.
		if (gamestart_state == 0)
		{
			LogoutGameRoom();
		}
		else
		{
			MssageBoxActType = 0;
			UIMsgBox.ShowMsxBox("游戏正在进行中，您确定要退出游戏吗？",LogoutGameRoom,null);
		}
		
	}
	
	

	private void StopBgSound()
	{
		SoundHelper.StopSound(SoundType.backSound);
	}


	private void LogoutGameRoom()
	{
		if(gamestart_state>0)
		{
			GameEnd_0();
		}
		last_netchange_time = 0.0f;
		t_check_net = 0.0f;
		
		gamestart_state=0;
		isReconnectGame = 0;
		// ExitGameTable sets scene 2 and posts LoginRoomSuccess. Both are overwritten below, with
		// scene 1 and LoginHallSuccess, so the next frame redraws the hall.
		ExitGameTable();
		DisconnectionType = 0;
		UIManage.ShowWaiterAni(false);
		gamescene_type=1;
	
		m_GameClient.LogoutGameRoom();
		
		GameState = GameStateType.LoginHallSuccess;
		UIManage.getInstance().CloseFunToolsBtn(true);
		
		gamescene_type = 1;
		MssageBoxActType = -1;
	}

	
	
	//断开连接...
	private void BackToLogin()
	{
		DebugMsg("返回登陆");
		
		gamestart_state=0;
		isReconnectGame = 0;
		DisconnectionType = 0;
		StopBgSound();
		m_GameClient.LogoutHall();
		
		Login.getInstance().SetLoginVisible(true);
		Login.getInstance().login_error.text = string.Empty;
		
		UIManage.getInstance().ShowPanelSet(false);
		UIManage.SystemTips[0].text = string.Empty;
		UIManage.SystemTips[0].enabled = false;
		UIManage.getInstance().CloseFunToolsBtn(true);
		
		// Scene 0 is set before ExitGameTable so it does not post LoginRoomSuccess. The value 2 it
		// sets is reset to 0 below.
		gamescene_type=0;
		ExitGameTable();
		
		GameState = GameStateType.Wait;
		UIManage.SetUSiteVisable(0,false);
		UIGameTools.getInstance().ShowRoomNamePanel(false,-1);
		
		gamescene_type = 0;
	}
	

	

	/// <summary>
	/// Restores a round that is in progress after a reconnect. The ';' fields are [3] the dealer's
	/// server seat, [4] the streak, [5] the directions and [6] onward the seat records. After those
	/// come four numbers at index 10, or 8 on table type 1, and then the hands.
	/// </summary>
	public void RecountComm(string datastr)
	{
		SetLoginTimeOut(0);
		gamestart_state = 1;
		if(isReconnectGame==1)
		{
			ExitGameTable();
		}
		
		isReconnectGame=0;	
		
		DisconnectionType = 1;
		gamescene_type = 3;
	
		SetNotifyMessage(string.Empty);
		
		UIGameTools.getInstance().ShowRoomNamePanel(false,0);
		UIManage.HideReady();		
		UIManage uimange = UIManage.getInstance();
		SoundHelper.PlayBKSound(SoundHelper.E_BkSound,SoundType.backSound,true);
		majiangGame.RecountInitPai();
		
		GameState = GameStateType.GameStart;
		uimange.HideZuoPaoTiLaPanel();
		
		string[] allinfo = datastr.Split(';');

		int m_zhuang = GameSdkConfig.GetDisplaySite(int.Parse(allinfo[3]));
		int m_times = int.Parse(allinfo[4]);
	
		int hpos = 10;
		if(GameSdkConfig.mj_table_type == 1)
		{
			hpos = 8;
		}			
		int[] myPin = new int[4];
		for(int i=0;i<4;i++)
		{
			myPin[i] = int.Parse(allinfo[hpos+i]);
		}
		
		// When the third number is positive, both it and the fourth are taken from the tile total
		// of 136, or 64 on table type 1. For example, 136 - 53 - 2 = 81.
		if (myPin[2] > 0)
		{
			int numlast = 136;
			if(GameSdkConfig.mj_table_type == 1)
			{
				numlast = 64;
			}
			numlast = numlast - myPin[2] - myPin[3];
			majiangGame.deskMajiangNum = numlast;
			majiangGame.deskShowZhuang.SetLeftNum(numlast);
		}
		
		majiangGame.SetSaiziVal(m_zhuang,myPin[0],myPin[1],false);
		//连庄
		if(m_zhuang >= 0){
			uimange.SetLianZhuang(m_zhuang,allinfo[4]);
			majiangGame.SetLianZhuang(m_zhuang,m_times);
		}

		//方向值
		majiangGame.deskShowZhuang.SetFangXiang(allinfo[5].Split(','),m_zhuang);
		
		//牌数据处理
		majiangGame.SetZuoPaoTiLa(allinfo, 6);
		
		hpos+=4;
		string[] new_pai=new string[4];

		// A missing entry or "-1" leaves all four hands null. Table type 1 fills only display
		// seats 0 and 2.
		if(allinfo.Length>hpos && allinfo[hpos]!="-1"){
			if(GameSdkConfig.mj_table_type == 1)
			{
				new_pai[0] = allinfo[hpos];
				new_pai[2] = allinfo[hpos+1];
			}else
			{
				for(int i=0;i<4;i++)
				{
					new_pai[i] = allinfo[hpos+i];
				}			
			}
		}
		majiangGame.RecountSetPai(new_pai);
		
		UIManage.ShowWaiterAni(false);
	}

	
	

	
	public  void UpdatePlayerState(string datastr)
	{
		UIManage umanage = UIManage.getInstance();
		umanage.SetPlayerState(0,datastr[0]);
	}


	private void TuoGuan()
	{
		ClientAction.TuoGuan();
	}

	/// <summary>
	/// The first character selects the panel and the rest is its payload. Codes other than 0, 1, 3,
	/// 4, 7, 8 and 9 are ignored.
	/// </summary>
	public void RenWu(string datastr)
	{
		UIManage uimange = UIManage.getInstance();
		
		char rwtype = datastr[0];
		string strShow = datastr.Substring(1);
		switch(rwtype)
		{
			case '0':
			uimange.ShowZhuaPaiRenWuPanel(strShow);
			break;
			
			case '1':
			uimange.FinishRenWu(strShow);
			break;
			
			case '3':
			uimange.ShowXinShouRenWuPanel(strShow);
			break;
			
			case '4':
			uimange.FinishXinShouRenWu(strShow);
			break;
			
			case '7':
			uimange.ShowJuBaoPen(strShow);
			break;
			
			case '8':
			uimange.UpdateGetTile(strShow);
			break;
			
			case '9':
			uimange.GetOneTile(int.Parse(strShow));
			break;
		}
	}
	
	public void ShowSystemRollText(string datastr)
	{
		RollText.salf.AddText(datastr);
	}

	
	/// <summary>
	/// Numbering starts at 1, and the order matters: CheckLoginState treats LoginHallFail (1)
	/// through EnterGame (10) as one range, and Wait is 15.
	/// </summary>
	public enum GameStateType
	{
		LoginHallFail = 1,
		LoginRoomFail = 2 ,
		LoginRoomSuccess ,
		ReConnectFail ,
		PaiDui,
		GameStart  ,
		GameEnd ,
		Disconnection ,
		LoginHallSuccess,
		EnterGame,
		ExitGame,
		WaitReady,
		Ready,
		CheckRooming,
		Wait,
		ShowMessageBox,
		GameContinue,
		Reg_ing,
		Reg_ok,
		Reg_fail,
		Reg_quname,
		ExitRoom
	}
	
	
	public void OnClickPassOpBtn()
	{
		int handsCount = majiangGame.getHandsPaiCount(0);			
		// Hand counts of the form 3n+2, such as 14, keep the countdown running. Other counts, such
		// as 13, clear it.
		if(handsCount%3 != 2)
		{
			ShowDaojishi.ClearDaojishi();
		}
	}
		
}
