/*
 * Holds the mahjong client's shared settings and session state as static fields, and keeps login
 * details, per-game keys and the single/double-click discard choice in Unity PlayerPrefs. The
 * table type in mj_table_type decides the player count, the seat mapping and the room-name text,
 * so it must be set before those helpers run. SavePlayerInfo fills the in-memory user fields and
 * writes the prefs, and GetPlayerInfo reads them back through ref parameters. The screen aspect
 * ratio is sorted into a MobileType and cached in m_mobileType.
 */
using UnityEngine;
using System.Text;

public class GameSdkConfig
{
    public const char SEPARAT_CHAR = '\u0002';

    public static string LoginSvr_Ip = "203.0.113.6";
	public static string BaseHome_Url = "http://m.gamehome.example/";
	public static int LoginSvr_Port = 8587;
    public static string Phone_Info = "0";
	public static string my_username = string.Empty;
	public static string my_userid = string.Empty;
	public static string my_md5psw = string.Empty;
	public static int mj_table_type = 0;//0:4人，1:2人
	public static int cur_room_id = -1;
    
	/// <summary>
	/// Entries are used by position: 0 nickname, 1 password, 2 remember flag, 3 game id, 4 click
	/// mode. Reordering them would make existing saved prefs load into the wrong fields.
	/// </summary>
	private static string[] PrefsCfg_Key = new string[] {
			"MELVOVEX_MJ_UNAME",//游戏玩家昵称
			"MELVOVEX_MJ_UPSW",//游戏登陆密码
			"MELVOVEX_MJ_RMPSW",//记住登陆密码
			"MELVOVEX_MJ_GID",//用户进入的游戏ID
			"MELVOVEX_MJ_CLKPAI" // 是单击还是双击出牌
	};
    public static string[] MJGAME_NAME = new string[] { "四人麻将", "二人麻将"};
	public static string[] MJROOM_NAME = new string[] {"新手","初级","中级","高级","VIP","比赛场"};

    public enum MobileType : int
    {
        iPad = 1,
        iPhone4 = 2,
        iPhone5_android = 3
    };

	/// <summary>
	/// Also stores the adjusted id in cur_room_id. Ids of 100 or more map to index 5, the last room
	/// name, and other out-of-range ids return only the game name. Example: table type 1 and rid 2
	/// give "二人麻将-中级".
	/// </summary>
	public static string GetCurRoomName(int rid) {
		cur_room_id = rid;
		if (cur_room_id >= 100) cur_room_id = 5;
		if (cur_room_id < 0 || cur_room_id > 5)
			return MJGAME_NAME[mj_table_type];
		StringBuilder sb = new StringBuilder (30);
		sb.Append (MJGAME_NAME [mj_table_type]).Append ("-").Append (MJROOM_NAME [cur_room_id]);
		return sb.ToString();
	}

	public static int GetPlayerCount(){
		return mj_table_type==1?2:4;
	}
	public static int GetDisplaySite(int site){
		// In two-player mode seat 1 is shown at position 2, and every other seat keeps its own
		// number.
		return (mj_table_type==1&&site==1)?2:site;
	}

	/// <summary>
	/// Shortens a nickname by display width: chars with code 913 or above count 2, others 1. The
	/// limit is 10, or 8 once more than 7 narrow chars are seen. idx marks the first char at which
	/// the width reaches limit+1. Example: 11 ASCII chars make the limit 8 at the 8th char and idx
	/// 9; the total of 11 is over 10, so the result is the first 9 chars plus "..".
	/// </summary>
	public static string GetDispSortNick(string nick){
		int maxlen = 10;
		int nlen = nick.Length;
		if (nlen <= 6) return nick;
		int size = 0;
		int enSize = 0;
		int idx = -1;
		for (int i = 0; i < nlen; i++) {
			int ch = nick[i];
			if (ch >= 913) {
				size += 2;
			} else {
				size++;
				enSize++;
				if(enSize>7) maxlen = 8;
			}
			if (size >= maxlen+1 && idx==-1)
				idx = i + 1;
		}
		// A name is cut only if its total width exceeds limit+2, so a name just over the limit
		// stays whole.
		if (size <= maxlen+2 || idx==-1) {
			return nick;
		}
		return nick.Substring(0,idx) + "..";
	}

