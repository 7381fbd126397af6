/// <summary>
/// One seat at the table. Its setters show the seat's details through UIManage's seat widgets at
/// Siteid, so Siteid is set first.
/// </summary>
public class Player
{
	public const int STATE_READY = 11;

	private string nick = string.Empty;
	private string sNick = string.Empty;
	private int level;
	private string hailFrom = string.Empty;
	private int state;

	public byte Usex { get; set; }
	public int Siteid { get; set; }
	public int LoginState { get; set; }
	public bool Enable { get; set; }

	public string Nick
	{
		get
		{
			return nick;
		}
		set
		{
			nick = value == null ? string.Empty : value;
			sNick = GameSdkConfig.GetDispSortNick(nick);
			UIManage.SetSiteUName(Siteid, nick, sNick);
		}
	}

	public string sortNick
	{
		get
		{
			return sNick;
		}
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
			UIManage.SetLevel(Siteid, level);
		}
	}

	public string HailFrom
	{
		get
		{
			return hailFrom;
		}
		set
		{
			hailFrom = value == null ? string.Empty : value;
			UIManage.SetHailFrom(Siteid, hailFrom);
		}
	}

	/// <summary>
	/// 11 is ready and shows the seat's ready mark; any other state hides it.
	/// </summary>
	public int State
	{
		get
		{
			return state;
		}
		set
		{
			state = value;
			UISprite ready = UIManage.SpriteState[Siteid];
			if (ready != null)
			{
				ready.enabled = (state == STATE_READY);
			}
		}
	}

	public void SetHeadImage(int headId)
	{
		UIFilledSprite head = UIManage.PlayerHeadImg[Siteid];
		if (head != null)
		{
			head.spriteName = "head" + headId;
		}
	}

	/// <summary>
	/// Beans, crabs and match tiles; a negative value leaves that one as shown.
	/// </summary>
	public void SetPlayerInfo(int money, int pxie, int ticket)
	{
		UIManage.SetPlayerInfo(Siteid, money, pxie, ticket);
	}

	/// <summary>
	/// The seat was left: empty its nick, level, origin, head and ready mark.
	/// </summary>
	public void ClearPleyerInfo()
	{
		Nick = string.Empty;
		HailFrom = string.Empty;
		level = 0;
		UIManage.HideLevel(Siteid);
		UIFilledSprite head = UIManage.PlayerHeadImg[Siteid];
		if (head != null)
		{
			head.spriteName = string.Empty;
		}
		State = 0;
		LoginState = 0;
		Enable = false;
	}
}
