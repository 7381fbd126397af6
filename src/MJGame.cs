/*
 * Drives a 3D mahjong table for up to four display seats. Start creates a fixed pool of tile
 * objects once, and every later step reuses them by setting each tile's value, layer and position
 * instead of creating or destroying tiles. The entry points G_Begin, G_Chupai, G_Qipai, G_OperCPG
 * and G_End, plus the reconnect and game-end methods, update per-seat slot counters and start
 * coroutines that animate each change. Click and hover events raised by Majiang feed seat 0's
 * discard flow, which sends plays through ClientAction. Melds are kept in OtherPZG as a type code
 * followed by tile values, so a seat's meld row can be rebuilt from scratch after a kong upgrade
 * or a reconnect. InitAllMJ must finish before any method indexes the pools, and BeInited reports
 * when it has.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;


public class MJGame : MonoBehaviour {

	/// <summary>
	/// Sizes in world units used to space tiles: MJ_Width between neighbours in a row, MJ_Long
	/// between discard rows and MJ_Height for stacking. MJ_Width and MJ_Long also serve as
	/// animation durations in seconds, and the mouse-out check uses MJ_Width as a 0.3 s time
	/// window.
	/// </summary>
	const float MJ_Long = 0.4f, MJ_Width = 0.3f, MJ_Height = 0.22f;
	/// <summary>
	/// GetPaoFanStr picks the label character at the same index as its value array, so this order
	/// must match the order Zuo, Pao, Ti, gang used there.
	/// </summary>
	const string ZPTLABEL_STR = "座跑提杠";

	public GameObject target;
	public GameObject OperType;
	public MJKeyPoint KeyPoint;
	public Saizi deskSaizi;
	public DeskShowZhuang deskShowZhuang;
	public EffectHelper majiangEffect;

	public Material deskMian;
	private int deskColorIndex = 0;

	/// <summary>
	/// Wall count shown on the desk. G_Begin resets it to 136, or to 64 when mj_table_type is 1,
	/// and each Fapai call subtracts from it.
	/// </summary>
	public int deskMajiangNum = 136;//64
	private int playerNum = 4;
	/// <summary>
	/// Every seat has exactly this many hand tile objects. Slot 0 sits apart as the drawn-tile
	/// slot, and slots 1 to 13 form the ordinary row.
	/// </summary>
	private int playerMajiangNum = 14;

	/// <summary>
	/// Next free discard slot per seat, from 0 to 23 across four rows of six. Claiming a discard
	/// into a meld decrements the discarder's entry, so that slot is reused by their next discard.
	/// </summary>
	private int[] DachuIndex = new int[4];
	/// <summary>
	/// Next free tile slot in each seat's 16-tile meld pool. Triplets advance it by 3 and kongs by
	/// 4.
	/// </summary>
	private int[] DaopuIndex = new int[4];
	private int[] GangpaiIndex = new int[4];
	private int[] LianZhuangCount = new int[4];

	//记录 座跑提杠
	private int[] ZuoVals = new int[4];
	/// <summary>
	/// These arrays and ZuoVals hold one value per seat. SetZuoPaoTiLa fills them, and GetPaoFanStr
	/// and TotleFan read them. InitVals clears Zuo, Pao and Ti but does not touch LaVals.
	/// </summary>
	private int[] PaoVals = new int[4];
	private int[] TiVals = new int[4];
	private int[] LaVals = new int[4];
	public int ZhuangIndex;

	/// <summary>
	/// Meld records per seat. Element 0 is a type code: "0" PENG, "1" PENGZA, "2" MINGGANG, "3"
	/// ANGANG, "4" MINGGANGZA, "5" ANGANGZA, "6" ZUAN and "7" BIAN. The remaining elements are the
	/// tile values.
	/// </summary>
	public List<List<string[]>> OtherPZG = new List<List<string[]>>();
	/// <summary>
	/// Marker objects placed under zuan and bian melds. In this class only Init_OperTypeFlag
	/// destroys them.
	/// </summary>
	public List<GameObject> OperTypeFlag = new List<GameObject>();
	/// <summary>
	/// Number of melds laid down per seat, and each adds 0.09 of extra gap before the row.
	/// BaseOffset gives where each seat's row starts, in tile widths. JianGe counts the widths
	/// already used: stacked melds (PENGZA, MINGGANGZA, ANGANGZA) add 2 because their extra tiles
	/// share the first two positions. Together these three fix where the next meld goes.
	/// </summary>
	public int[] DaopuCount = new int[4];
	//根据座位平摊
	private float[] BaseOffset = new float[] { 3, 4.5f, 3, 4 };
	//出牌动画，用于判断是否出牌
	private int[] JianGe = new int[4];
	//增加出牌的间隔距离
	private float sOffset = 0.3f;

	#region
	private int mySite;
	/// <summary>
	/// Set to 1 for a seat once ShowCipengPai lays down any meld for it; this class only ever sets
	/// it.
	/// </summary>
	public int[] hasPZG = new int[4];
	/// <summary>
	/// Exposes the seat as a byte, so any stored value above 255 wraps in the cast.
	/// </summary>
	public byte MySite {
		get {
			return (byte)this.mySite;
		}
		set {
			this.mySite = value;
		}
	}

	private string playActionType;
	/// <summary>
	/// PlayActionType and PlayActionIndex are passed unchanged to ClientAction.PLayTile when seat 0
	/// plays a tile.
	/// </summary>
	public string PlayActionType {
		get { return this.playActionType; }
		set { this.playActionType = value; }
	}

	private string playActionIndex;
	public string PlayActionIndex {
		get { return playActionIndex; }
		set { this.playActionIndex = value; }
	}

	private string playTileVal;
	public string PlayTileVal {
		get { return this.playTileVal; }
		set { this.playTileVal = value; }
	}

	/// <summary>
	/// The tile most recently placed in a discard row by ShowChupai. Meld code reads its Owner to
	/// work out whose discard was claimed.
	/// </summary>
	public Majiang CurrDachuPai {
		get { return CurrDeskDachu; }
	}

	/// <summary>
	/// True once InitAllMJ has created every tile object; before that the pool lists are empty.
	/// </summary>
	public bool BeInited {
		get { return AllMajiangInited; }
	}

	#endregion

	#region 手牌、牌库、打出牌

	/// <summary>
	/// One list per seat, created empty in Start and filled by InitAllMJ. After that each list
	/// keeps its count, and the sort helpers only reorder it.
	/// </summary>
	public List< List<Majiang> > PlayerHandsPai = new List<List<Majiang>>();//手牌playerNum
	public List<List<Majiang> > PlayerDachuPai = new List<List<Majiang>>();//打出去的牌
	public List<List<Majiang> > PlayerDaopuPai = new List<List<Majiang>>();//倒出去的牌
	public List<ushort[]> MyDaopuType = new List<ushort[]>();//倒出去的牌
	public Color col_mjSame;
	public Color col_mjNext;
	public Color col_mjOper;
	private AnimationState beginAni;
	private AnimationState endAni;
	private Majiang CurrDeskDachu;
	public GameObject efCurrDachuPai;
	/// <summary>
	/// Enlarged preview copy of a tile, created by InitAllMJ; mouse-out hides it again through
	/// layer 0.
	/// </summary>
	private Majiang HandsPaiSelect;
	private bool AllMajiangInited;

	//彩金奖池的配牌，服务器协议不支持  彩金和配牌不需要自摸
	public void G_SetOtherPai(List<ushort> pai) {
	}
	//配牌结束。

	public void G_SetPlayerPai(int playeridx, List<ushort> pai) {
		int cnt = 0;
		for (byte j = 0; j < playerMajiangNum; j++) {
			if (PlayerHandsPai[playeridx][j].Visible) {
				cnt++;
			}
		}
	}
	#endregion
	#region 彩金
	#endregion
	#region monotype
	/// <summary>
	/// Gap in seconds between successive deal steps in PlayFapaiAni.
	/// </summary>
	readonly float aniDeltaTime = 0.1f;
	/// <summary>
	/// 播放完发牌动画
	/// </summary>
	public event PaiAniEvent aniOverEvent;
	private int aniCurrIndex = 0;

	/// <summary>
	/// 是否正在播放动画：通过选中按钮，播放牌运行。当动画播放，可以禁止点击。
	/// </summary>
	public bool flgCanDaPai = false;
	/// <summary>
	/// The tile whose play request was last sent. ShowChupai prefers hiding this exact object.
	/// </summary>
	private Majiang cur_ClickPai = null;
	/// <summary>
	/// First click of a possible double click. It is cleared whenever the click sequence breaks.
	/// </summary>
	private Majiang pre_ClickPai = null;
	/// <summary>
	/// Static, so shared by every MJGame instance. curTouchTime marks the first click on the
	/// current tile, and preTouchTime marks the latest click.
	/// </summary>
	private static float curTouchTime = 0, preTouchTime = 0;
	public ushort myDaChuPaiVal = 0;
	/// <summary>
	/// Tile value seat 0 has just claimed with a zuan or bian. A click on a tile with this value is
	/// refused until a discard, a meld or InitVals resets it.
	/// </summary>
	private string lastZuanBianCard = null;

	// Use this for initialization
	void Start () {
		// The desk animation is stopped first; G_Begin later plays DeskAni1 from the states cached
		// below.
		animation.Stop();
		// These are static Majiang events, so OnDestroy removes the same handlers; otherwise a
		// destroyed desk would keep receiving tile events.
		Majiang.MajiangClick += new MajiangEvent(Majiang_MajiangClick);
		Majiang.MajiangMouseIn += new MajiangEvent(Majiang_MajiangMouseIn);
		Majiang.MajiangMouseOut += new MajiangEvent(Majiang_MajiangMouseOut);

		beginAni = animation["DeskAni1"];
		endAni = animation["DeskAni2"];

		SceneHelper.SetLayer(efCurrDachuPai.transform, 0);
		// InitAllMJ runs synchronously only up to its first yield, which comes before it touches
		// the pools. The per-seat lists added below therefore already exist when it resumes on the
		// next frame.
		StartCoroutine(InitAllMJ());

		for (int i = 0; i < playerNum; i++) {
			PlayerHandsPai.Add(new List<Majiang>());
			PlayerDachuPai.Add(new List<Majiang>());
			PlayerDaopuPai.Add(new List<Majiang>());
		}
	}

	void OnDestroy() {
		// Removing a newly built delegate works because delegates compare equal by target and
		// method.
		Majiang.MajiangClick -= new MajiangEvent(Majiang_MajiangClick);
		Majiang.MajiangMouseIn -= new MajiangEvent(Majiang_MajiangMouseIn);
		Majiang.MajiangMouseOut -= new MajiangEvent(Majiang_MajiangMouseOut);
	}

	void Update () {
		// A right click acts as pressing the pass button, but only when the scene-type and
		// start-state checks pass and the button is enabled.
		if (GameManage.gamescene_type > 2 && GameManage.gamestart_state == 1 && Input.GetMouseButtonDown(1)) {
			UIManage manage = UIManage.getInstance();
			if (manage.passBtn.enabled) {
				manage.passBtn.SendMessage("OnClick");
			}
		}
	}
	public void PlayerSound(string name) {
		SoundHelper.PlaySound(name, SoundType.deskSound);
	}
	/// <summary>
	/// 鼠标离开当前牌处理
	/// </summary>
	/// <param name="mj"></param>
	public void Majiang_MajiangMouseOut(Majiang mj) {
		// cur_playcard_index is -1 when no play is pending. While a play is in flight, hover
		// changes are ignored.
		if (cur_playcard_index == -1 && mj != null && mj.Owner == 0) {
			// Keeps a just-clicked tile raised if the pointer leaves it within 0.3 s of the click,
			// so leaving the tile does not undo the first half of a double click.
			if (flgCanDaPai && Time.time - preTouchTime < MJ_Width && CheckMajiangEquals(pre_ClickPai, mj)) {
				return;
			}
			if (PlayerHandsPai[0].Contains(mj)) {
				mj.ShowIdle();
				ChangeRelevanceCol(null);
				HandsPaiSelect.SetLayer(0);
				pre_ClickPai = null;
			}
		}
	}
	/// <summary>
	/// 鼠标指向当前牌，升起动画
	/// </summary>
	/// <param name="mj"></param>
	public void Majiang_MajiangMouseIn(Majiang mj) {
		// Raises the hovered seat-0 tile and asks every other visible hand tile to lower.
		if (cur_playcard_index == -1 && mj != null && mj.Owner == 0 && PlayerHandsPai[0].Contains(mj)) {
			UIManage.getInstance().CloseFunToolsBtn(true);//在有牌升起动画后，工具条隐藏
			mj.ShowUpAni();
			int curIndex = mj.arr_index;

			for (int i = 0; i < PlayerHandsPai[0].Count; i++) {
				Majiang item = PlayerHandsPai[0][i];
				if (item != null && item.Visible && item.arr_index != curIndex) {
					item.CheckToShowIdle();
				}
			}
			ChangeRelevanceCol(mj);
		}
	}
	/// <summary>
	/// 指向触碰牌
	/// </summary>
	/// <param name="mj"></param>
	/// <returns></returns>
	public bool TouchMouseIn(Majiang mj) {
		if (mj != null) Majiang_MajiangMouseIn(mj);
		// A hand of 3n+2 tiles (14, 11, 8, 5 or 2) means the seat has drawn and must discard, and
		// only then is the result true.
		bool can_showHu = MyHandsPaiCount % 3 == 2;//屏蔽摸牌胡
		return can_showHu;
	}
	/// <summary>
	/// 随机判断
	/// </summary>
	public void MajiangRandomClick() { }

	/// <summary>
	/// 打牌/出牌时间
	/// </summary>
	/// <param name="mj"></param>
	public void Majiang_MajiangClick(Majiang mj) {
		UIManage manage = UIManage.getInstance();
		if (mj != null) manage.CloseFunToolsBtn(true);//排序时工具条弹出

		// Only a click on a seat-0 tile while flgCanDaPai is set can lead to a play. Any other
		// click resets the double-click state.
		if (flgCanDaPai && mj != null && mj.Owner == 0) {
			if (PlayerHandsPai[0].Contains(mj)) {
				int handsPaiNum = MyHandsPaiCount;
				// With any other count the seat is not due to discard, so the click only lowers
				// the tile.
				if (handsPaiNum % 3 == 2) {
					manage.SetUnAutoControl();
					if (IsLastZuanBianCard(mj)) {//不能打刚才钻边刚的牌
						pre_ClickPai = null;
						UIManage.getInstance().doPlayFunnyTalkSound(0, null, "刚边或钻的牌下一轮才能打");
						return;
					}
					float tmpTime = Time.time;
					preTouchTime = tmpTime;
					if (curTouchTime == 0) curTouchTime = tmpTime;
					mj.CheckToShowUpAni();
					int curIndex = mj.arr_index;
					// When GameSdkConfig.isSClickPutCard is set, one click plays. Otherwise a
					// second click on the same tile object, at least 0.2 s after the first, plays
					// it. Example: a first click at 10.0 s stores curTouchTime 10.0. A click on
					// the same tile at 10.1 s does nothing more, and one at 10.3 s sends the play.
					bool isSingle = GameSdkConfig.isSClickPutCard;
					if (!isSingle) {
						if (CheckMajiangEquals(pre_ClickPai, mj)) {
							if (tmpTime - curTouchTime >= 0.2f) isSingle = true;
						} else {
							curTouchTime = tmpTime;
							pre_ClickPai = mj;
						}
					}
					if (isSingle) {
						curTouchTime = tmpTime;
						mj.IsPlayTile = true;
						cur_ClickPai = mj;
						pre_ClickPai = null;
						// This blocks hover and mouse-out handling until SetMyCardCanSelect resets
						// it to -1.
						cur_playcard_index = curIndex;
						ClientAction.PLayTile(this.PlayActionType, this.PlayActionIndex, mj.MajangVal.MJPai);
					}
					for (int i = 0; i < PlayerHandsPai[0].Count; i++) {
						Majiang item = PlayerHandsPai[0][i];
						if (item != null && item.Visible && item.arr_index != curIndex) {
							item.CheckToShowIdle();
						}
					}
				} else {
					Majiang_MajiangMouseOut(mj);
				}
			} else {
				pre_ClickPai = null;
			}
		} else {
			pre_ClickPai = null;
		}
		//颜色 相关的
		ChangeRelevanceCol(null);
	}
	/// <summary>
	/// Resets the pending-play marker so hover and mouse-out handling resume.
	/// </summary>
	internal void SetMyCardCanSelect() { cur_playcard_index = -1; }
	private bool IsLastZuanBianCard(Majiang mj) {
		// True when the tile's value equals the zuan or bian tile just claimed. A null on either
		// side gives false.
		return lastZuanBianCard != null && mj != null && lastZuanBianCard == mj.MajangVal.MJVal;
	}
	int cur_playcard_index = -1;
	/// <summary>
	/// 手牌指向和打出相关
	/// </summary>
	/// <param name="mj"></param>
	/// <param name="item"></param>
	private void changecol(Majiang mj, Majiang item) { }
	#endregion
	#region 开始动画
	/// <summary>
	/// With mj_table_type 0 every seat takes part. Otherwise only seats 0 and 2 do, matching
	/// SetZuoPaoTiLa, which fills seats 0 and 2 when the type is 1.
	/// </summary>
	internal static bool CheckCanSite(int dsite) {
		if (GameSdkConfig.mj_table_type == 0 || dsite == 0 || dsite == 2) return true;
		return false;
	}
	/// <summary>
	/// Deal sequence: three rounds of four tiles per seat fill slots 1 to 12. The dealer then takes
	/// slot 13 while two tiles leave the wall, the other seats each take slot 13, and finally the
	/// dealer's slot 0 is shown. On a 136-tile wall with four seats the count drops by 48 + 2 + 3 =
	/// 53, leaving 83. On a 64-tile wall with seats 0 and 2 it drops by 24 + 2 + 1 = 27, leaving
	/// 37.
	/// </summary>
	IEnumerator PlayFapaiAni(int zhuang, int saizi1, int saizi2) {
		SetSaiziVal(aniCurrIndex = zhuang, saizi1, saizi2, true);
		// Waits 2.5 s after starting the dice before the first tiles appear.
		yield return new WaitForSeconds(2.5f);

		//每家四个
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 4; j++) {
				if (CheckCanSite(aniCurrIndex)) {
					Fapai(4, true);
					ShowPlayerHands(aniCurrIndex, i * 4 + 1, 4);
					yield return new WaitForSeconds(aniDeltaTime);
				}
				// Advances one seat per step even for skipped seats, so after 12 steps
				// aniCurrIndex is back at the dealer.
				aniCurrIndex = (aniCurrIndex + 1) % 4;
			}
		}
		//最后庄家一个
		Fapai(2, true);
		ShowPlayerHands(aniCurrIndex, 13, 1);
		//顺时针下家
		aniCurrIndex = (aniCurrIndex + 1) % 4;
		//顺时针下家
		yield return new WaitForSeconds(aniDeltaTime);
		// Each of the three seats after the dealer takes slot 13. After three steps the index is
		// the dealer's again, ready for slot 0.
		for (int i = 0; i < 3; i++) {
			if (CheckCanSite(aniCurrIndex)) {
				Fapai(1, true);
				ShowPlayerHands(aniCurrIndex, 13, 1);
				yield return new WaitForSeconds(aniDeltaTime);
			}
			aniCurrIndex = (aniCurrIndex + 1) % 4;
		}
		//顺时针下家
		ShowPlayerHands(aniCurrIndex, 0, 1);
		// Listeners are told the deal has finished with the tag "Fapai".
		if (aniOverEvent != null) aniOverEvent("Fapai");
	}
	/// <summary>
	/// Waits waitTm + 1 seconds in total. Only a positive waitTm restarts the game through
	/// InitGame, so 0 just waits.
	/// </summary>
	IEnumerator PlayEndAni(int waitTm) {
		if (waitTm > 0) {
			yield return new WaitForSeconds(waitTm);
		}
		yield return new WaitForSeconds(1f);
		if (waitTm > 0) GameManage.getInstance().InitGame();
	}
	/// <summary>
	/// Resets every pool, the meld records and the wall size, then fills seat 0's hand. Entries 0
	/// to 12 of paistr go to slots 1 to 13, and entry 13, if present, goes to slot 0. Values are
	/// set before the deal animation, which only reveals them.
	/// </summary>
	public void G_Begin(int myid, int zhuang, int saizi1, int saizi2, string paistr) {
		UIManage.getInstance().InitUI();

		Init_Desk();
		Init_Hands();
		Init_Dachu();
		Init_Daopu();
		Init_OtherPZG();
		deskMajiangNum = 136;
		if (GameSdkConfig.mj_table_type == 1) {
			deskMajiangNum = 64;
		}
		MyDaopuType = new List<ushort[]>();
		SceneHelper.SetLayer(efCurrDachuPai.transform, 0);
		this.ZhuangIndex = zhuang;
		deskShowZhuang.ShowZhuang(myid, zhuang);
		deskShowZhuang.ShowOper(zhuang, 0);
		animation.Play(beginAni.name);

		string[] stk = paistr.Split(',');
		for (int i = 0; i < stk.Length; i++) {
			int idx = i + 1;
			if (i == 13) idx = 0;
			PlayerHandsPai[0][idx].SetVal(0, idx, stk[i]);
		}
		StartCoroutine(PlayFapaiAni(zhuang, saizi1, saizi2));
	}
	#endregion
	#region 出牌 弃牌 吃牌	
	/// <summary>
	/// Takes one tile off the wall count and shows it in the seat's slot 0. For seat 0 the tile is
	/// first given its value and moved back to the slot-0 position.
	/// </summary>
	IEnumerator showQipai(int seat, string val, int oper) {
		if (oper != 0) {
			Fapai(1, false);
		} else {
			Fapai(1, true);
		}
		this.deskShowZhuang.ShowOper(seat, 2);
		if (seat == 0) {
			// 自己弃牌 需要放下牌 再开始移动
			Majiang mj = PlayerHandsPai[0][0];
			mj.ShowIdle();
			mj.SetLayer(2);
			mj.SetVal(0, 0, val);
			Vector3 offset = KeyPoint.PlayerHandPoint[0].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
			mj.MoveTo(KeyPoint.PlayerHandPoint[0].position + offset, KeyPoint.PlayerHandPoint[0].rotation);
			// When oper shares any bit with the 504 mask, seat 0 pauses 1 s before the last
			// discard's highlight is removed.
			if ((oper & 504) != 0) yield return new WaitForSeconds(1f);
		} else {
			PlayerHandsPai[seat][0].SetLayer(3);
		}

		// Clears the pointer effect from the previous discard and lets that tile run DachuAni2.
		SceneHelper.SetLayer(efCurrDachuPai.transform, 0);
		efCurrDachuPai.transform.localScale = new Vector3(1f, 1f, 1f);
		if (efCurrDachuPai.transform.parent != null) {
			Majiang tmpdachu = efCurrDachuPai.transform.parent.GetComponent<Majiang>();
			if (tmpdachu != null) tmpdachu.DachuAni2();
		}
	}
	public void G_Qipai(int seat, string val, int oper) {
		StartCoroutine(showQipai(seat, val, oper));
	}
	/// <summary>
	/// For seat 0, lowers any raised tile before the discard animation starts.
	/// </summary>
	public void G_Chupai(int seat, string val) {
		if (seat == 0) {
			for (int i = 0; i < PlayerHandsPai[0].Count; i++) {
				Majiang item = PlayerHandsPai[0][i];
				if (item != null && item.Visible) {
					item.CheckToShowIdle();
				}
			}
		}
		ShowChupai(seat, val);
	}

	/// <summary>
	/// ZUAN, PENG and MINGGANG also update the desk indicator for the seat; ShowCipengPai draws the
	/// meld itself.
	/// </summary>
	public void G_OperCPG(int playerIndex, int operType, string paiVal) {
		if (operType == (int)MajiangOper.ZUAN || operType == (int)MajiangOper.PENG || operType == (int)MajiangOper.MINGGANG) {
			this.deskShowZhuang.ShowOper(playerIndex, 3);
		}
		StartCoroutine(ShowCipengPai(playerIndex, operType, paiVal));
	}

	/// <summary>
	/// A waitTime of -1 skips the end coroutine entirely; 0 or more starts PlayEndAni.
	/// </summary>
	public void G_End(int waitTime) {
		flgCanDaPai = false;
		deskShowZhuang.endAni();

		//吃碰杠胡指示边框清空
		SceneHelper.SetLayer(efCurrDachuPai.transform, 0);

		if (waitTime > -1) StartCoroutine(PlayEndAni(waitTime));
	}

	//手牌特殊情况初始化
	public void G_Re_HandsPai(List<ushort> paiarr, int[] others) {
		// Shows the first paiarr.Count slots of seat 0 and the first others[u] slots of seats 1 to
		// 3, so others needs at least four entries. A 3n+2 local count calls
		// ShowDaojishi.SetDaojishi(2). Discarding is re-enabled at the end.
		for (int i = 0; i < paiarr.Count; i++) {
			PlayerHandsPai[0][i].SetLayer(2);
		}
		if (paiarr.Count % 3 == 2) ShowDaojishi.SetDaojishi(2);

		reSortPaiArr(0);
		//其他3家的动态牌

		for (int u = 1; u < playerNum; u++) {
			for (int i = 0; i < others[u]; i++) {
				PlayerHandsPai[u][i].SetLayer(3);
			}
			reSortPaiArr(u);
		}
		flgCanDaPai = true;
	}
	#endregion

	#region Init_Method
	/// <summary>
	/// Creates the whole pool once: a preview tile, then per seat 14 hand tiles, 24 discard tiles
	/// and 16 meld tiles. Each is parented to its key point, hidden and put to sleep. It yields one
	/// frame after the preview tile, builds the rest in one go and then sets AllMajiangInited.
	/// </summary>
	IEnumerator InitAllMJ() {
		DaopuCount = new int[] { 0, 0, 0, 0 };
		Vector3 offset = new Vector3(0f, KeyPoint.PlayerHandPoint[0].position.y + 0.6f, KeyPoint.PlayerHandPoint[0].position.z);
		{
			GameObject mj = Instantiate(target, offset, KeyPoint.PlayerHandPoint[0].rotation) as GameObject;
			mj.transform.localScale *= 1.4f;
			HandsPaiSelect = mj.GetComponent<Majiang>();
		}
		HandsPaiSelect.SetLayer(0);
		HandsPaiSelect.Sleep();
		yield return 1;
		//玩家手牌
		for (int p = 0; p < playerNum; p++) {
			for (int i = 0; i < playerMajiangNum; i++) {
				// Hand slot i sits (14 - i) widths left of the hand point, so slot 13 is at 0.3
				// and slot 1 at 3.9. Slot 0 alone sits half a width to the right, apart from the
				// row.
				offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[p].TransformDirection(Vector3.left);
				if (i == 0) {
					offset = KeyPoint.PlayerHandPoint[p].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
				}
				GameObject mj = Instantiate(target, KeyPoint.PlayerHandPoint[p].position + offset, KeyPoint.PlayerHandPoint[p].rotation) as GameObject;
				mj.transform.parent = KeyPoint.PlayerHandPoint[p];
				Majiang tmp = mj.GetComponent<Majiang>();
				PlayerHandsPai[p].Add(tmp);
				tmp.SetLayer(0);
				tmp.Sleep();
			}
		}
		//打出去的牌
		for (int p = 0; p < playerNum; p++) {
			for (int m = 0; m < 4; m++) {
				for (int i = 0; i < 6; i++) {
					// Discard slot m*6 + i is column i of row m. ShowChupai uses the same mapping
					// with index % 6 and index / 6.
					offset = MJ_Width * i * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.right) + MJ_Long * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.forward) * m;
					GameObject mj = Instantiate(target, KeyPoint.PlayerDachuPoint[p].position + offset, KeyPoint.PlayerDachuPoint[p].rotation) as GameObject;
					mj.transform.parent = KeyPoint.PlayerDachuPoint[p];
					Majiang tmp = mj.GetComponent<Majiang>();
					PlayerDachuPai[p].Add(tmp);
					tmp.SetLayer(0);
					tmp.Sleep();
				}
			}
		}
		//倒牌
		for (int p = 0; p < playerNum; p++) {
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 4; j++) {
					// Meld slot i*4 + j starts at (BaseOffset + 3i + 0.3(i+1) + j) widths. For
					// example, seat 0 with i = 1 and j = 2 gives 0.3 * (3 + 3 + 0.6 + 2) = 2.58.
					// The fourth tile of each group is shifted by MJ_Height down and 0.6 to the
					// left. These are only start positions; ShowCipengPai and UpdatePGZ reposition
					// tiles when melds appear.
					offset = MJ_Width * (BaseOffset[p] + i * 3 + (i + 1) * MJ_Width + j) * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.right);
					if (j == 3) {
						offset += MJ_Height * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.down) + 0.6f * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.left);
					}
					GameObject mj = Instantiate(target, KeyPoint.PlayerDaopuPoint[p].position + offset, KeyPoint.PlayerDaopuPoint[p].rotation) as GameObject;
					mj.transform.parent = KeyPoint.PlayerDaopuPoint[p];
					Majiang tmp = mj.GetComponent<Majiang>();
					PlayerDaopuPai[p].Add(tmp);
					tmp.SetLayer(0);
					tmp.Sleep();
				}
			}
		}

		AllMajiangInited = true;
	}
	void Ani_Init_Desk_Begin() { }
	void Ani_Init_Desk_End() {
	}
	void Init_Desk() {
	}
	#region UI
	/// <summary>
	/// Returns every hand tile to its slot and initial state without creating objects.
	/// </summary>
	void Init_Hands() {
		//玩家手牌
		for (int p = 0; p < playerNum; p++) {
			for (int i = 0; i < playerMajiangNum; i++) {
				Vector3 offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[p].TransformDirection(Vector3.left);
				if (i == 0) {
					offset = KeyPoint.PlayerHandPoint[p].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
				}
				Majiang tmp = PlayerHandsPai[p][i];
				tmp.MoveTo(KeyPoint.PlayerHandPoint[p].position + offset, KeyPoint.PlayerHandPoint[p].rotation);
				tmp.Init();
				tmp.SetLayer(0);
				tmp.Sleep();
			}
		}
	}

	void Init_Dachu() {
		//打出去的牌
		int[] count = new int[] { 6, 6, 6, 6 };
		// A fresh array sends every seat's next discard to slot 0 again.
		DachuIndex = new int[4];
		for (int p = 0; p < playerNum; p++) {
			int index = 0;
			for (int m = 0; m < 4; m++) {
				for (int i = 0; i < count[m]; i++) {
					Vector3 offset = MJ_Width * i * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.right) + MJ_Long * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.forward) * m;
					Majiang tmp = PlayerDachuPai[p][index++];
					tmp.MoveTo(KeyPoint.PlayerDachuPoint[p].position + offset, KeyPoint.PlayerDachuPoint[p].rotation);
					tmp.Init();
					tmp.SetLayer(0);
					tmp.Sleep();
				}
			}
		}
	}
	void Init_GangPai() {
	}
	/// <summary>
	/// Uses the same layout as InitAllMJ but with a fixed base of 4 widths instead of BaseOffset.
	/// It also zeroes the three meld-row counters.
	/// </summary>
	void Init_Daopu() {
		//倒牌
		DaopuIndex = new int[] { 0, 0, 0, 0 };
		DaopuCount = new int[] { 0, 0, 0, 0 };
		JianGe = new int[] { 0, 0, 0, 0 };
		for (int p = 0; p < playerNum; p++) {
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 4; j++) {
					Vector3 offset = MJ_Width * (4 + i * 3 + (i + 1) * MJ_Width + j) * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.right);
					if (j == 3) {
						offset += MJ_Height * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.down) + 0.6f * KeyPoint.PlayerDachuPoint[p].TransformDirection(Vector3.left);
					}
					Majiang tmp = PlayerDaopuPai[p][i * 4 + j];
					tmp.MoveTo(KeyPoint.PlayerDaopuPoint[p].position + offset, KeyPoint.PlayerDachuPoint[p].rotation);
					tmp.Init();
					tmp.SetLayer(0);
					tmp.Sleep();
				}
			}
		}

	}
	#endregion
	#endregion
	#region 剩余张数
	/// <summary>
	/// Records the dealer; the dice play only when ani is true.
	/// </summary>
	internal void SetSaiziVal(int zhuangIdx, int val1, int val2, bool ani) {
		ZhuangIndex = zhuangIdx;
		if (ani) deskSaizi.Play(zhuangIdx, val1, val2, 1.5f);
	}
	/// <summary>
	/// Plays the deal sound, subtracts num from the wall count and updates the desk display. No
	/// tile object changes here.
	/// </summary>
	private void Fapai(int num, bool isHead) {
		SoundHelper.PlaySound(SoundHelper.E_FenPai, SoundType.effectSound);
		deskMajiangNum -= num;
		deskShowZhuang.SetLeftNum(deskMajiangNum);
	}

	private void Fapai(int[] index) {
		deskMajiangNum -= index.Length;
		deskShowZhuang.SetLeftNum(deskMajiangNum);
	}
	#endregion
	#region 发牌表现
	/// <summary>
	/// Shows num slots starting at index, on layer 2 for seat 0 and layer 3 for others. A range
	/// running past slot 13 is skipped entirely, not clipped: index 13 with num 1 shows one tile,
	/// while index 12 with num 4 shows nothing.
	/// </summary>
	private void ShowPlayerHands(int pindex, int index, int num) {
		int layer = 3;
		if (pindex == 0) layer = 2;

		if ((index + num) <= playerMajiangNum) {
			for (int i = 0; i < num; i++) {
				PlayerHandsPai[pindex][index + i].SetLayer(layer);
				PlayerHandsPai[pindex][index + i].ShowStandAni(pindex == 0);
			}
		}
	}
	#endregion
	#region 手牌相关
	/// <summary>
	/// 我的手牌数
	/// </summary>
	public int MyHandsPaiCount {
		get {
			return getHandsPaiCount(0);
		}
	}
	/// <summary>
	/// 获取指定座位用户的手牌数
	/// </summary>
	/// <param name="usite"></param>
	/// <returns></returns>
	public int getHandsPaiCount(int usite) {
		// Counts visible tiles. Hidden slots stay in the list, so the list length is 14 whatever
		// the hand size.
		int cnt = 0;
		foreach (var item in PlayerHandsPai[usite]) {
			if (item != null && item.Visible) cnt++;
		}
		return cnt;
	}
	/// <summary>
	/// 返回手牌，逗号分隔的所有麻将值
	/// </summary>
	/// <returns>返回手牌，逗号分隔的所有麻将值</returns>
	public string getMyHandsPaiString() {
		// Joins visible values in slot order, so a drawn tile in slot 0 comes first.
		StringBuilder builder = new StringBuilder(40);
		for (int i = 0; i < playerMajiangNum; i++) {
			Majiang mj = PlayerHandsPai[0][i];
			if (mj.Visible) {
				if (builder.Length > 0) builder.Append(',');
				builder.Append(mj.MajangVal.MJPai);
			}
		}
		return builder.ToString();
	}
	/// <summary>
	/// True only for the same non-null object with the same arr_index.
	/// </summary>
	private bool CheckMajiangEquals(Majiang mj1, Majiang mj2) {
		return mj1 != null && mj1 == mj2 && mj1.arr_index == mj2.arr_index;
	}
	#endregion
	#region 打出牌的具体动画
	/// <summary>
	/// 具体有动作的播放表现，因为有可能出牌，或碰，或杠都有可能
	/// </summary>
	/// <param name="playerIndex"></param>
	/// <param name="paiVal"></param>
	private void ShowChupai(int playerIndex, string paiVal) {
		int index = DachuIndex[playerIndex]; //表示下一张牌位置
		int tmpidx = 0;
		// Any discard lifts seat 0's zuan/bian restriction.
		lastZuanBianCard = null;
		List<Majiang> uhandsPai = PlayerHandsPai[playerIndex];
		Transform handpoint = uhandsPai[13].gameObject.transform;//摸到的牌
		PlayerDachuPai[playerIndex][index].SetLayer(3);//0没有效果，1
		PlayerDachuPai[playerIndex][index].SetVal(playerIndex, index, paiVal);
		CurrDeskDachu = PlayerDachuPai[playerIndex][index];
		changecol(null, CurrDeskDachu);
		//传十字支 需要自己设置坐标
		efCurrDachuPai.transform.parent = CurrDeskDachu.transform;
		efCurrDachuPai.transform.localScale = new Vector3(1f, 1f, 1f);
		efCurrDachuPai.transform.position = CurrDeskDachu.transform.position;
		SceneHelper.SetLayer(efCurrDachuPai.transform, 4);
		// Example: slot 7 is column 1 of row 1, so 0.3 to the right and 0.4 forward of the discard
		// point.
		Vector3 pos = KeyPoint.PlayerDachuPoint[playerIndex].position + MJ_Width * (index % 6)
			* KeyPoint.PlayerDachuPoint[playerIndex].TransformDirection(Vector3.right)
			+ MJ_Long * KeyPoint.PlayerDachuPoint[playerIndex].TransformDirection(Vector3.forward) * (index / 6);
		SoundHelper.PlayCardSound(paiVal, SoundHelper.PlayerSoundIndex[playerIndex]);
		PlayerDachuPai[playerIndex][index].DachuAni(pos, handpoint, KeyPoint.AniMidPoint[playerIndex], 0);
		if (playerIndex != 0) {
			tmpidx = GetRandHandIndex(playerIndex);//随机
			uhandsPai[tmpidx].SetLayer(0);//隐藏 0
		} else {
			// Prefers the clicked tile object while it is still in the hand; if that is unset, gone
			// or the value differs, it hides the first visible hand tile with that value.
			if (cur_ClickPai != null && cur_ClickPai.Visible && cur_ClickPai.MajangVal.MJPai == paiVal) {
				cur_ClickPai.SetLayer(0);
			} else {
				//查询对应的index，然后删除
				for (int i = 0; i < PlayerHandsPai[0].Count; i++) {
					if (PlayerHandsPai[0][i].MajangVal.MJPai == paiVal && PlayerHandsPai[0][i].Visible) {
						tmpidx = i; break;
					}
				}
				PlayerHandsPai[0][tmpidx].SetLayer(0);
			}
			ChangeRelevanceCol(null);
		}
		//排序
		StartCoroutine(SortPlayerHandsPai(playerIndex));

		DachuIndex[playerIndex]++;
	}
	/// <summary>
	/// 出牌和摸牌后 需要手牌重新排序
	/// </summary>
	/// <param name="playerIndex"></param>
	private IEnumerator SortPlayerHandsPai(int playerIndex) {
		var cpHandsPai = PlayerHandsPai[playerIndex];
		Vector3 offset;
		if (playerIndex == 0) {
			if (cpHandsPai[0].Visible) {
				//有摸牌 按顺序排序 摸牌优先显示最后
				Majiang tmp = cpHandsPai[0];
				BubbleSort0(cpHandsPai);
				// If sorting leaves the drawn tile in the last slot, it is already next to the
				// hand point and the lift animation is skipped.
				if (tmp != cpHandsPai[playerMajiangNum - 1]) {
					//移动到index最大的位置
					var tmpidx = cpHandsPai.IndexOf(tmp);
					offset = MJ_Width * (playerMajiangNum - tmpidx) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
					tmp.ShowMoveToAni(true);
					yield return new WaitForSeconds(0.1f);
					tmp.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Long);
					yield return new WaitForSeconds(MJ_Long);
				}
				for (int i = 0; i < playerMajiangNum; i++) {
					offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
					if (i == 0) {
						offset = KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
					}
					Majiang mj = cpHandsPai[i];
					mj.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Width);
				}
				yield return new WaitForSeconds(0.2f);
				if (tmp != cpHandsPai[playerMajiangNum - 1]) tmp.ShowMoveToAni(false);
			} else {
				BubbleSort(cpHandsPai);
				for (int i = 0; i < playerMajiangNum; i++) {
					offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
					if (i == 0) {
						offset = KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
					}
					Majiang mj = cpHandsPai[i];
					mj.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Width);
				}
			}
		} else if (cpHandsPai[0].Visible) {
			Majiang tmp = cpHandsPai[0];
			var tmpidx = GetRandHandIndex(playerIndex);
			// Insert then RemoveAt(0) moves the drawn tile from slot 0 to just before the tile
			// that was at tmpidx. For example [t, a, b, c] with tmpidx 2 becomes [a, t, b, c].
			// With tmpidx 0 it stays put.
			cpHandsPai.Insert(tmpidx, tmp);
			cpHandsPai.RemoveAt(0);
			BubbleSort(cpHandsPai);
			tmpidx = cpHandsPai.IndexOf(tmp);
			//移动到index最大的位置
			offset = MJ_Width*(playerMajiangNum - tmpidx) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
			tmp.ShowMoveToAni(true);
			yield return new WaitForSeconds(0.1f);
			tmp.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Long);
			yield return new WaitForSeconds(MJ_Long);
			for (int i = 0; i < playerMajiangNum; i++) {
				offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
				if (i == 0) {
					offset = KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
				}
				Majiang mj = cpHandsPai[i];
				mj.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Width);
			}
			yield return new WaitForSeconds(0.2f);
			tmp.ShowMoveToAni(false);
		} else {
			BubbleSort(cpHandsPai);
			for (int i = 0; i < playerMajiangNum; i++) {
				offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
				if (i == 0) {
					offset = KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
				}
				Majiang mj = cpHandsPai[i];
				mj.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation, MJ_Width);
			}
		}
	}

	/// <summary>
	/// The first pass moves hidden tiles toward index 0 and keeps visible tiles in order, so
	/// visible tiles end up together at the high end next to the hand point. The second pass
	/// bubble-sorts neighbouring visible tiles by RealValue, ascending. Example: [hidden, 5,
	/// hidden, 2] becomes [hidden, hidden, 5, 2], then [hidden, hidden, 2, 5].
	/// </summary>
	private void BubbleSort0(List<Majiang> array) {
		int len = array.Count - 1;
		if (len > 0) {
			for (int i = 0; i < len; i++) {//比较次数
				for (int j = len; j > i; j--) {//移动位置次数
					if (array[j].Visible != array[j - 1].Visible && array[j - 1].Visible) {//当前值小于上一个值，交换 从1、2到共len+1个数然后和头比较'
						Majiang tmp = array[j];
						array[j] = array[j - 1];
						array[j - 1] = tmp;
					}
				}
			}
			//查看排序过程
			for (int i = 0; i < array.Count - 1; i++) {
				for (int j = 0; j < array.Count - i - 1; j++) {//每个位置和后一个位置
					if (array[j].Visible && array[j + 1].Visible && array[j].MajangVal.RealValue > array[j + 1].MajangVal.RealValue) {//当前值小于上一个值，交换 从1、2到共len+1个数然后和头比较'
						Majiang tmp = array[j];
						array[j] = array[j + 1];
						array[j + 1] = tmp;
					}
				}
			}
			String str = string.Empty;
			for (int i = 0; i < array.Count; i++) {
				if (array[i].Visible) {
					str += array[i].MajangVal.MJPai + ",";
				}
			}
		}
	}
	/// <summary>
	/// Does only the visible/hidden partition of BubbleSort0, with no value ordering.
	/// </summary>
	private void BubbleSort(List<Majiang> array) {
		int len = array.Count - 1;
		if (len > 0) {
			for (int i = 0; i < len; i++) {//比较次数
				for (int j = len; j > i; j--) {//移动位置次数
					if (array[j].Visible != array[j - 1].Visible && array[j - 1].Visible) {//当前值小于上一个值，交换 从1、2到共len+1个数然后和头比较'
						Majiang tmp = array[j];
						array[j] = array[j - 1];
						array[j - 1] = tmp;
					}
				}
			}
		}
	}
	/// <summary>
	/// Picks uniformly among visible slot indices. Random.Range with int bounds excludes the upper
	/// bound, so every visible slot can be chosen. The seat must have at least one visible tile.
	/// </summary>
	private int GetRandHandIndex(int playerIndex) {
		List<int> canhideIndex = new List<int>();
		for (int o = 0; o < playerMajiangNum; o++) {
			Majiang node = PlayerHandsPai[playerIndex][o];
			if (node != null && node.Visible) {
				canhideIndex.Add(o);
			}
		}
		//可以匹配的位置
		int rndIndex = UnityEngine.Random.Range(0, canhideIndex.Count);
		return canhideIndex[rndIndex];
	}
	/// <summary>
	/// 显示当前打的牌
	/// </summary>
	/// <param name="mj"></param>
	private void ChangeRelevanceCol(Majiang mj) {
	}
	/// <summary>
	/// Tints seat-0 tiles whose value is in arr with col_mjOper and resets the rest to white. A
	/// null arr resets them all.
	/// </summary>
	public void ChangeOperColor(List<string> arr) {
		if (arr != null) {
			foreach (Majiang item in PlayerHandsPai[0]) {
				if (arr.Contains(item.MajangVal.MJPai)) {
					item.SetChangeRGB(col_mjOper);
				} else {
					item.SetChangeRGB(Color.white);
				}
			}
		} else {
			foreach (Majiang item in PlayerHandsPai[0]) {
				item.SetChangeRGB(Color.white);
			}
		}
	}

	#endregion
	#region 倒牌表现
	/// <summary>
	/// Builds a meld record: ("6", ["x4", "x5", "x6"]) gives ["6", "x4", "x5", "x6"].
	/// </summary>
	private string[] GetOtherPZGCardArray(string typestr, string[] cvals) {
		int len = cvals.Length;
		string[] retstk = new string[len + 1];
		retstk[0] = typestr;
		for (int i = 0; i < len; i++) {
			retstk[i + 1] = cvals[i];
		}
		return retstk;
	}

	/// <summary>
	/// Lays down a meld for a seat. It records the meld in OtherPZG, hides the used hand tiles and
	/// places pool tiles from slot DaopuIndex along the row. It then plays the effect and sound and
	/// advances DaopuIndex, DaopuCount and JianGe. For claimed pungs and new exposed kongs, the
	/// discard is hidden in the discarder's row and one meld tile animates from its spot. Only
	/// ANGANGZA yields, so the other cases finish during StartCoroutine.
	/// </summary>
	IEnumerator ShowCipengPai(int playerIndex, int operType, string paiVal) {
		if (playerIndex >= 0) {
			hasPZG[playerIndex] = 1;
		}
		int index = DaopuIndex[playerIndex];
		List<Majiang> udaopuPai = PlayerDaopuPai[playerIndex];
		Transform pDaopuPoint = KeyPoint.PlayerDaopuPoint[playerIndex];
		float dtime = 0.5f;
		Quaternion flipRot = Quaternion.AngleAxis(180, Vector3.forward);
		lastZuanBianCard = null;

		#region 旧代码
		switch ((MajiangOper)operType) {
			case MajiangOper.ZUAN: {
					//看是否有碰过
					int val = int.Parse(paiVal.Substring(1, 1));
					string cardtype = paiVal.Substring(0, 1);
					string[] vals = new string[3] { cardtype + (val - 1), paiVal, cardtype + (val + 1) };
					var pzg_vals = GetOtherPZGCardArray("6", vals);
					OtherPZG[playerIndex].Add(pzg_vals);
					HideHandsPai(playerIndex, 3, vals);
					if (playerIndex == 0) {
						lastZuanBianCard = paiVal;
					}
					int tmpidx = 0;//碰牌的位置  0 1 2 碰的牌 3杠 5
					majiangEffect.ShowEffect2d(5, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					SoundHelper.PlayDapaiSound("zuan", SoundHelper.PlayerSoundIndex[playerIndex]);
					// The row starts at MJ_Width * (BaseOffset + 0.3 * DaopuCount), and each tile
					// then adds (JianGe + i) widths. Example: seat 0 after one pung has 0.3 * 3.3
					// = 0.99, and JianGe 3 puts its first tile at 0.99 + 0.9 = 1.89.
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width*DaopuCount[playerIndex]));

					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex]+i) * MJ_Width);
						if (i == 1) {
							// A marker goes below the middle tile, textured from Resources
							// "operType/zuan" and tracked in OperTypeFlag so Init_OperTypeFlag can
							// remove it.
							GameObject go = Instantiate(OperType, mjObj.transform.position + pDaopuPoint.TransformDirection(Vector3.down) * MJ_Height * 0.6f, new Quaternion(0, 180, 0, 0)) as GameObject;
							go.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
							go.renderer.materials[0].mainTexture = (Texture)Resources.Load("operType/zuan");
							OperTypeFlag.Add(go);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 3;
				}
				break;
			case MajiangOper.BIAN: {
					//看是否有碰过
					int val = int.Parse(paiVal.Substring(1, 1));
					string cardtype = paiVal.Substring(0, 1);
					string[] vals;
					// A 2 builds the run ending at it (x0, x1, x2); any other digit builds the run
					// starting at it, so x6 gives x6, x7, x8. UpdatePGZ case "7" relies on this
					// shape to recover the claimed tile.
					if (val == 2) {
						vals = new string[3] { cardtype + "0", cardtype + "1", paiVal };
					} else {
						vals = new string[3] { paiVal, cardtype + "7", cardtype + "8" };
					}
					var pzg_vals = GetOtherPZGCardArray("7", vals);
					OtherPZG[playerIndex].Add(pzg_vals);
					HideHandsPai(playerIndex, 3, vals);
					if (playerIndex == 0) {
						lastZuanBianCard = paiVal;
					}
					majiangEffect.ShowEffect2d(6, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width*DaopuCount[playerIndex]));

					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						// Other seats' bian tiles are flipped and marked isBack; ShowIsBackTiles
						// turns them back at game end.
						if (playerIndex != 0) {
							mjObj.transform.rotation = mjObj.transform.rotation * flipRot;
						}
						if (i == 1) {
							GameObject go = Instantiate(OperType, mjObj.transform.position + pDaopuPoint.TransformDirection(Vector3.down) * MJ_Height * 0.6f, new Quaternion(0, 180, 0, 0)) as GameObject;
							go.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
							go.renderer.materials[0].mainTexture = (Texture)Resources.Load("operType/bian");
							OperTypeFlag.Add(go);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
						mjObj.isBack = true;
						mjObj.angang_index = -1;
					}
					SoundHelper.PlayDapaiSound("bian", SoundHelper.PlayerSoundIndex[playerIndex]);
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 3;
				}
				break;
			case MajiangOper.PENG: {
					string[] vals = new string[3] { paiVal, paiVal, paiVal };//当前需要倒的牌数值
					var pzg_vals = GetOtherPZGCardArray("0", vals);
					OtherPZG[playerIndex].Add(pzg_vals);
					HideHandsPai(playerIndex, 2, vals);//先处理手牌  先隐藏手牌
					int tmpidx = 0;//碰牌的位置  0 1 2 碰的牌 3杠
					// The claimed tile's position comes from the discarder's seat offset. Owner -
					// playerIndex of 1 or -3 puts it at position 2, 2 or -2 at position 1, and
					// anything else at 0. Example: seat 3 claiming from seat 0 gives -3, so
					// position 2.
					if ((CurrDeskDachu.Owner - playerIndex == 1) || (CurrDeskDachu.Owner - playerIndex == -3)) {//上家打的牌
						tmpidx = 2;
					} else if ((CurrDeskDachu.Owner - playerIndex == 2) || (CurrDeskDachu.Owner - playerIndex == -2)) {//上上家打的牌
						tmpidx = 1;
					}
					// The discarder's next discard will reuse the slot just emptied.
					if (CurrDeskDachu.Owner > -1) DachuIndex[CurrDeskDachu.Owner] -= 1;//删除前一个出的牌的数量
					CurrDeskDachu.SetLayer(0);//隐藏牌
					majiangEffect.ShowEffect(0, CurrDachuPai.transform);
					majiangEffect.ShowEffect2d(1, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width*DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];//倒牌位置index处的牌对象
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						if (i == tmpidx) {
							mjObj.MoveTo(CurrDeskDachu.transform.position, mjObj.transform.position, CurrDeskDachu.transform.rotation, mjObj.transform.rotation, MJ_Width);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					SoundHelper.PlayDapaiSound("peng", SoundHelper.PlayerSoundIndex[playerIndex]);
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 3;
				}
				break;
			case MajiangOper.PENGZA: {
					string[] vals = new string[3] { paiVal, paiVal, paiVal };
					var pzg_vals = GetOtherPZGCardArray("1", vals);
					OtherPZG[playerIndex].Add(pzg_vals);
					HideHandsPai(playerIndex, 2, vals);
					int tmpidx = 0;
					if ((CurrDeskDachu.Owner - playerIndex == 1) || (CurrDeskDachu.Owner - playerIndex == -3)) {//上家打的牌
						tmpidx = 2;
					} else if ((CurrDeskDachu.Owner - playerIndex == 2) || (CurrDeskDachu.Owner - playerIndex == -2)) {//上上家打的牌
						tmpidx = 1;
					}
					if (CurrDeskDachu.Owner > -1) DachuIndex[CurrDeskDachu.Owner] -= 1;
					CurrDeskDachu.SetLayer(0);
					majiangEffect.ShowEffect(0, CurrDachuPai.transform);
					majiangEffect.ShowEffect2d(2, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width * DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						if (i == 2) {
							// The third tile moves from the discard to half a width right of the
							// first meld tile, offset by MJ_Height along that tile's down axis.
							// This meld therefore spans two widths, and JianGe grows by 2.
							mjObj.MoveTo(CurrDeskDachu.transform.position, udaopuPai[index].transform.position + udaopuPai[index].transform.TransformDirection(Vector3.right) * MJ_Width / 2 + udaopuPai[index].transform.TransformDirection(Vector3.down) * MJ_Height, CurrDeskDachu.transform.rotation, udaopuPai[index].transform.rotation, 0);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					SoundHelper.PlayDapaiSound("za", SoundHelper.PlayerSoundIndex[playerIndex]);
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 2;
				}
				break;
			case MajiangOper.MINGGANG: {
					string[] vals = new string[4] { paiVal, paiVal, paiVal, paiVal };
					bool hasPZ = false;
					// A kong on a value already held in a recorded pung (type "0" or "1") turns that
					// pung into a kong record; setting i to Count ends the outer loop after the first match.
					for (int i = 0; i < OtherPZG[playerIndex].Count; i++) {
						foreach (string s in OtherPZG[playerIndex][i]) {
							if (s == paiVal && (OtherPZG[playerIndex][i][0] == "0" || OtherPZG[playerIndex][i][0] == "1")) {
								hasPZ = true;
								OtherPZG[playerIndex][i] = new string[] { "2", paiVal, paiVal, paiVal, paiVal };
								i = OtherPZG[playerIndex].Count;
								break;
							}
						}
					}
					// Counted in both the upgrade path and the new-kong path.
					mgang_count[playerIndex]++;

					if (hasPZ) {
						majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
						SoundHelper.PlayDapaiSound("gang", SoundHelper.PlayerSoundIndex[playerIndex]);
						// Upgrading an existing pung changes the row layout, so the row is cleared
						// with Init_PGZ and rebuilt from every OtherPZG record through UpdatePGZ.
						// Only one hand tile is hidden, because the other three already sit in the
						// meld.
						Init_PGZ(playerIndex);
						HideHandsPai(playerIndex, 1, vals);

						for (int i = 0; i < OtherPZG[playerIndex].Count; i++) {
							UpdatePGZ(playerIndex, OtherPZG[playerIndex][i]);
						}

					} else {
						// A new kong from a discard hides three hand tiles, and the fourth meld
						// tile animates from the discard.
						OtherPZG[playerIndex].Add(new string[] { "2", paiVal, paiVal, paiVal, paiVal });
						HideHandsPai(playerIndex, 3, vals);
						int tmpidx = 0;
						if ((CurrDeskDachu.Owner - playerIndex == 1) || (CurrDeskDachu.Owner - playerIndex == -3)) {//上家打的牌
							tmpidx = 2;
						} else if ((CurrDeskDachu.Owner - playerIndex == 2) || (CurrDeskDachu.Owner - playerIndex == -2)) {//上上家打的牌
							tmpidx = 1;
						}
						if (CurrDeskDachu.Owner > -1) DachuIndex[CurrDeskDachu.Owner] -= 1;
						CurrDeskDachu.SetLayer(0);
						majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
						Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width * DaopuCount[playerIndex]));
						for (int i = 0; i < vals.Length; i++) {
							int k_index = i + index;
							Majiang mjObj = udaopuPai[k_index];
							mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
							if (i == 3) {
								mjObj.MoveTo(CurrDeskDachu.transform.position, mjObj.transform.position, CurrDeskDachu.transform.rotation, mjObj.transform.rotation, MJ_Width);
							}
							mjObj.SetVal(playerIndex, k_index, vals[i]);
							mjObj.SetLayer(3);
						}
						SoundHelper.PlayDapaiSound("gang", SoundHelper.PlayerSoundIndex[playerIndex]);
						DaopuIndex[playerIndex] += 4;
						DaopuCount[playerIndex] += 1;
						JianGe[playerIndex] += 4;
					}
				}
				break;
			case MajiangOper.MINGGANGZA: {
					string[] vals = new string[4] { paiVal, paiVal, paiVal, paiVal };
					bool hasPZ = false;
					for (int i = 0; i < OtherPZG[playerIndex].Count; i++) {
						foreach (string s in OtherPZG[playerIndex][i]) {
							if (s == paiVal && (OtherPZG[playerIndex][i][0] == "0" || OtherPZG[playerIndex][i][0] == "1")) {
								hasPZ = true;
								OtherPZG[playerIndex][i] = new string[] { "4", paiVal, paiVal, paiVal, paiVal };
								i = OtherPZG[playerIndex].Count;
								break;
							}
						}
					}
					mgang_count[playerIndex]++;
					if (hasPZ) {
						majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
						SoundHelper.PlayDapaiSound("gang", SoundHelper.PlayerSoundIndex[playerIndex]);
						Init_PGZ(playerIndex);
						HideHandsPai(playerIndex, 1, vals);

						for (int i = 0; i < OtherPZG[playerIndex].Count; i++) {
							UpdatePGZ(playerIndex, OtherPZG[playerIndex][i]);
						}
					} else {
						OtherPZG[playerIndex].Add(new string[] { "4", paiVal, paiVal, paiVal, paiVal });
						HideHandsPai(playerIndex, 3, vals);
						int tmpidx = 0;
						if ((CurrDeskDachu.Owner - playerIndex == 1) || (CurrDeskDachu.Owner - playerIndex == -3)) {//上家打的牌
							tmpidx = 2;
						} else if ((CurrDeskDachu.Owner - playerIndex == 2) || (CurrDeskDachu.Owner - playerIndex == -2)) {//上上家打的牌
							tmpidx = 1;
						}
						if (CurrDeskDachu.Owner > -1) DachuIndex[CurrDeskDachu.Owner] -= 1;
						CurrDeskDachu.SetLayer(0);
						majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
						Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width * DaopuCount[playerIndex]));
						for (int i = 0; i < vals.Length; i++) {
							int k_index = i + index;
							Majiang mjObj = udaopuPai[k_index];
							mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
							if (i == 2) {
								// Tiles 2 and 3 move from the discard onto tiles 0 and 1, offset
								// by MJ_Height along their down axis, so JianGe grows by only 2.
								mjObj.MoveTo(CurrDeskDachu.transform.position, udaopuPai[index].transform.position + udaopuPai[index].transform.TransformDirection(Vector3.down) * MJ_Height, CurrDeskDachu.transform.rotation, udaopuPai[index].transform.rotation, MJ_Width);
							}
							if (i == 3) {
								mjObj.MoveTo(CurrDeskDachu.transform.position, udaopuPai[index + 1].transform.position + udaopuPai[index + 1].transform.TransformDirection(Vector3.down) * MJ_Height, CurrDeskDachu.transform.rotation, udaopuPai[index + 1].transform.rotation, MJ_Width);
							}
							mjObj.SetVal(playerIndex, k_index, vals[i]);
							mjObj.SetLayer(3);
						}
						SoundHelper.PlayDapaiSound("gang", SoundHelper.PlayerSoundIndex[playerIndex]);
						DaopuIndex[playerIndex] += 4;
						DaopuCount[playerIndex] += 1;
						JianGe[playerIndex] += 2;
					}
				}
				break;
			case MajiangOper.ANGANG: {
					// Incremented before use, so the flipped tiles carry the new count in
					// angang_index. RecountSetPai likewise counts before calling UpdatePGZ.
					agang_count[playerIndex]++;
					string[] vals = new string[4] { paiVal, paiVal, paiVal, paiVal };
					OtherPZG[playerIndex].Add(new string[] { "3", paiVal, paiVal, paiVal, paiVal });

					HideHandsPai(playerIndex, 4, vals);
					// The first three of the four tiles are flipped and marked isBack; the fourth
					// stays as placed.
					for (int i = 0; i < 3; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.MoveTo(mjObj.transform.position, mjObj.transform.rotation * flipRot);
						mjObj.isBack = true;
						mjObj.angang_index = agang_count[playerIndex];
					}
					//暗杠表现
					majiangEffect.ShowEffect(3, udaopuPai[index].transform);
					majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width * DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					SoundHelper.PlayDapaiSound("gang_an", SoundHelper.PlayerSoundIndex[playerIndex]);
					DaopuIndex[playerIndex] += 4;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 4;
				}
				break;
			case MajiangOper.ANGANGZA: {
					agang_count[playerIndex]++;
					string[] vals = new string[4] { paiVal, paiVal, paiVal, paiVal };
					OtherPZG[playerIndex].Add(new string[] { "5", paiVal, paiVal, paiVal, paiVal });
					HideHandsPai(playerIndex, 4, vals);
					for (int i = 0; i < 3; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.MoveTo(mjObj.transform.position, mjObj.transform.rotation * flipRot);
						mjObj.isBack = true;
						mjObj.angang_index = agang_count[playerIndex];
					}
					//杠表现
					majiangEffect.ShowEffect(3, udaopuPai[index].transform);
					majiangEffect.ShowEffect2d(3, KeyPoint.EffectPoint[playerIndex]);//碰的光晕效果
					Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + MJ_Width*DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = udaopuPai[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex]+i) * MJ_Width);
						if (i == 2) {
							// Tiles 2 and 3 sit MJ_Height along the up axis of tiles 0 and 1, and
							// the coroutine then pauses dtime.
							mjObj.MoveTo(udaopuPai[index].transform.position + udaopuPai[index].transform.TransformDirection(Vector3.up) * MJ_Height, udaopuPai[index].transform.rotation, 0);
						}
						if (i == 3) {
							mjObj.MoveTo(udaopuPai[index + 1].transform.position + udaopuPai[index + 1].transform.TransformDirection(Vector3.up) * MJ_Height, udaopuPai[k_index].transform.rotation, 0);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					SoundHelper.PlayDapaiSound("gang_an", SoundHelper.PlayerSoundIndex[playerIndex]);
					DaopuIndex[playerIndex] += 4;
					DaopuCount[playerIndex]++;
					JianGe[playerIndex] += 2;
					yield return new WaitForSeconds(dtime);
				}
				break;
		}
		#endregion
	}

	/// <summary>
	/// For other seats, hides the first num visible tiles whatever paiVal holds, since their tiles
	/// carry no values. For seat 0, it hides the first visible tile matching each of the first num
	/// values, and hides nothing for a value not found. Example: PENG passes num 2 with ["x5",
	/// "x5", "x5"], hiding two x5 tiles. The hand is re-laid afterwards.
	/// </summary>
	private void HideHandsPai(int playerIndex, int num, string[] paiVal) {
		//进行配置的时候，手牌可能无法删完，所以要匹配摸牌，隐藏指定的值，其它牌继续排序；
		List<Majiang> list = PlayerHandsPai[playerIndex];
		if (playerIndex != 0) {
			int count = 0;
			for (int i = 0; i < playerMajiangNum; i++) {
				if (list[i].Visible) {
					list[i].SetLayer(0);
					count++;
					if (count == num) break;
				}
			}
		} else {
			for (int i = 0; i < num; i++) {
				for (int j = 0; j < playerMajiangNum; j++) {
					Majiang mj = list[j];
					if (mj.MajangVal.MJPai == paiVal[i] && mj.Visible) {
						mj.SetLayer(0);
						break;
					}
				}
			}
		}
		reSortPaiArr(playerIndex);
	}
	/// <summary>
	/// Partitions only, then snaps each tile to its slot with no duration.
	/// </summary>
	private void reSortPaiArr(int playerIndex) {
		Vector3 offset;
		List<Majiang> cachelist = PlayerHandsPai[playerIndex];
		BubbleSort(cachelist);
		for (int i = 0; i < playerMajiangNum; i++) {
			offset = MJ_Width * (playerMajiangNum - i) * KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.left);
			if (i == 0) {
				offset = KeyPoint.PlayerHandPoint[playerIndex].TransformDirection(Vector3.right * MJ_Width) * 0.5f;
			}
			Majiang tmp = cachelist[i];
			tmp.MoveTo(KeyPoint.PlayerHandPoint[playerIndex].position + offset, KeyPoint.PlayerHandPoint[playerIndex].rotation);
		}
	}
	#endregion
	#region GAMEEND

	/// <summary>
	/// datastr is ';'-separated: winner seat, discarding seat (-1 on a self-draw), winning value,
	/// then one comma list per server seat from index 3. Both seats are mapped with GetDisplaySite.
	/// A negative winner means a drawn game, where every hand is filled, shown and laid flat after
	/// 1 s.
	/// </summary>
	public IEnumerator GameEndShowLeftTiles(string datastr) {
		//播放镜头动画
		deskShowZhuang.endAni();
		UIManage.getInstance().HideOperBtns();
		string[] ds = datastr.Split(';');
		int winPos = GameSdkConfig.GetDisplaySite(int.Parse(ds[0]));
		int dianPaoPos = GameSdkConfig.GetDisplaySite(int.Parse(ds[1]));
		int player_count = GameSdkConfig.GetPlayerCount();
		string huVal = ds[2];
		float dtime = 0.5f;
		ShowDaojishi.ClearDaojishi();
		if (winPos >= 0) {
			majiangEffect.ShowEffect2d(4, KeyPoint.EffectPoint[winPos]);//胡牌框 位置
			yield return new WaitForSeconds(dtime);
			foreach (Majiang item in PlayerHandsPai[0]) {
				if (item.Visible) item.SetLayer(3);
			}
			// Server seats from 1 upward take their values from ds[i + 3]; seat 0's hand above
			// only had its layer changed.
			for (byte i = 1; i < player_count; i++) {
				int count = 0, startSlot = 0;
				string[] paiVals = ds[i + 3].Split(',');
				int usite = GameSdkConfig.GetDisplaySite(i);
				List<Majiang> uhandsPai = PlayerHandsPai[usite];
				//hudeval specific Majiang
				if (winPos == usite && uhandsPai[0].Visible&&dianPaoPos==-1) {
					uhandsPai[0].SetVal(usite, 0, paiVals[paiVals.Length - 1]);
					startSlot = 1;
				}
				for (int j = startSlot; j < playerMajiangNum; j++) {
					if (uhandsPai[j].Visible &&count < paiVals.Length - startSlot) {
						uhandsPai[j].SetVal(usite, j, paiVals[count]);
						count++;
					} else {
					}
				}
			}
			//从上往下摆下
			Quaternion tmpquat = PlayerHandsPai[winPos][0].transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
			// Laying a hand down is a 90° turn about the tile's right axis plus a 0.09 shift along
			// its forward axis (Vector3.back * -0.09).
			Vector3 tmpPos = PlayerHandsPai[winPos][0].transform.TransformDirection(Vector3.back * -0.18f / 2);
			// On a win from a discard, the pointer effect is cleared and the discard runs
			// DachuAni3. On a self-draw, the effect goes on slot 0, and the camera gets SetAni2
			// after the hand is laid down.
			if (dianPaoPos != -1) {
				majiangEffect.ShowEffect(5, CurrDachuPai.transform);//伸手指
				yield return new WaitForSeconds(dtime);
				SceneHelper.SetLayer(efCurrDachuPai.transform, 0);
				efCurrDachuPai.transform.localScale = new Vector3(1f, 1f, 1f);
				if (efCurrDachuPai.transform.parent != null) {
					Majiang tmpdachu = efCurrDachuPai.transform.parent.GetComponent<Majiang>();
					if (tmpdachu != null) tmpdachu.DachuAni3();
				}
				foreach (Majiang item in PlayerHandsPai[winPos]) {
					if (item.Visible) {
						item.MoveTo(item.transform.position + tmpPos, tmpquat);
						item.WakeUp();
						item.SetLayer(3);
					}
				}
			} else {//自摸
				majiangEffect.ShowEffect(6, PlayerHandsPai[winPos][0].transform);//伸手指
				yield return new WaitForSeconds(dtime);
				foreach (Majiang item in PlayerHandsPai[winPos]) {
					if (item.Visible && item != null) {
						item.MoveTo(item.transform.position + tmpPos, tmpquat);
						item.WakeUp();
						item.SetLayer(3);
					}
				}
				yield return new WaitForSeconds(1.5f);
				Camera.main.SendMessage("SetAni2");
			}
			yield return new WaitForSeconds(1f);
			// Every other seat's visible hand is laid down the same way, using that seat's own
			// slot 0 for the offset.
			for (var p = 0; p < player_count; p++) {
				var usite = GameSdkConfig.GetDisplaySite(p);
				if (usite != winPos) {
					var uhandsPai = PlayerHandsPai[usite];
					tmpPos = uhandsPai[0].transform.TransformDirection(Vector3.back * -0.18f / 2);
					tmpquat = uhandsPai[0].transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
					foreach (var item in uhandsPai) {
						if (item.Visible) {
							item.MoveTo(item.transform.position + tmpPos, tmpquat);
							item.WakeUp();
						}
					}
				}
			}
			
		} else {//流局
			yield return new WaitForSeconds(1f);
			for (int i = 0; i < player_count; i++) {
				int count = 0;
				string[] paiVals = ds[i + 3].Split(',');
				int usite = GameSdkConfig.GetDisplaySite(i);
				List<Majiang> uhandsPai = PlayerHandsPai[usite];
				Vector3 tmpPos = uhandsPai[0].transform.TransformDirection(Vector3.back * -0.18f / 2);
				Quaternion tmpquat = uhandsPai[0].transform.rotation * Quaternion.AngleAxis(90, Vector3.right);
				for (int j = 0; j < playerMajiangNum; j++) {
					Majiang paiObj = uhandsPai[j];
					if (paiObj.Visible && count < paiVals.Length) {
						paiObj.SetVal(usite, j, paiVals[count]);
						count++;
						paiObj.SetLayer(3);
						paiObj.MoveTo(paiObj.transform.position + tmpPos, tmpquat);
					} else {
					}
				}
			}
		}
		// Turns flipped meld tiles back after the hands are shown.
		ShowIsBackTiles();
	}

	/// <summary>
	/// True if any visible meld tile of the seat has paiVal.
	/// </summary>
	private bool HideDaoPuPai(int playerIndex, int num, string paiVal, int type) {
		//进行配置的时候，手牌可能无法删完，所以要匹配摸牌，隐藏指定的值，其它牌继续排序；
		bool flag = false;
		List<Majiang> pgCacheList = PlayerDaopuPai[playerIndex];
		for (int j = 0; j < pgCacheList.Count; j++) {
			if (pgCacheList[j].MajangVal.MJPai == paiVal && pgCacheList[j].Visible == true) {
				flag = true;
			}
		}
		return flag;
	}
	/// <summary>
	/// Returns the four meld tiles of group start to their starting positions (base 4 widths, as in
	/// Init_Daopu) and hides them.
	/// </summary>
	public void Reset_Peng2Gang(int playerIndex, int start) {
		Vector3 offset;
		List<Majiang> cachelist = PlayerDaopuPai[playerIndex];
		for (int j = 0; j < 4; j++) {
			offset = MJ_Width * (4 + start*3 + (start+1) * MJ_Width + j) * KeyPoint.PlayerDaopuPoint[playerIndex].TransformDirection(Vector3.right);
			if (j == 3) {
				offset += MJ_Height * KeyPoint.PlayerDaopuPoint[playerIndex].TransformDirection(Vector3.down) + 0.6f * KeyPoint.PlayerDaopuPoint[playerIndex].TransformDirection(Vector3.left);
			}
			Majiang tmp = cachelist[start * 4 + j];
			tmp.MoveTo(KeyPoint.PlayerDaopuPoint[playerIndex].position + offset, KeyPoint.PlayerDachuPoint[playerIndex].rotation);
			tmp.Init();
			tmp.SetLayer(0);
			tmp.Sleep();
		}
	}
	/// <summary>
	/// Appends ds to the seat's discard row from DachuIndex and advances it per tile. The tiles
	/// stay where Init_Dachu placed them.
	/// </summary>
	public void RecoundDaChuPai(int playerIndex, string[] ds) {
		int index = DachuIndex[playerIndex];//需要展示的位置
		for (int i = 0; i < ds.Length; i++) {
			PlayerDachuPai[playerIndex][index].transform.localScale = new Vector3(1f, 1f, 1f);
			PlayerDachuPai[playerIndex][index].SetLayer(3);
			PlayerDachuPai[playerIndex][index].SetVal(playerIndex, index, ds[i]);
			index++;
			DachuIndex[playerIndex]++;
		}
	}

	#region 中间指针
	//第1张牌开始抓起，第2张牌开始打，第3张牌开始补
	public void SetDeskColor() {
		// Cycles through 0 to 3, so the first call moves to index 1.
		deskColorIndex = (deskColorIndex + 1) % 4;
		Color desk;
		switch (deskColorIndex) {
			case 0: desk = new Color32(16, 169, 18, 255); break;
			case 1: desk = new Color32(7, 154, 105, 255); break;
			case 2: desk = new Color32(17, 93, 158, 255); break;
			case 3: desk = new Color32(28, 70, 143, 255); break;
			default: desk = new Color32(16, 169, 18, 255); break;
		}
		deskMian.color = desk;
		SetMajiangColor(deskColorIndex);
	}

	private void SetMajiangColor(int idx) {
	}
	/// <summary>
	/// A negative seat is ignored.
	/// </summary>
	public void SetLianZhuang(int playerIndex, int val) {
		if (playerIndex >= 0) {
			LianZhuangCount[playerIndex] = val;
		}
	}

	/// <summary>
	/// plt_val holds four values in the order Zuo, Pao, Ti, La.
	/// </summary>
	public void SetZuoPaoTiLaSite(int upos, int[] plt_val) {
		ZuoVals[upos] = plt_val[0];
		PaoVals[upos] = plt_val[1];
		TiVals[upos] = plt_val[2];
		LaVals[upos] = plt_val[3];
	}

	/// <summary>
	/// Copies the stored Zuo, Pao and Ti values into plt_val.
	/// </summary>
	public void GetZuoPaoTiLaSite(int upos, int[] plt_val) {
		plt_val[0] = ZuoVals[upos];
		plt_val[1] = PaoVals[upos];
		plt_val[2] = TiVals[upos];
		LaVals[upos] = plt_val[3];
	}

	/// <summary>
	/// Reads one "a,b,c,d" entry per seat from stk[start_x] onward, and each value must parse as an
	/// int. On the two-seat table (mj_table_type 1) the two entries go to seats 0 and 2.
	/// </summary>
	public void SetZuoPaoTiLa(string[] stk, int start_x) {
		int seatCount = 4;
		if (GameSdkConfig.mj_table_type == 1) {
			seatCount = 2;
		}
		UIManage manage = UIManage.getInstance();
		int j = 0;
		for (int i = 0; i < seatCount; i++) {
			string[] ds = stk[start_x + i].Split(',');
			int[] tmpvs = new int[4];
			for (int x = 0; x < 4; x++) {
				tmpvs[x] = int.Parse(ds[x]);
			}
			SetZuoPaoTiLaSite(j, tmpvs);
			manage.SetZuoPaoTiLaSite(j, tmpvs);
			j++;
			if (seatCount == 2) j++;
		}
	}

	/// <summary>
	/// 计算 杠牌中的 座跑提杠 台数;获取番型字符串
	/// </summary>
	/// <returns></returns>
	public string GetPaoFanStr(int winPos, int dianPaoPos, int gangval) {
		// Values in label order are Zuo, Pao, Ti (only on a self-draw, dianPaoPos -1) and gangval.
		// Values of zero or less are left out, and the rest are joined with spaces. Example: Zuo
		// 1, Pao 0, Ti 2 on a self-draw and gangval 3 give "座1 提2 杠3".
		StringBuilder builder = new StringBuilder(50);
		int[] fanvals = new int[] { 0, 0, 0, 0 };
		fanvals[0] = ZuoVals[winPos];
		fanvals[1] = PaoVals[winPos];
		if (dianPaoPos == -1) {
			fanvals[2] = TiVals[winPos];
		}
		fanvals[3] = gangval;
		int fancount = 0;
		for (int i = 0; i < 4; i++) {
			if (fanvals[i] > 0) {
				if (fancount > 0) {
					builder.Append(" ");
				}
				fancount++;
				builder.Append(ZPTLABEL_STR[i]).Append(fanvals[i]);
			}
		}
		return builder.ToString();
	}
	/// <summary>
	/// 计算座跑提杠 台数
	/// </summary>
	/// <returns></returns>
	public int TotleFan(int winPos, int dianPaoPos, int baseFan) {
		// The result is base + Zuo + Pao, and on a self-draw Ti is added and the total doubled.
		// Example: base 2, Zuo 1, Pao 1, Ti 1 gives (2+1+1+1)*2 = 10 on a self-draw and 4 on a
		// discard win. InitVals then clears these values, so GetPaoFanStr must run first.
		int fans = baseFan;
		fans += ZuoVals[winPos];
		fans += PaoVals[winPos];
		if (dianPaoPos == -1) {
			fans += TiVals[winPos];
			fans *= 2;
		}
		InitVals();
		return fans;
	}

	/// <summary>
	/// Clears Zuo, Pao and Ti, both kong counters and the zuan/bian restriction for a new hand.
	/// </summary>
	public void InitVals() {
		ZuoVals = new int[4];
		PaoVals = new int[4];
		TiVals = new int[4];
		mgang_count = new int[4];
		agang_count = new int[4];
		lastZuanBianCard = null;
	}
	int[] mgang_count = new int[4];
	int[] agang_count = new int[4];
	#endregion
	#endregion
	#region 手牌
	/// <summary>
	/// 游戏开始手牌，结束手牌
	/// </summary>
	/// <param name="playerIndex"></param>
	/// <param name="datastr"></param>
	public void UpdateTiles(int playerIndex, string datastr) {
		string[] stk = new string[0];
		int uvCount = 0;
		int sCount = 0;
		if (playerIndex == 0) {
			stk = datastr.Split(',');
			uvCount = stk.Length - 1;
			sCount = stk.Length - 1;
		} else {
			uvCount = int.Parse(datastr) - 1;
			sCount = uvCount;
		}
		// True when the tile count is 3n+2, meaning the hand includes a drawn tile.
		var not3bu = (sCount + 1) % 3 == 2;
		for (int i = playerMajiangNum - 1, k = -1; i > k; i--) {
			Majiang mj = null;
			int rawIndex = i;
			//到了最后一个3倍数索引，重置拿牌的索引，把牌下标往后挪1
			if (uvCount == sCount && not3bu) {
				mj = PlayerHandsPai[playerIndex][0];
				rawIndex = 0;
				i++;
				k = 0;
			} else mj = PlayerHandsPai[playerIndex][i];
			//剩余0张牌则不摸，因为默认div3
			if (uvCount < 0) mj.SetLayer(0);
			if (uvCount > -1 && playerIndex == 0) {
				mj.SetVal(playerIndex, rawIndex, stk[uvCount]);
				mj.ShowIdle();
				mj.SetLayer(2);
			}
			if (uvCount > -1 && playerIndex != 0) {
				mj.ShowIdle();
				mj.SetLayer(3);
			}
			uvCount--;
		}
	}
	#endregion
	#region	倒牌
	/// <summary>
	/// Zeroes the seat's meld-row counters and hides all 16 meld tiles before a rebuild.
	/// </summary>
	public void Init_PGZ(int playerIndex) {
		DaopuIndex[playerIndex] = 0;
		DaopuCount[playerIndex] = 0;
		JianGe[playerIndex] = 0;
		List<Majiang> pgCacheList = PlayerDaopuPai[playerIndex];
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 4; j++) {
				pgCacheList[i * 4 + j].SetLayer(0);
			}
		}
	}

	//**更新dao牌，重置座位倒牌位置和手牌数据
	public void UpdatePGZ(int playerIndex, string[] ds) {
		string meldType = ds[0];
		string[] stk = ZXBase.SplitArray(ds, 1, ds.Length - 1);
		int index = DaopuIndex[playerIndex];
		List<Majiang> pgCacheList = PlayerDaopuPai[playerIndex];
		Transform pDaopuPoint = KeyPoint.PlayerDaopuPoint[playerIndex];
		Quaternion flipRot = Quaternion.AngleAxis(180, Vector3.forward);
		lastZuanBianCard = null;
		switch (meldType) {
			case "0":
				string[] vals = stk;
				// sOffset * DaopuCount gives the same 0.09 gap per meld as MJ_Width * DaopuCount
				// in ShowCipengPai, because both factors are 0.3.
				Vector3 offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset*DaopuCount[playerIndex]));
				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 3;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 3;
				break;
			case "1":
				vals = stk;
				offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));
				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					// The third tile sits half a width right of the first and MJ_Height along its
					// down axis, so JianGe grows by 2.
					if (i == 2) {
						mjObj.MoveTo(pgCacheList[index].transform.position + pgCacheList[index].transform.TransformDirection(Vector3.right) * MJ_Width / 2 + pgCacheList[index].transform.TransformDirection(Vector3.down) * MJ_Height, pgCacheList[index].transform.rotation, 0);
					}
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 3;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 2;
				break;
			case "6": {	//钻
					vals = new string[3] { stk[0], stk[1], stk[2] };
					if (playerIndex == 0) {
						lastZuanBianCard = stk[1];
					}
					offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset*DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = pgCacheList[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						if (i == 1) {
							GameObject go = Instantiate(OperType, mjObj.transform.position + pDaopuPoint.TransformDirection(Vector3.down) * MJ_Height * 0.6f, new Quaternion(0, 180, 0, 0)) as GameObject;
							go.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
							go.renderer.materials[0].mainTexture = (Texture)Resources.Load("operType/zuan");
							OperTypeFlag.Add(go);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
					}
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 3;
				}
				break;
			case "7": {	//边
					vals = stk;
					if (playerIndex == 0 && vals.Length == 3) {
						string firstVal = vals[0];
						// A bian whose first value has the digit 6 was built from that tile (x6,
						// x7, x8); otherwise the claimed tile is the last one (x0, x1, x2).
						if (firstVal != null && firstVal.Length == 2 && firstVal[1] == '6') {
							lastZuanBianCard = firstVal;
						} else {
							lastZuanBianCard = vals[2];
						}
					}
					offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));
					for (int i = 0; i < vals.Length; i++) {
						int k_index = i + index;
						Majiang mjObj = pgCacheList[k_index];
						mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
						if (playerIndex != 0) {
							mjObj.transform.rotation = mjObj.transform.rotation * flipRot;
						}
						if (i == 1) {
							GameObject go = Instantiate(OperType, mjObj.transform.position + pDaopuPoint.TransformDirection(Vector3.down) * MJ_Height * 0.6f, new Quaternion(0, 180, 0, 0)) as GameObject;
							go.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
							go.renderer.materials[0].mainTexture = (Texture)Resources.Load("operType/bian");
							OperTypeFlag.Add(go);
						}
						mjObj.SetVal(playerIndex, k_index, vals[i]);
						mjObj.SetLayer(3);
						mjObj.isBack = true;
						mjObj.angang_index = -1;
					}
					DaopuIndex[playerIndex] += 3;
					DaopuCount[playerIndex] += 1;
					JianGe[playerIndex] += 3;
				}
				break;
			case "2":
				vals = stk;
				offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));

				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 4;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 4;
				break;
			case "3":
				vals = stk;
				// Tiles 0 to 2 are turned 180° about the forward axis from the meld point's
				// rotation and marked isBack.
				for (int i = 0; i < 3; i++) {
					Majiang mjObj = pgCacheList[i + index];
					mjObj.MoveTo(mjObj.transform.position, pDaopuPoint.rotation * flipRot);
					mjObj.isBack = true;
					mjObj.angang_index = agang_count[playerIndex];
				}

				offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));
				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 4;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 4;
				break;
			case "4":
				vals = stk;
				offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));
				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					if (i == 2) {
						mjObj.MoveTo(pgCacheList[index].transform.position + pgCacheList[index].transform.TransformDirection(Vector3.down) * MJ_Height, pgCacheList[index].transform.rotation, 0);
					}
					if (i == 3) {
						mjObj.MoveTo(pgCacheList[index + 1].transform.position + pgCacheList[index + 1].transform.TransformDirection(Vector3.down) * MJ_Height, pgCacheList[index + 1].transform.rotation, 0);
					}
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 4;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 2;
				break;
			case "5":
				vals = stk;
				for (int i = 0; i < 3; i++) {
					Majiang mjObj = pgCacheList[i + index];
					mjObj.MoveTo(mjObj.transform.position, pDaopuPoint.rotation * flipRot);
					mjObj.isBack = true;
					mjObj.angang_index = agang_count[playerIndex];
				}
				offset = pDaopuPoint.position + pDaopuPoint.TransformDirection(Vector3.right) * (MJ_Width * (BaseOffset[playerIndex] + sOffset * DaopuCount[playerIndex]));
				for (int i = 0; i < vals.Length; i++) {
					int k_index = i + index;
					Majiang mjObj = pgCacheList[k_index];
					mjObj.transform.position = offset + pDaopuPoint.TransformDirection(Vector3.right) * ((JianGe[playerIndex] + i) * MJ_Width);
					if (i == 2) {
						mjObj.MoveTo(pgCacheList[index].transform.position + pgCacheList[index].transform.TransformDirection(Vector3.up) * MJ_Height, pgCacheList[i + index].transform.rotation, 0);
					}
					if (i == 3) {
						mjObj.MoveTo(pgCacheList[index + 1].transform.position + pgCacheList[index + 1].transform.TransformDirection(Vector3.up) * MJ_Height, pgCacheList[i + index].transform.rotation, 0);
					}
					mjObj.SetVal(playerIndex, k_index, vals[i]);
					mjObj.SetLayer(3);
				}
				DaopuIndex[playerIndex] += 4;
				DaopuCount[playerIndex] += 1;
				JianGe[playerIndex] += 2;
				break;
		}
	}
	#endregion
	#region 重连
	/// <summary>
	/// 重连下的补牌表现
	/// </summary>
	/// <param name="stk"></param>
	public void RecountSetPai(string[] stk) {
		Init_OtherPZG();

		for (int i = 0; i < stk.Length; i++) {
			string s = stk[i];
			if (s!=null&&s.IndexOf('_')>0) {
				string[] ds = s.Split('_');
				UpdateTiles(i, ds[0]);
				if (ds[1].Length > 1)
				{
					string[] pzg = ds[1].Split(PG_SPLIT_CHAR);
					foreach (string item in pzg) {
						string[] tmpstk = item.Split(',');
						int meldType = int.Parse(tmpstk[0]);
						if (meldType == 2 || meldType == 4) {
							mgang_count[i]++;
						} else if (meldType == 3 || meldType==5) {
							agang_count[i]++;
						}
						UpdatePGZ(i, tmpstk);
						OtherPZG[i].Add(tmpstk);
					}
					if (ds[1].IndexOf(PG_SPLIT_CHAR) != -1) {
					}
				}
				if (ds[2].Length > 1) {
					RecoundDaChuPai(i, ds[2].Split(','));
				}
			}
		}
	}
	/// <summary>
	/// Separates meld records inside the meld part of a reconnect entry.
	/// </summary>
	const char PG_SPLIT_CHAR = '-';

	/// <summary>
	/// Starts four empty meld-record lists, one per seat.
	/// </summary>
	private void Init_OtherPZG() {
		OtherPZG = new List<List<string[]>>();
		for (int i = 0; i < 4; i++) {
			OtherPZG.Add(new List<string[]>());
		}
	}
	#endregion
	/// <summary>
	/// Destroys every marker object and starts a new list; nothing happens when the list is already
	/// empty.
	/// </summary>
	public void Init_OperTypeFlag() {
		if (OperTypeFlag.Count > 0) {
			for (int i = 0; i < OperTypeFlag.Count; i++) {
				Destroy(OperTypeFlag[i]);
			}
			OperTypeFlag = new List<GameObject>();
		}
	}
	/// <summary>
	/// For the display seats of server seats 1 to 3, sets every isBack meld tile to the discard
	/// point's rotation, undoing the flip.
	/// </summary>
	public void ShowIsBackTiles() {
		for (int i = 1; i < playerNum; i++) {
			var playerIndex = GameSdkConfig.GetDisplaySite(i);
			foreach (Majiang item in PlayerDaopuPai[playerIndex]) {
				if (item.isBack) {
					item.transform.rotation = KeyPoint.PlayerDachuPoint[playerIndex].rotation;
				}
			}
		}
	}
	/// <summary>
	/// 重连 ... 重置重置重置
	/// </summary>
	public void RecountInitPai() {
		Init_Hands();
		Init_Dachu();
		Init_OperTypeFlag();
		Init_Daopu();
	}
}