    public static void SaveGameKeys(string Gameid, string gkeys)
    {
        // Each game id gets its own key, and Save writes it to storage at once.
        PlayerPrefs.SetString("MELVOVEX_GKEY_" + Gameid, gkeys);
        PlayerPrefs.Save();
    }
    public static string GetGameKeys(string Gameid)
    {
        string key = "MELVOVEX_GKEY_" + Gameid;
        if (PlayerPrefs.HasKey(key))
            return PlayerPrefs.GetString(key);
       // Returns null when nothing was saved for this game.
       return null;
    }
    /// <summary>
    /// The password is stored only when rm_pwd is 1, otherwise an empty string. my_md5psw keeps
    /// ZXBase.getMD5String's result for pwd.
    /// </summary>
    public static void SavePlayerInfo(string game_id, string username,int myuserid, string pwd, int rm_pwd)
    {
		my_md5psw = ZXBase.getMD5String(pwd);
		my_userid = myuserid.ToString();
		my_username = username;

		PlayerPrefs.SetString (PrefsCfg_Key [0], username);
		PlayerPrefs.SetString (PrefsCfg_Key [1], rm_pwd == 1 ? pwd : string.Empty);
		PlayerPrefs.SetInt (PrefsCfg_Key [2], rm_pwd);
		PlayerPrefs.SetString (PrefsCfg_Key [3], game_id);
		PlayerPrefs.Save ();
    }
    /// <summary>
    /// Only overwrites the ref arguments whose keys exist, so the caller's defaults survive a first
    /// run. Returns true when a username is known.
    /// </summary>
    public static bool GetPlayerInfo(ref string game_id, ref string username, ref string pwd, ref int rm_pwd)
    {
		if (PlayerPrefs.HasKey (GameSdkConfig.PrefsCfg_Key[0])) {
			username = PlayerPrefs.GetString (PrefsCfg_Key [0]);
		}
		if (PlayerPrefs.HasKey (GameSdkConfig.PrefsCfg_Key[1])) {
			pwd = PlayerPrefs.GetString (PrefsCfg_Key [1]);
		}
		if (PlayerPrefs.HasKey (GameSdkConfig.PrefsCfg_Key[2])) {
			rm_pwd = PlayerPrefs.GetInt (PrefsCfg_Key [2]);
		}
		if (PlayerPrefs.HasKey (GameSdkConfig.PrefsCfg_Key[3])) {
			game_id = PlayerPrefs.GetString (PrefsCfg_Key [3]);
		}
		return username != string.Empty;
    }

	public static bool isSClickPutCard=false;
	/// <summary>
	/// Defaults to single-click (true) when nothing is stored, and caches the result in
	/// isSClickPutCard.
	/// </summary>
	public static bool GetSClickPutCard(){
		if (PlayerPrefs.HasKey (GameSdkConfig.PrefsCfg_Key [4])) {
			isSClickPutCard = PlayerPrefs.GetInt (PrefsCfg_Key [4])==1;
		} else {
			isSClickPutCard = true;
		}
		return isSClickPutCard;
	}
	public static void SetSClickPutCard(bool isSClick){
		isSClickPutCard = isSClick;
		int putNum = 0;
		if (isSClick)
			putNum = 1;
		// Stored as 1 or 0, without the explicit Save call the other setters make.
		PlayerPrefs.SetInt (PrefsCfg_Key [4], putNum);
	}
	public static MobileType m_mobileType = MobileType.iPhone4;
    public static bool isPad()
    {
        // Refreshes the cached type from the current screen before comparing.
        GetMobileType();
        return m_mobileType == MobileType.iPad;
    }
    /// <summary>
    /// A ratio below 1.34 gives iPad, one within 0.1 of 1.77 gives iPhone5_android, and one within
    /// 0.1 of 1.50 gives iPhone4. Any other ratio keeps the previous value, which starts as
    /// iPhone4. Example: 1920x1080 is 1.78, so iPhone5_android; portrait ratios are below 1, so
    /// iPad.
    /// </summary>
    public static MobileType GetMobileType()
    {
        float rate = (float)Screen.width / (float)Screen.height;
        if (rate < 1.34f)       // 4:3 is 1.34
        {
            m_mobileType = MobileType.iPad;
        }
        else if (Mathf.Abs(rate - 1.77f) < 0.1f) // 16:9 is 1.77
        {
            m_mobileType = MobileType.iPhone5_android;
        }
        else if (Mathf.Abs(rate - 1.50f) < 0.1f) //1.5 is 3:2
        {
            m_mobileType = MobileType.iPhone4;
        }
        return m_mobileType;
    }
}
