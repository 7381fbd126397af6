/*
 * Drives the table UI of a four-seat mahjong client through one scene singleton. Awake publishes
 * the instance, Start looks up every panel, label and tile widget by child name and hides them,
 * and later calls from game and network code fill and toggle those widgets. Many widget arrays are
 * static so other code can reach them through static setters such as SetPlayerInfo, so Start must
 * have run before those setters are used. Update shows queued reconnect notices and rescales the
 * room list each frame. End-of-hand scoring runs as coroutines chained through the LableEvent
 * AniScoreShowOver event, and operation buttons are cloned from templates into
 * HhmjBtnOperClick.showBtns and destroyed again by HideOperBtns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Seat-indexed arrays treat index 0 as the local player: PlayerShowInfo and SetPlayerInfo handle
/// seat 0 specially, and GetFunnyTalkMsg maps a server seat to a display seat through
/// GameSdkConfig.GetDisplaySite before indexing them.
/// </summary>
public class UIManage : uiControl {

	/// <summary>
	/// Last result handed to bSuanFen, stored before the scoring coroutine starts.
	/// </summary>
	public SuanFenResult SuanFen;
	/// <summary>
	/// Font given to LableHu by ShowScore, written only when LableHu uses another font.
	/// </summary>
	public UIFont SuanFenFong;

	public Transform SetBtn;
	public Transform FunnyTalkBtn;
	/// <summary>
	/// Start overwrites this reference with the WaiterPanel found under uiRoot, so any inspector
	/// value is replaced.
	/// </summary>
	public Transform Waiter;//等待动画面板
	/// <summary>
	/// Overlay sprites, each enabled while the matching sound checkbox is unchecked.
	/// </summary>
	private static UISprite[] soundStop = new UISprite[2];
	/// <summary>
	/// Volume sliders, read only while the matching checkbox is checked.
	/// </summary>
	private static UISlider[] soundVal = new UISlider[2];
	/// <summary>
	/// Indices 0 and 1 switch the sounds passed to SetBackSoundEnable and SetOtherSoundEnable;
	/// index 2 mirrors the clickcard setting stored in GameSdkConfig.
	/// </summary>
	private static UICheckbox[] soundCheck = new UICheckbox[3];
	/// <summary>
	/// Only index 0 is written by the notice code; Start disables both labels.
	/// </summary>
	public static UILabel[] SystemTips = new UILabel[2];

	/// <summary>
	/// Start finds PanelSet, WaiterPanel, mainButton and PanelFunction under this root by name.
	/// </summary>
	public Transform uiRoot;//遍历场景开始执行
	public UIPanel pNick;
	public UIPanel[] PUInfo = new UIPanel[4];				//玩家信息面板 子面板
	/// <summary>
	/// Colliders of the PUInfo panels, toggled together with them; seat 0's collider state is also
	/// read to decide whether the info panels are open.
	/// </summary>
	private BoxCollider[] BoxpUInfo = new BoxCollider[4];
	/// <summary>
	/// Local positions captured in Start and restored each time PlayerShowInfo shows a seat.
	/// </summary>
	private Vector3[] PUInofPos = new Vector3[4];
	/// <summary>
	/// Button_Nick0..3 under pNick; only index 0 carries the PangXieNum and SaiPaiNum counters.
	/// </summary>
	public static Transform[] USiteButton = new Transform[4];

	/// <summary>
	/// Fetched from GameManage in Start; PlayerShowInfo, PlayerPnlShow and ShowPanelSet read it, so
	/// they cannot run before Start.
	/// </summary>
	private Desk desk;

	/// <summary>
	/// btnSet, btnRoom and btnClose under SetPanel, in that order; SettingBtnEnable indexes them.
	/// </summary>
	public static Transform[] GameSetting_Btn = new Transform[3];

	//turntotalk
	public Transform TurnToTalk;
	private UIPanel ZuoPanel;
	private UIPanel PaoPanel;
	private UIPanel LaPanel;
	private Transform La_A;
	private Transform La_B;
	private Transform La_C;
	/// <summary>
	/// Values from the last ShowLaPanel call, appended to I2 when the matching La option is
	/// clicked.
	/// </summary>
	private string La_A_num;
	private string La_B_num;
	private string La_C_num;

	public Transform ZuoPaoLaPanel;
	/// <summary>
	/// Four seats, each with the four slots panel_i/sub_0..sub_3; SetZuoPaoTiLaSite fills them and
	/// HideZuoPaoTiLaSite hides them.
	/// </summary>
	public List<List<Transform>> ZuoPaoLa;
	/// <summary>
	/// Per-seat lianZhuang markers, shown by SetLianZhuang and hidden with the seat's ZuoPaoLa
	/// slots.
	/// </summary>
	public Transform[] LianZhuang = new Transform[4];

	public Transform ZhuaPai_RenWu;
	public Transform XinShou_RenWu;
	public Transform ZheZhao_RenWu;
	public Transform JuBaoPen;
	public Color renWu_mjColor;
	public ParticleSystem RenWu_pangxie;
	public ParticleSystem RenWu_saipai;
	public GameObject LiuJuPanel;
	/// <summary>
	/// Start fills indices 0 and 1 from the UIMaJiang0 and UIMaJiang1 children of ZhuaPai_RenWu.
	/// </summary>
	public static UIMaJiang[] RenWuMJ = new UIMaJiang[3];

	public UILabel RenWuTip;

	//馬將選擇操作
	public static UIManage instance = null;
	public GameObject OperMaJiangSelect;
	/// <summary>
	/// SetOpBtnMajiangVal parents every cloned button here; HideOperBtns searches it for buttons to
	/// deactivate.
	/// </summary>
	public GameObject OperMaJiangSelectBtns;//运行期间删除的对象的父容器
	/// <summary>
	/// Start assigns neither these slots nor OperBg, so both must be set before
	/// ShowOperMaiangSelect or SetOperMaJiangPanelVisible runs.
	/// </summary>
	public static UIMaJiang[] SelectOperUIMaJiang = new UIMaJiang[9];
	public static UISlicedSprite OperBg;
	private static Vector3 mjOffset;
	private static UILabel[] PlayerNick = new UILabel[4];				//房间中玩家昵称
	private static UILabel[] comefromLbl = new UILabel[4];
	private static UILabel[] PlayerCoin2 = new UILabel[4];		//房间中玩家头像的数额
	private static UISprite[] PlayerLevel1 = new UISprite[4];				//玩家级别
	public static UIFilledSprite[] PlayerHeadImg = new UIFilledSprite[4];			//玩家头像
	private static UILabel[] LableNick = new UILabel[4];				//钻石处的昵称
	private static UILabel[] LableCoin = new UILabel[4];				//钻石处的余额
	public static UISprite[] SpriteState = new UISprite[4];				//玩家状态 
	/// <summary>
	/// NumberAni components taken from each seat's Labelcoin2 label.
	/// </summary>
	public static NumberAni[] Coin2Number = new NumberAni[4];
	/// <summary>
	/// Counters on seat 0's nick button, written by SetPlayerInfo.
	/// </summary>
	public static UILabel myLabelPxie;
	public static UILabel myLabelTicket;
	public Login LoginPan;
	//文字聊天
	public string[] GameStringTip;
	//设置界面和音效设置界面
	public static Transform frm_gameSetting;
	public static Transform frm_gameSound;
	//结束界面
	public GameObject SuanFenPanel;//总面板
	private UIPanel PanelButtom; //算分初始面板,背景
	private UIPanel PanelTop;	//算分初始面板头像,背景
	private PanSufenBg PanelBG;		//算分始面板，白光，一次出现
	//算分结束
	private int FinishAniCount;				//算分动画循环次数计数器
	//开始按钮
	private UIPanel PanelMain;
	//std button
	private GameObject ButtonKaishi;
	private GameObject ButtonZhunBei;
    /// <summary>
    /// Shown only by SetAutoControl; every other method that touches it hides it.
    /// </summary>
    private GameObject buttonUnAuto;
	//top btns
	public BoxCollider Btn_She;
	public GameObject Obj_FunBtns;
	public GameObject FunnyTalkBtns;
    //mahjong root
	public Transform DaoPuMaJiangRoot;
	public Transform HandsMaJiangRoot;
	public Transform GangMaJiangRoot;
	private UIMaJiang[] DaoPuMaJiang = new UIMaJiang[16];				//弃牌区
	/// <summary>
	/// ShowHuPaiMaJiang fills these from the last slot downward.
	/// </summary>
	private UIMaJiang[] HandsMaJiang = new UIMaJiang[16];				//手牌区
	private UIMaJiang[] GangMaJiang = new UIMaJiang[12];				//杠，碰，吃牌区

	//明牌操作按钮面板  明牌操作事件
	public GameObject huWord;
	private UILabel LableHu;
	/// <summary>
	/// Container of the hu option found as huBtn; it is reused rather than cloned, and HideOperBtns
	/// never destroys it because of that name.
	/// </summary>
	private HhmjBtnOperClick HuPanel;
	private HhmjBtnOperClick huBtn;		//胡
	/// <summary>
	/// Used in place rather than cloned: setOperBtnval activates it directly and never adds it to
	/// showBtns.
	/// </summary>
	public HhmjBtnOperClick passBtn;	//过
	private HhmjBtnOperClick pengBtn;		//碰
	private HhmjBtnOperClick zuanBtn;		//钻
	private HhmjBtnOperClick bianBtn;		//变
	private HhmjBtnOperClick gangBtn;		//杠
	private HhmjBtnOperClick gangZaBtn;		//杠砸
	private HhmjBtnOperClick pengZaBtn;		//碰砸
	//房间列表
	public UIPanel panelSet;
	/// <summary>
	/// Room0..Room5 under PanelSet; SetRoomInfo fills them in order from the parsed room list.
	/// </summary>
	private Transform[] rooms = new Transform[6];
	private UILabel roomTips;
	/// <summary>
	/// The tips2 label, kept disabled by Start and by ShowPanelSet(true).
	/// </summary>
	private UILabel roomTipsJBBG;
	private UISprite[] roomBack = new UISprite[6];
	private string roomTxtStr;
	public static int[] DeskDijin;
	public static int[] DeskBeiLv;
	public static byte[,] DeskRState;
	public static bool IsReve2_2;//true:翻2 2
	private UILabel lableDeskid;
	private UILabel lableDiFen;

	/// <summary>
	/// Five pages, each with six buttons under talkList filled by SetFunnyTalkInfo;
	/// ShowFunnyTalkItem keeps one page active.
	/// </summary>
	public Transform[] FunnyTalkPanels = new Transform[5];
	/// <summary>
	/// One text bubble per display seat; ShowFunnyTalkTxt writes its offset/Label child.
	/// </summary>
	public Transform[] FunnyTalkTxts = new Transform[4];
	//算分界面init
	public static int MenKan = 0;
	private UIPanel[] PanelPlayScore = new UIPanel[4];				//每个玩家得分血调的小面板
	private UISprite[] HuPaiType= new UISprite[4];					//每个玩家的血调的方式
	private LableEvent[] panFen =new LableEvent[4];					//数组,右击脚本，挂载对象
	public static int[] currDijin = new int[3];                      //当前游戏底金
	public static int[] currBeiLv = new int[3];                      //当前游戏倍率
	public static int currRoomDijin=0;
	public static int currRoomBeiLv=0;

	/// <summary>
	/// Other code sets 1 or 2 to request a notice; dealShowMessage consumes it on the next Update
	/// and resets it to 0, so two requests in one frame show only the later one.
	/// </summary>
	public static int ShowMsg_Type=0;
	/// <summary>
	/// Also a marker: the timed clear in dealShowMessage only empties SystemTips[0] if it still
	/// shows exactly this text.
	/// </summary>
	public static string RECON_MSG_STR = "网络中断，正在重新连接回到游戏.....";
	/// <summary>
	/// Time the reconnect notice was shown; 0 means no timed clear is pending.
	/// </summary>
	public static float last_reconmsg_time=0f;

    /// <summary>
    /// Sprite names indexed by position in the ds array passed to SetZuoPaoTiLaSite.
    /// </summary>
    static string[] ZPTL_SNAME = { "biao_zuo", "biao_pao", "biao_ti", "biao_la" };

	// Use this for initialization
	void Awake()
	{
		// Set in Awake so static helpers such as ShowWaiterAni can reach the instance; the widget
		// fields stay unset until Start runs.
		instance = this;
	}

	public static UIManage getInstance()
	{
		return instance;
	}

	void Start()
	{
		// GameManage must already hold its TableDesk here, or desk stays null for PlayerShowInfo
		// and ShowPanelSet.
		desk =GameManage.getInstance().TableDesk;
		//玩家 面板
		Transform trans;
		for (int i = 0; i < PUInfo.Length; i++) {
			trans = PUInfo[i].transform;
			// Saved so panels moved at runtime can be put back when shown again.
			PUInofPos[i] = PUInfo[i].transform.localPosition;
			//下面 是桌面上小玩家头像
			BoxpUInfo[i]=PUInfo[i].GetComponent<BoxCollider>();
			// Colliders start off so hidden info panels do not take clicks.
			BoxpUInfo[i] .enabled = false;

			PlayerNick[i] = trans.FindChild("LabelNick").GetComponent<UILabel>();
			PlayerNick[i].text = string.Empty;
			comefromLbl[i] = trans.FindChild("Labelcoin1").GetComponent<UILabel>();
			comefromLbl[i].text = string.Empty;
			PlayerCoin2[i] = trans.FindChild("Labelcoin2").GetComponent<UILabel>();
			Coin2Number[i] = PlayerCoin2[i].GetComponent<NumberAni>();
			PlayerLevel1[i] = trans.FindChild("Level").GetComponent<UISprite>();
			PlayerHeadImg[i] = trans.FindChild("headimg").GetComponent<UIFilledSprite>();
			PlayerHeadImg[i].spriteName = string.Empty;
			// Panels start inactive; PlayerShowInfo reactivates the occupied seats.
			trans.gameObject.SetActiveRecursively(false);
		}
		trans = pNick.transform;
		for (int i=0;i<LableNick.Length;i++) {
			Transform t=trans.FindChild("Button_Nick"+i);
			USiteButton[i]=t;
			LableNick[i] = t.FindChild ("Label").GetComponent<UILabel>();
			LableCoin[i] = t.FindChild("Labelcoin2").GetComponent<UILabel>();
			t.gameObject.SetActiveRecursively(false);
		}
		// Only seat 0's nick button carries these counters, so SetPlayerInfo writes them only for
		// usite 0.
		myLabelPxie=USiteButton[0].Find("PangXieNum").GetComponent<UILabel>();
		myLabelTicket=USiteButton[0].Find("SaiPaiNum").GetComponent<UILabel>();
		// readys is found on pNick's parent, beside pNick rather than under it.
		Transform t1=trans.parent.FindChild("readys");
		for(int i=0;i<4;i++) {
			SpriteState[i]=t1.FindChild("Ready"+i).GetComponent<UISprite>();
		}


		// 是分房界面
		panelSet = uiRoot.FindChild("PanelSet").GetComponent<UIPanel>();
		// Replaces the inspector reference with the panel found by name.
		Waiter = uiRoot.FindChild("WaiterPanel").GetComponent<UIPanel>().transform;
		for (int i=0;i<6;i++) {
			Transform t=panelSet.transform.FindChild("Room"+i);
			rooms[i] = t;
			roomBack[i]=t.FindChild("Background").GetComponent<UISprite>();
			rooms[i].gameObject.SetActiveRecursively(false);
			// The collider is disabled as well; SetRoomInfo enables it again only for rooms
			// present in the list.
			rooms[i].collider.enabled=false;
		}
		roomTipsJBBG = panelSet.transform.FindChild("tips2").GetComponent<UILabel>();
		roomTipsJBBG.enabled=false;
		panelSet.gameObject.SetActiveRecursively(false);

		//开始按钮面板
		PanelMain = uiRoot.FindChild("mainButton").GetComponent<UIPanel>();
		ButtonKaishi = PanelMain.transform.FindChild ("btnKaishi").gameObject;
		ButtonZhunBei = PanelMain.transform.FindChild("btnZhunbei").gameObject;
		buttonUnAuto = PanelMain.transform.FindChild("btnUnAuto").gameObject;

		// 点击 按钮 ，
		Transform funPanel = uiRoot.FindChild("PanelFunction");
		frm_gameSetting = funPanel.FindChild ("mainbtn").FindChild ("SetPanel");
		GameSetting_Btn[0] = frm_gameSetting.FindChild("btnSet");
		GameSetting_Btn[1] = frm_gameSetting.FindChild("btnRoom");
		GameSetting_Btn[2] = frm_gameSetting.FindChild("btnClose");

		//系统提示
		Transform sysTips = funPanel.FindChild("SysTips");
		for (int i=0;i<2;i++) {
			SystemTips[i]=sysTips.FindChild("tips"+i).GetComponent<UILabel>();
			SystemTips[i].enabled=false;
		}

		//音效设置界面
		Transform mainbtn = funPanel.FindChild("mainbtn");
		frm_gameSound=mainbtn.FindChild("soundFrm");
		soundCheck[0]=frm_gameSound.FindChild("sound1").GetComponent<UICheckbox>();
		soundCheck[1]=frm_gameSound.FindChild("sound2").GetComponent<UICheckbox>();
		soundCheck[2]=frm_gameSound.FindChild("clickcard").GetComponent<UICheckbox>();
		soundStop[0]=frm_gameSound.FindChild("no1").GetComponent<UISprite>();
		soundStop[1]=frm_gameSound.FindChild("no2").GetComponent<UISprite>();
		soundVal[0]=frm_gameSound.FindChild("Slider1").GetComponent<UISlider>();
		soundVal[1]=frm_gameSound.FindChild("Slider2").GetComponent<UISlider>();
		// Only the clickcard checkbox is restored from the saved setting; the sliders and the
		// other two checkboxes keep their scene values.
		soundCheck [2].isChecked = GameSdkConfig.GetSClickPutCard ();

		frm_gameSound.gameObject.SetActiveRecursively(false);

		// Must follow the mainButton lookups, because it uses PanelMain and all three buttons.
		HiddenStartBtnPanel();

		//下面 结束及算分界面
		PanelButtom=SuanFenPanel.transform.FindChild("PanelButtom").GetComponent<UIPanel>();
		PanelTop=SuanFenPanel.transform.FindChild("PanelTop").GetComponent<UIPanel>();
		PanelBG=SuanFenPanel.transform.FindChild("Panelbg").GetComponent<PanSufenBg>();
		for(int i=0;i<PanelPlayScore.Length;i++)
		{
			PanelPlayScore[i]=SuanFenPanel.transform.FindChild("PanelPlayerScore"+(i+1)).GetComponent<UIPanel>();
			panFen[i] = PanelPlayScore[i].transform.FindChild("PlayerFen").GetComponent<LableEvent>();
			// Looked up by path from the score panel root, the same node as PanelPlayerScore1..4.
			HuPaiType[i]= SuanFenPanel.transform.FindChild("PanelPlayerScore"+(i+1)+"/HuPaiType").GetComponent<UISprite>();
		}

		LableHu=huWord.transform.FindChild("LabelHu").GetComponent<UILabel>();
		LableHu.text=System.String.Empty;

		for (int i=0;i<DaoPuMaJiang.Length;i++) {
			DaoPuMaJiang[i] = DaoPuMaJiangRoot.FindChild("UIMaJiang"+(i+1)).GetComponent<UIMaJiang>();
			DaoPuMaJiang[i].gameObject.SetActiveRecursively(false);
		}
		for (int i=0;i<HandsMaJiang.Length;i++) {
			HandsMaJiang[i] = HandsMaJiangRoot.FindChild("UIMaJiang"+(i+1)).GetComponent<UIMaJiang>();
			HandsMaJiang[i].gameObject.SetActiveRecursively(false);
		}
		for (int i=0;i<GangMaJiang.Length;i++) {							//暗杠部分
			GangMaJiang[i] = GangMaJiangRoot.FindChild("UIMaJiang"+(i+1)).GetComponent<UIMaJiang>();
			GangMaJiang[i].gameObject.SetActiveRecursively(false);
		}
	
		// Needs PanelButtom, PanelTop, PanelBG, PanelPlayScore and HuPaiType, all found above; it
		// moves the score panel off screen.
		SetSuanFenVisible(false);

		for(int i=0;i<PUInfo.Length;i++)
		{
			PUInfo[i].enabled = false;
			LableNick[i].text=System.String.Empty;
			LableCoin[i].text=System.String.Empty;
			SpriteState[i].enabled=false;
		}
		//功能按钮
		Obj_FunBtns.SetActiveRecursively(false);
		
		for (int i=0;i<2;i++) {
			RenWuMJ[i]=ZhuaPai_RenWu.Find("UIMaJiang"+i).GetComponent<UIMaJiang>();
			// Stops the highlight effect so the two tiles start plain until GetOneTile plays it.
			RenWuMJ[i].StopSaoGuang();
		}
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(false);
		XinShou_RenWu.gameObject.SetActiveRecursively(false);
		ZheZhao_RenWu.gameObject.SetActiveRecursively(false);
		JuBaoPen.gameObject.SetActiveRecursively(false);


		// Handlers are attached to static events and removed in OnDestroy, so a destroyed instance
		// is not called again.
		UIMaJiang.MajiangClick+=UIMaJiang_MajiangClick;
		UIMaJiang.MajiangMouseIn+=UIMaJiang_MajiangMouseIn;
		UIMaJiang.MajiangMouseOut+=UIMaJiang_MajiangMouseOut;
		
		LableEvent.AniScoreShowOver+=LableEvent_AniScoreShowOver;
		
		
		
		ZuoPanel = TurnToTalk.FindChild("zuoPanel").GetComponent<UIPanel>();
		PaoPanel = TurnToTalk.FindChild("paoPanel").GetComponent<UIPanel>();
		LaPanel = TurnToTalk.FindChild("laPanel").GetComponent<UIPanel>();

		La_A = LaPanel.transform.FindChild("la_A");
		La_B = LaPanel.transform.FindChild("la_B");
		La_C = LaPanel.transform.FindChild("la_C");
		// Built as four lists of four, matching the four-element ds arrays SetZuoPaoTiLaSite
		// reads.
		ZuoPaoLa=new List<List<Transform>>();
		for(int i=0;i<4;i++)
		{
			ZuoPaoLa.Add(new List<Transform>());
			for(int j=0;j<4;j++) {
				Transform m=ZuoPaoLaPanel.FindChild("panel_"+i).FindChild("sub_"+j);
				ZuoPaoLa[i].Add(m);
				m.gameObject.SetActiveRecursively(false);
			}
			Transform  tt=ZuoPaoLaPanel.FindChild("lianZhuang_"+i);
			LianZhuang[i]=tt;
			tt.gameObject.SetActiveRecursively(false);
		}
		LiuJuPanel.SetActiveRecursively(false);
		
		// InitFunnyTalk reads SoundHelper.funnysnd_item, which must already hold five entries of
		// at least six items each.
		InitFunnyTalk();
		SetFunnyTalkBtnsVisible(false);
		InitFunnyTalkTxt();
		
		HuPanel=OperMaJiangSelectBtns.transform.FindChild("huBtn").GetComponent<HhmjBtnOperClick>();
		// huBtn is a child of HuPanel, so setOperBtnval configures both with the same values.
		huBtn=HuPanel.gameObject.transform.FindChild("hu").GetComponent<HhmjBtnOperClick>();
		passBtn=OperMaJiangSelectBtns.transform.FindChild("passBtn").GetComponent<HhmjBtnOperClick>();
		pengBtn=OperMaJiangSelectBtns.transform.FindChild("pengBtn").GetComponent<HhmjBtnOperClick>();
		zuanBtn=OperMaJiangSelectBtns.transform.FindChild("zuanBtn").GetComponent<HhmjBtnOperClick>();
		pengZaBtn=OperMaJiangSelectBtns.transform.FindChild("pengZaBtn").GetComponent<HhmjBtnOperClick>();
		gangBtn=OperMaJiangSelectBtns.transform.FindChild("gangBtn").GetComponent<HhmjBtnOperClick>();
		gangZaBtn=OperMaJiangSelectBtns.transform.FindChild("gangZaBtn").GetComponent<HhmjBtnOperClick>();
		bianBtn=OperMaJiangSelectBtns.transform.FindChild("bianBtn").GetComponent<HhmjBtnOperClick>();


		// InitUI uses pengBtn and the other operation buttons, so it must follow their lookups
		// above.
		InitUI();
		// Also sets b_WaiterIsShow to false, so WaiterIsShow reports false from the start.
		ShowWaiter(false);
		
	}

	void OnDestroy()
	{
		UIMaJiang.MajiangClick-=UIMaJiang_MajiangClick;
		UIMaJiang.MajiangMouseIn-=UIMaJiang_MajiangMouseIn;
		UIMaJiang.MajiangMouseOut-=UIMaJiang_MajiangMouseOut;
		LableEvent.AniScoreShowOver-=LableEvent_AniScoreShowOver;
	}

	/// <summary>
	/// Handles requests left in ShowMsg_Type. Type 1 shows a lasting notice and hides the start
	/// panel; type 2 shows the reconnect notice and stamps its time. Example: type 2 at Time.time
	/// 10.0 sets last_reconmsg_time to 10.0, and the first frame after 11.2 clears the notice,
	/// unless another message replaced the text meanwhile.
	/// </summary>
	void dealShowMessage()
	{
		if(ShowMsg_Type>0)
		{
			int showTy=ShowMsg_Type;
			// Reset before handling so each request is acted on once.
			ShowMsg_Type=0;
			
			if(showTy==1)
			{//正在回到游戏
				SetNotifyMessage("正在回到游戏.....", true);
				HiddenStartBtnPanel();
			}
			else if(showTy==2)
			{//网络中断，正在重新连接回到游戏
				SetNotifyMessage(RECON_MSG_STR, true);
				last_reconmsg_time=Time.time;
			}
		}
		
		if(last_reconmsg_time>0 && last_reconmsg_time+1.2<Time.time)
		{
			last_reconmsg_time=0f;
			if(UIManage.SystemTips[0].text==RECON_MSG_STR)
			{
				UIManage.SetNotifyMessage(string.Empty, false);
			}
		}
	}
	
	/// <summary>
	/// Writes the shared notice label; callers pass an empty string with false to clear it.
	/// </summary>
	internal static void SetNotifyMessage(string msg, bool visible) 
	{
		SystemTips[0].text = msg;
		SystemTips[0].enabled = visible;
	}
	

	/// <summary>
	/// dealShowMessage and UpdatePanelSet both run every frame, so panelSet must be found in Start
	/// before the first Update.
	/// </summary>
	void Update()
	{
		dealShowMessage();
		
		UpdatePanelSet();
	}

	/// <summary>
	/// Hides every operation button, the chat buttons and bubbles, the info panels, the TurnToTalk
	/// sub panels and the room list, using only references found in Start.
	/// </summary>
	public void InitUI()
	{
		NGUITools.SetActive (pengBtn.gameObject, false);
		zuanBtn.gameObject.SetActiveRecursively(false);
		gangBtn.gameObject.SetActiveRecursively(false);
		gangZaBtn.gameObject.SetActiveRecursively(false);
		bianBtn.gameObject.SetActiveRecursively(false);
		pengZaBtn.gameObject.SetActiveRecursively(false);
		passBtn.gameObject.SetActiveRecursively(false);
		HuPanel.gameObject.SetActiveRecursively(false);
		//下面部分的按钮面板
		SetFunnyTalkBtnsVisible(false);
		InitFunnyTalkTxt();
		
		for (int i=0;i<PUInfo.Length;i++) {
			PUInfo[i].enabled = false;
		}
		
		SetTurnToTalkVisible(false);
		
		panelSet.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows or hides a button by toggling its BoxCollider and every UIWidget under it while the
	/// GameObject stays active. The collider's state is taken as the current state: if it already
	/// equals boo nothing changes. obj must carry a BoxCollider.
	/// </summary>
	private static void SetButtonObjectAct(GameObject obj, bool boo){
		BoxCollider bc = obj.GetComponent<BoxCollider>();

		if(bc.enabled!=boo){
			UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>();
			for (int ii=0;ii<widgets.Length;ii++) {
				widgets[ii].enabled=boo;
			}
			bc.enabled=boo;
		}
	}

	/// <summary>
	/// Enables the main panel and shows only the unauto button; ShowStartBtn and
	/// HiddenStartBtnPanel hide it again.
	/// </summary>
	public void SetAutoControl(){
		PanelMain.enabled =true;

		ShowDaojishi.SetAutoControl(true);
		SetButtonObjectAct(buttonUnAuto,true);
	}
	/// <summary>
	/// Unlike SetUnAutoControl it leaves PanelMain alone and does not call
	/// ClientAction.QuitTuoGuan; SetPlayerState uses it for state '0'.
	/// </summary>
	public void SetUnAutoControl2()
	{
		ShowDaojishi.SetAutoControl(false);
		SetButtonObjectAct(buttonUnAuto,false);
	}
	public void SetUnAutoControl(){
		// The quit request goes out only while the panel is enabled or ShowDaojishi reports auto
		// control.
		if(PanelMain.enabled||ShowDaojishi.isAutoControl){
			PanelMain.enabled =false;
			ShowDaojishi.SetAutoControl(false);
			SetButtonObjectAct(buttonUnAuto,false);
			ClientAction.QuitTuoGuan();
		}
	}

	internal bool StartBtnIsShow()
	{
		return PanelMain.enabled;
	}

	/// <summary>
	/// btntype 0 shows btnKaishi, any other value shows btnZhunbei; the unauto button is hidden
	/// either way and auto control is switched off.
	/// </summary>
	public void ShowStartBtn(int btntype) {
		if(btntype == 0){
			SetButtonObjectAct(ButtonKaishi,true);
			SetButtonObjectAct(ButtonZhunBei,false);
		}else{
			SetButtonObjectAct(ButtonZhunBei,true);
			SetButtonObjectAct(ButtonKaishi,false);
		}
		SetButtonObjectAct(buttonUnAuto,false);
		ShowDaojishi.SetAutoControl(false);
		PanelMain.enabled =true;
	}

	public void HiddenStartBtnPanel() {
		/*准备按钮和开始按钮设为不可见*/
		PanelMain.enabled =false;
		SetButtonObjectAct(ButtonZhunBei,false);
		SetButtonObjectAct(ButtonKaishi,false);
		SetButtonObjectAct(buttonUnAuto,false);
		ShowDaojishi.SetAutoControl(false);
	}

	/// <summary>
	/// Shows or hides the four info panels. A seat is shown only if it holds a player who is seat 0
	/// with LoginState at least 2 or has a non-empty Nick; other seats are hidden even when boo is
	/// true. Showing first closes the function and chat button groups. Nothing happens if
	/// desk.Players is null.
	/// </summary>
	private void PlayerShowInfo(bool boo){
		if (desk.Players == null ) {
			return;
		}
		if(boo){
			SetFunBtnsVisible(false);
			SetFunnyTalkBtnsVisible(false);
		}

		for (int i=0;i<PUInfo.Length;i++) {
			// desk.Players must have at least as many entries as PUInfo.
			Player p =desk.Players[i] ;
			Transform trans=PUInfo[i].transform;
			if (p!=null && ((i==0 && p.LoginState>=2) || (p.Nick!=null && p.Nick.Length>0)) ) {
				// Restores the position saved in Start before showing the panel.
				trans.localPosition=PUInofPos[i];
				PUInfo[i].enabled = boo;
				BoxpUInfo[i].enabled=boo;
				trans.gameObject.SetActiveRecursively(boo);
			} else {
				PUInfo[i].enabled=false;
				BoxpUInfo[i].enabled=false;
				trans.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Works as a toggle: if seat 0's panel is disabled it shows every eligible seat, otherwise it
	/// hides them all. A click on an empty seat does nothing.
	/// </summary>
	private void PlayerPnlShow(int pidx){
		Player p = desk.Players[pidx] ;
		if (p!=null && p.Nick!=null && p.Nick.Length>0) {
			PlayerShowInfo(PUInfo[0].enabled==false);
		}
	}
	
	/// <summary>
	/// Per-seat wrappers around PlayerPnlShow taking no arguments.
	/// </summary>
	private void PlayerPan0Show(){
		PlayerPnlShow(0);
	}
	
	private void PlayerPan1Show(){
		PlayerPnlShow(1);
	}
	
	private void PlayerPan2Show(){
		PlayerPnlShow(2);
	}
	
	void PlayerPan3Show(){
		PlayerPnlShow(3);
	}
	
	private void PlayerPan0Hidden(){
		PlayerShowInfo(false);
	}

	//馬將選擇操作
	public static int ShowOperMaiangSelect(List<ushort> mjlist,ref int mjindex,int operType,int unitNum,int offset){
		int collen= 0;
		for (int j=0;j<mjlist.Count;j+=offset) {
			UIMajiangOper majiangopper=new UIMajiangOper();
			majiangopper.Oper=operType;
			for (int k=0;k<offset;k++) {
				majiangopper.OperMaJiangList.Add(mjlist[j+k]);
			}
			for (int m=0;m<unitNum;m++) {
				UIManage.SelectOperUIMaJiang[mjindex].MajiangOper=majiangopper;
				mjindex+=1;
			}
			collen++;
		}

		return collen;
	}
	
	/// <summary>
	/// OperBg.enabled is the visibility flag; the nine slots are toggled only when it changes.
	/// Hiding clears the operation highlight through ChangeOperColor(null) even if already hidden.
	/// </summary>
	public static void SetOperMaJiangPanelVisible(bool boo){
		if (OperBg.enabled!=boo) {
			OperBg.enabled = boo;
			for (int i=0;i<SelectOperUIMaJiang.Length;i++) {
				SelectOperUIMaJiang[i].gameObject.SetActiveRecursively(boo);
			}
		}
		if(!boo){
			GameManage.getInstance().majiangGame.ChangeOperColor(null);
		}
	}
	
	private void UIMaJiang_MajiangMouseOut(UIMaJiang aniMJ)
	{
		// Leaving any tile clears the highlight.
		GameManage.getInstance().majiangGame.ChangeOperColor(null);
	}
	
	private void UIMaJiang_MajiangMouseIn(UIMaJiang aniMJ)
	{
	}
	
	private void UIMaJiang_MajiangClick(UIMaJiang aniMJ)
	{
		// Only tiles carrying an operation close the selection panel.
		if (aniMJ.MajiangOper!=null) {
			SetOperMaJiangPanelVisible(false);
		}
	}
	
	/// <summary>
	/// Chains the score label animations. Each finished one raises FinishAniCount and moves the
	/// label of the next seat in LableEvent.Result.ShowOrderIndex. After the fourth the counter
	/// resets and the head coin coroutine starts. Example: order {2,0,1,3}: StartSuanFen starts
	/// seat 2, finish 1 moves seat 0, finish 2 seat 1, finish 3 seat 3, finish 4 resets and starts
	/// ShowPiaoFenAni.
	/// </summary>
	private void LableEvent_AniScoreShowOver(GameObject ani)
	{
		FinishAniCount++;
		if(FinishAniCount<panFen.Length)
		{
			int index = LableEvent.Result.ShowOrderIndex[FinishAniCount];
			panFen[index].MoveNextLable();
		}
		else
		{
			FinishAniCount=0;
			ShowPiaoFenAni();
		}
	}

	/// <summary>
	/// Screens under 1200 pixels wide use scale 0.22, wider ones 0.18. The narrow branch writes
	/// only when the x scale differs; the wide branch writes every frame.
	/// </summary>
	private void UpdatePanelSet(){
		if(Screen.width<1200){
			if(panelSet.transform.localScale.x!=0.22f){
				panelSet.transform.localScale=new Vector3(0.22f,0.22f,1);
			}
		}else{
			panelSet.transform.localScale=new Vector3(0.18f,0.18f,1);
		}
	}

	/// <summary>
	/// Moves the score panel on or off screen and toggles its sub panels. HuPaiType sprites are
	/// only hidden here; ShowHuPaiType is what shows them. When mj_table_type is 1, score panels 0
	/// and 3 stay hidden.
	/// </summary>
	public void SetSuanFenVisible(bool boo)
	{
		SetSuanFenPanelVisible(boo);
		PanelButtom.enabled=boo;
		PanelTop.enabled=boo;
		PanelBG.IsSHowBG=boo;
		for(int i=0;i<PanelPlayScore.Length;i++)
		{
			PanelPlayScore[i].enabled=boo;
			if(boo==false){
				HuPaiType[i].enabled=boo;
			}
		}
		
		if(boo && GameSdkConfig.mj_table_type==1)
		{
			PanelPlayScore[0].enabled=false;
			PanelPlayScore[3].enabled=false;
		}
	}
	
	public void SetUIMaJiangVisible(bool boo){
		// Toggles all 44 tile slots of the score panel in one pass.
		for (int i=0;i<DaoPuMaJiang.Length;i++) {
			DaoPuMaJiang[i].gameObject.SetActiveRecursively(boo);
		}
		for (int i=0;i<HandsMaJiang.Length;i++) {
			HandsMaJiang[i].gameObject.SetActiveRecursively(boo);
		}
		for (int i=0;i<GangMaJiang.Length;i++) {
			GangMaJiang[i].gameObject.SetActiveRecursively(boo);
		}
	}

	//四 显示座位编号显示手牌。上
	public void SHowHuPai(int index, List<string> shouPai)
	{
		//找到剩余牌
		List<Majiang> haiDiDaoPu=GameManage.getInstance().majiangGame.PlayerDaopuPai[index];
		// Looks up the seat's discards in majiangGame and forwards them with the hand list.
		ShowHuPaiMaJiang(haiDiDaoPu,shouPai,null);
	}
	
	/// <summary>
	/// Lays the hand out from the right: it walks PlayerHandsPai from the end and fills
	/// HandsMaJiang from slot 15 downward, skipping entries equal to -1. Example: hand [a, -1, b]
	/// puts b in slot 15 and a in slot 14. More than 16 real entries take index below 0 and throw.
	/// The score panel is shown last.
	/// </summary>
	public void ShowHuPaiMaJiang(List<Majiang> PlayerDaopuPai,List<string> PlayerHandsPai,List<Majiang> PlayerGangPai)
	{
		int index = HandsMaJiang.Length-1;
		for (int j=PlayerHandsPai.Count-1;j>-1;j--) {//手中剩的麻将
			if (PlayerHandsPai[j]!="-1" ) {
				HandsMaJiang[index].SetVal (100,PlayerHandsPai[j]);
				HandsMaJiang[index].gameObject.SetActiveRecursively(true);
				HandsMaJiang[index].StopSaoGuang();
				index--;
			}
		}
		SetSuanFenVisible(true);
	}

	/// <summary>
	/// Hides by moving x to 1000 rather than deactivating, so the panel's objects stay active off
	/// screen.
	/// </summary>
	private void SetSuanFenPanelVisible(bool boo)
	{
		if(boo){
			SuanFenPanel.transform.localPosition=new Vector3(0.0f,0.1068192f,0.0f);
		}else{
			SuanFenPanel.transform.localPosition=new Vector3(1000.0f,0.1068192f,0.0f);
		}
	}

	/// <summary>
	/// Builds the display order: the first seat with JieGuo 2 goes first, then the other seats in
	/// seat order. Example: JieGuo {1,1,2,1} gives order {2,0,1,3}. ShowOrderIndex must have a slot
	/// per player.
	/// </summary>
	public void ShowScore(SuanFenResult fenResult)
	{
		int indexWin = 0;
		int indexOrder=0;
		PlayerScore[] pScore=fenResult.playerScore;
		for(int i=0;i<pScore.Length;i++)
		{
			if(pScore[i].JieGuo==2)
			{
				fenResult.ShowOrderIndex[indexOrder++]=i;
				indexWin = i;
				break;
			}
		}
		for(int i=0;i<pScore.Length;i++)
		{
			if(i!=indexWin)
			{
				fenResult.ShowOrderIndex[indexOrder++] = i;
			}
		}
		// Published through the static LableEvent.Result before the labels are filled, since the
		// animation chain reads the order from there.
		LableEvent.Result = fenResult;
		for(int i=0;i<pScore.Length;i++)
		{
			panFen[i].ShowScoreLable(pScore[i]);
		}
		if(LableHu.font!=SuanFenFong)
		{
			LableHu.font=SuanFenFong;
		}
	}

	//播放头像上的那些算分动画
	IEnumerator StartPlayHeadCoinAni()
	{
		//底数先上去
		for(int i=0;i<panFen.Length;i++)
		{
			// Phase one: seats with JieGuo 1 show their base value; seats without a label or score
			// are skipped.
			LableEvent epanFen=panFen[i];
			if(epanFen==null || epanFen.playerscore==null)
				continue;
			if(epanFen.playerscore.JieGuo==1)
			{
				epanFen.SHowBaseFan();
			}
		}
		yield return new WaitForSeconds(0.5f);
		// Phase two, 0.5 s later: the same seats show their totals.
		for(int i=0;i<panFen.Length;i++)
		{
			LableEvent epanFen=panFen[i];
			if(epanFen==null || epanFen.playerscore==null)
				continue;
			if(epanFen.playerscore.JieGuo==1)
			{
				epanFen.ShowLableZongDian();
			}
		}
		yield return new WaitForSeconds(0.5f);
		// Phase three: each JieGuo 2 seat shows its total, 0.5 s apart.
		for(int i=0;i<panFen.Length;i++)
		{
			LableEvent epanFen=panFen[i];
			if(epanFen==null || epanFen.playerscore==null)
				continue;
			if(epanFen.playerscore.JieGuo==2)
			{
				epanFen.ShowLableZongDian();//显示总的操作
				yield return new WaitForSeconds(0.5f);
			}
		}
		yield return new WaitForSeconds(1.0f);
		// With one JieGuo 2 seat, G_End(0) runs 2.5 s after phase one and the panel animation 4 s
		// after that, 6.5 s in all; only then does the state become GameContinue.
		GameManage.getInstance().majiangGame.G_End(0);
		yield return new WaitForSeconds(4.0f);
		SuanFenPanel.animation.Play("SuanFenPanelAni");
		GameManage.GameState =GameManage.GameStateType.GameContinue;
		SoundHelper.SetSmoothSound(SoundType.backSound,1,1);
	}
	
	private void ShowPiaoFenAni()
	{
		StartCoroutine(StartPlayHeadCoinAni());
	}
	
	/// <summary>
	/// Clears the hu text and hides all tile slots, then sends Init to each score label by name
	/// through SendMessage.
	/// </summary>
	private void initSunaFenpan()
	{
		LableHu.text = string.Empty;
		for (int j=0;j<DaoPuMaJiang.Length;j++) {
			DaoPuMaJiang[j].gameObject.SetActiveRecursively(false);
		}
		for (int j=0;j<HandsMaJiang.Length;j++) {
			HandsMaJiang[j].gameObject.SetActiveRecursively(false);
		}
		for (int j=0;j<GangMaJiang.Length;j++) {
			GangMaJiang[j].gameObject.SetActiveRecursively(false);
		}
		for(int i=0;i<panFen.Length;i++)
		{
			panFen[i].SendMessage("Init");
		}
	}
	
	private void ShowLastSuanFenPanel()
	{
		// Toggles, using PanelButtom.enabled as the current state.
		SetSuanFenVisible(!PanelButtom.enabled);
	}
	
	private void HiddenLastSuanFenPanel()
	{
		SetSuanFenVisible(false);
	}
	
	/// <summary>
	/// With isAll false only the info panels close; true also closes whichever button groups are
	/// active.
	/// </summary>
	internal void CloseFunToolsBtn(bool isAll)
	{
		if(isAll)
		{
			if(FunnyTalkBtns.active){
				SetFunnyTalkBtnsVisible(false);
			}
			if(Obj_FunBtns.active){
				SetFunBtnsVisible(false);
			}
		}
		if(PUInfo[0].enabled || BoxpUInfo[0].enabled)
		{
			PlayerShowInfo(false);
		}
	}

	/// <summary>
	/// Opening closes the info panels and sets fanHuiBtn on SetBtn; closing sets soundSetBtn and
	/// also hides the sound frame.
	/// </summary>
	public void SetFunBtnsVisible(bool boo){
		Obj_FunBtns.SetActiveRecursively(boo);
		if (boo) {
			if(PUInfo[0].enabled || BoxpUInfo[0].enabled) {//是否显示自己的头像
				PlayerShowInfo(false);
			}
			SetBtn.FindChild("Background").GetComponent<UISprite>().spriteName = "fanHuiBtn";
		} else {
			SetBtn.FindChild("Background").GetComponent<UISprite>().spriteName = "soundSetBtn";
			frm_gameSound.gameObject.SetActiveRecursively(boo);
		}
	}
	
	public void Btn_Set_Click(){
		SetFunnyTalkBtnsVisible(false);

		// Toggles, using the group's active flag as the current state; the chat buttons are closed
		// first.
		SetFunBtnsVisible(Obj_FunBtns.active==false);
	}

    //房间列表
    private void roomIndexClick(int index){
		// Room clicks are disabled before the login starts so a second click cannot start another
		// login meanwhile. Field 0 of the room entry is the room id; int.Parse throws if it is not
		// numeric.
		SetPanelSetEnable(false);
		int roomid=int.Parse(GameManage.RoomListInfo[index][0]);

		SystemTips[0].text= "登陆房间，请稍等...";
		SystemTips[0].enabled=true;
		GameManage.LoginToGameRoom(roomid);
	}

	/// <summary>
	/// Enables or disables the room slot colliders and the colliders of active tool buttons.
	/// Disabling also closes all UIGameTools panels; enabling hides the waiter. The tools panel
	/// scale is written only on screens larger than 1200 by 700.
	/// </summary>
	internal void SetPanelSetEnable(bool enable)
	{
		for(int i=0;i<rooms.Length;i++)
		{
			if(rooms[i]!=null){
				rooms[i].collider.enabled=enable;
			}
		}
		if(!enable)
		{
			UIGameTools.getInstance().CloseAllPanel();
		}
		else 
		{
			ShowWaiter(false);
		}


		//conclose tools
		Transform toolsPanel = panelSet.transform.FindChild("toolsbtn_pnl");
		if(toolsPanel != null)
		{
			int childCount = toolsPanel.childCount;
			for(int i=0;i<childCount;i++)
			{
				Transform tool = toolsPanel.GetChild(i);
				// Inactive tools keep whatever collider state they had.
				if( tool !=null && tool.collider !=null && tool.gameObject.active)
				{
					tool.collider.enabled = enable;
				}
			}
		}

		if(toolsPanel != null && Screen.width>1200 &&Screen.height>700){
			toolsPanel.localScale=new Vector3(1.2f,1.2f,1.2f);
		}

	}

	private void roomClick0(){
		roomIndexClick(0);
	}
	
	private void roomClick1(){
		roomIndexClick(1);
	}
	private void roomClick2(){
		roomIndexClick(2);
	}
	private void roomClick3(){
		roomIndexClick(3);
	}
	private void roomClick4(){
		roomIndexClick(4);
	}
	private void roomClick5(){
		roomIndexClick(5);
	}
	private void ShowPanelSet_ui(){
	}

	/// <summary>
	/// Null messages or messages of three characters or fewer fall back to the default prompt;
	/// gamescene_type is set to 1 either way.
	/// </summary>
	internal void ShowRoomList(string notifymsg)
	{
		ShowWaiterAni(false);
		HiddenStartBtnPanel();

		SetRoomListInfo(true);
		SystemTips[0].enabled=true;
		if(notifymsg!=null && notifymsg.Length>3) {
			SystemTips[0].text =notifymsg;
		}else {
			SystemTips[0].text = "请选择要登陆的房间";
		}

		GameManage.gamescene_type =1;
	}

	/// <summary>
	/// Showing activates the list only when desk.Deskid is 0, but enables its collider in both
	/// cases. Hiding moves gamescene_type from 1 to 2 and leaves other values untouched.
	/// </summary>
	public void ShowPanelSet(bool boo){
		//显示分房界面
		if(boo){
			roomTipsJBBG.enabled=false;
			if(desk.Deskid==0) {
				GameManage.gamescene_type =1;
				panelSet.gameObject.SetActiveRecursively(true);
			}
			panelSet.collider.enabled=true;
		}else{
			if(GameManage.gamescene_type==1) {
				GameManage.gamescene_type=2;
			}
			panelSet.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void ui_hideDibaoFrm(){
	
	}

	/// <summary>
	/// Only the collider changes, so the button still looks the same when disabled.
	/// </summary>
	public void SettingBtnEnable(int index, bool val) {
		Color c = new Color32(128,128,128,255);
		if(val) {
			c = new Color32(255,255,255,255);
		}
		GameSetting_Btn[index].collider.enabled = val;
	}
	
	
	//声音控制处理

	
	private void OnSoundValChange1(){
		// Slider changes apply only while the matching sound is switched on.
		if (soundCheck[0].isChecked) {
			SoundHelper.SetSoundVal(true,soundVal[0].sliderValue);
		}
	}
	
	private void OnSoundValChange2(){
		if(soundCheck[1].isChecked){
			SoundHelper.SetSoundVal(false,soundVal[1].sliderValue);
		}
	}
	
	private void showFrmSoundSetting(){
		// Toggles the frame, then syncs both overlays with their checkboxes.
		if(frm_gameSound.gameObject.active==false){
			frm_gameSound.gameObject.SetActiveRecursively(true);
		}else{
			frm_gameSound.gameObject.SetActiveRecursively(false);
		}

		soundStop[0].enabled=!soundCheck[0].isChecked;
		soundStop[1].enabled=!soundCheck[1].isChecked;
	}
	
	/// <summary>
	/// Waits frame by frame until the frame's Animation stops, then deactivates it; frm_gameSound
	/// needs an Animation component.
	/// </summary>
	private IEnumerator CloseSoundFrm(){
		while(frm_gameSound.animation.isPlaying){
			yield return 1;
		}
		frm_gameSound.gameObject.SetActiveRecursively(false);
	}
	private void clkcardCheckedClick(){
		// Stores the clickcard checkbox state through GameSdkConfig.
		GameSdkConfig.SetSClickPutCard(soundCheck[2].isChecked);
	}
	
	private void soundCheckedClick1(){
		// Both overlays are refreshed, since either checkbox may have changed.
		soundStop[0].enabled=!soundCheck[0].isChecked;
		soundStop[1].enabled=!soundCheck[1].isChecked;

		SoundHelper.SetBackSoundEnable(soundCheck[0].isChecked);
	}
	
	private void soundCheckedClick2(){
		soundStop[0].enabled=!soundCheck[0].isChecked;
		soundStop[1].enabled=!soundCheck[1].isChecked;

		SoundHelper.SetOtherSoundEnable(soundCheck[1].isChecked);
	}
	
	
	//动画显示处理
	private IEnumerator show_hide_frm(Transform frm,Vector3 topos,bool visible){
		// Eases scale and position over ten frames. Each step lerps from the current value with t
		// = i/10, so step 0 does nothing and the last step covers 90% of the remaining distance.
		// Hidden frames shrink toward 0.01 and are deactivated at the end.
		int i=0;
		float steps =10;
		Vector3 scale = frm.localScale;
		Vector3 toscale = new Vector3(1,1,1);
		if(visible==false){
			toscale = new Vector3(0.01F,0.01F,0.01F);
		}
		while(i <steps){
			frm.localScale = Vector3.Lerp(frm.localScale,toscale,i/steps);
			frm.position = Vector3.Lerp(frm.position,topos,i/steps);
			i++;
			yield return 1;
		}		
		if(visible == false){
			frm.gameObject.SetActiveRecursively(false);
		}
	}

	private void testSend(){
	}

	/// <summary>
	/// Builds the operation buttons from a message split into fields. Field 2 goes to every button
	/// as opstr; field 12, if present, holds two-character tile codes split into pai; field 13 is
	/// the hu value shown before 番. Fields 4 to 11 are flags, each '1' enabling one option, so
	/// op_vals needs at least 12 entries. Example: field 12 'x1y2z3' gives pai {x1, y2, z3} and
	/// paiLen 3.
	/// </summary>
	public bool setOperBtnval(string[] op_vals){
		string opstr = op_vals[2];
		string paistr = null;
		string huInfo = null;
		if(op_vals.Length>12){
			paistr = op_vals[12];
		}
		if(op_vals.Length>13){
			huInfo = op_vals[13];
		}
		string[] pai = new string[8];
		int paiLen = 0;
		// An odd-length paistr makes Substring throw, and more than 16 characters overflow the
		// eight-slot pai array.
		if(paistr!=null){
			for(int i=0;i<paistr.Length;i = i+2){
				pai[paiLen] = paistr.Substring(i,2);
				paiLen ++;
			}
		}
		// The pass button is the template itself, activated in place and kept out of showBtns.
		if(op_vals[10]=="1"){
			passBtn.gameObject.SetActiveRecursively(true);
			passBtn.enabled = true;
			passBtn.setOperBtn("9",opstr,pai[0],true);
		}else{
			passBtn.gameObject.SetActiveRecursively(false);
			passBtn.enabled = false;
		}

		if(op_vals[9]=="1"){
			// The hu option reuses HuPanel instead of a clone, so it survives HideOperBtns.
			HuPanel.transform.FindChild("Majiang1").GetComponent<UIMaJiang>().SetVal(0,pai[0]);
			HuPanel.transform.FindChild("fanLabel").GetComponent<UILabel>().text=huInfo +"番";
			huBtn.setOperBtn("8",opstr,pai[0],true);
			HuPanel.setOperBtn("8",opstr,pai[0],true);
			HhmjBtnOperClick.showBtns.Add(HuPanel.transform);
		}
		// Gang and gangZa clones take the tiles from pai[1] on, one clone each; the other options
		// use pai[0].
		if(op_vals[6]=="1"){
			for(int j=1;j<paiLen;j++){
				GameObject gangTmp = Instantiate(gangBtn.gameObject,gangBtn.transform.position,gangBtn.transform.rotation)as GameObject;
				Transform gangBt = gangTmp.transform;
				string paival = pai[j];
				SetOpBtnMajiangVal(gangBt,"2",opstr,4,paival,null);
			}
		}
		if(op_vals[11]=="1"){
			for(int j =1;j<paiLen;j++){
				Transform gangZaTemp = Instantiate(gangZaBtn.transform,gangBtn.transform.position,gangBtn.transform.rotation)as Transform;
				string paival = pai[j];
				SetOpBtnMajiangVal(gangZaTemp,"7",opstr,4,paival,null);
			}
		}
		if(op_vals[5]=="1"){
			Transform pengTemp = Instantiate(pengBtn.transform,pengBtn.transform.position,pengBtn.transform.rotation)as Transform;
			SetOpBtnMajiangVal(pengTemp,"1",opstr,3,pai[0],null);
		}
		if(op_vals[4]=="1"){
			Transform pengzaTemp =Instantiate(pengZaBtn.transform,pengZaBtn.transform.position,pengZaBtn.transform.rotation)as Transform;
			SetOpBtnMajiangVal(pengzaTemp,"6",opstr,3,pai[0],null);
		}
		if(op_vals[8]=="1"){
			Transform bianTuan = Instantiate(bianBtn.transform,bianBtn.transform.position,bianBtn.transform.rotation)as Transform;
			string paival = pai[0];
			// Takes the tile's suit and rank from its first and second characters; the second must
			// be a digit.
			string suit = paival.Substring(0,1);
			int rank = int.Parse(paival.Substring(1,1));
			string[] paival_1 = new string[3];
			// Rank 2 shows suit0, suit1 and the tile; rank 6 shows the tile, suit7 and suit8.
			// Example: x2 gives x0, x1, x2. Other ranks leave the three entries null.
			if(rank==2){
				paival_1[0] = suit+"0";
				paival_1[1] = suit+"1";
				paival_1[2] = paival;
			}else if(rank ==6){
				paival_1[0] = paival;
				paival_1[1] = suit+"7";
				paival_1[2] = suit+"8";
			}
			SetOpBtnMajiangVal(bianTuan,"5",opstr,3,paival,paival_1);
		}

		if(op_vals[7]=="1"){
			Transform zhuanTuan = Instantiate(zuanBtn.transform,zuanBtn.transform.position,zuanBtn.transform.rotation)as Transform;
			string paival =pai[0];
			string suit = paival.Substring(0,1);
			int rank = int.Parse(paival.Substring(1,1));
			string[] paival_1 = new string[3];
			// Shows the tile between its neighbours: x4 gives x3, x4, x5.
			paival_1[0] = suit + (rank-1);
			paival_1[1] = paival;
			paival_1[2] = suit+ (rank+1);
			SetOpBtnMajiangVal(zhuanTuan,"4",opstr,3,paival,paival_1);
		}
		ShowOperBtns();
		return true;
	}
	/// <summary>
	/// Reparents a clone under OperMaJiangSelectBtns, resets its scale to 1, sets its click data
	/// and fills Majiang1..mjcount with paival, or with a_paival[i] when an array is given.
	/// Registering it in showBtns lets ShowOperBtns place it and HideOperBtns destroy it.
	/// </summary>
	private void SetOpBtnMajiangVal(Transform temp,string op,string index,int mjcount,string paival,string[] a_paival){
		temp.parent= OperMaJiangSelectBtns.transform;
		temp.localScale = new Vector3(1,1,1);
		temp.GetComponent<HhmjBtnOperClick>().setOperBtn(op,index,paival,true);
		for(int i=0;i<mjcount;i++){
			string majiangName = "Majiang" + (i+1);
			string paival_2 = null;
			if(a_paival==null){
				paival_2 = paival;
			}
			else{
				paival_2 = a_paival[i];
			}
			temp.FindChild(majiangName).GetComponent<UIMaJiang>().SetVal(0,paival_2);
		}
		HhmjBtnOperClick.showBtns.Add(temp);
	}
	/// <summary>
	/// Places buttons in showBtns order, starting at the origin and stepping left: 50 units after
	/// each button, 50.5 after a gang clone. Example with no rotation: three non-gang buttons land
	/// at x 0, -50 and -100.
	/// </summary>
	public void ShowOperBtns(){
		OperMaJiangSelectBtns.active = true;
		Vector3 offsetPos = Vector3.zero;
		for(int i=0;i<HhmjBtnOperClick.showBtns.Count;i++){
			Transform temp = HhmjBtnOperClick.showBtns[i];
			temp.gameObject.SetActiveRecursively(true);
			temp.localPosition = offsetPos;
			float length = 50f;
			if(temp.gameObject.name == "gangBtn(Clone)")
			{
				length = 50.5f;
			}
			offsetPos += temp.TransformDirection(Vector3.left)*length;
		}
	}
	/// <summary>
	/// Deactivates every HhmjBtnOperClick under the container, templates included, then empties
	/// showBtns, destroying each entry except the one named huBtn. Entries already destroyed test
	/// false and are simply removed.
	/// </summary>
	public void HideOperBtns(){
		foreach (HhmjBtnOperClick btn in OperMaJiangSelectBtns.GetComponentsInChildren<HhmjBtnOperClick>()) {
			btn.gameObject.SetActiveRecursively(false);
		}
		while(HhmjBtnOperClick.showBtns.Count>0){
			if(HhmjBtnOperClick.showBtns[0]){
				if(HhmjBtnOperClick.showBtns[0].name!="huBtn"){
					Destroy(HhmjBtnOperClick.showBtns[0].gameObject);
				}
			}
			HhmjBtnOperClick.showBtns.RemoveAt(0);
		}
		
	}
	
	/// <summary>
	/// All three sub panels are hidden here; the Show methods then enable exactly one.
	/// </summary>
	internal void SetTurnToTalkVisible(bool boo)
	{
		TurnToTalk.gameObject.SetActiveRecursively(boo);
		SetButtonObjectVisiable(ZuoPanel,false);
		SetButtonObjectVisiable(PaoPanel,false);
		SetButtonObjectVisiable(LaPanel,false);
	}
	
	public void ShowZuoPanel()
	{
		SetTurnToTalkVisible(true);
		SetButtonObjectVisiable(ZuoPanel,true);
	}
	
	public void ShowPaoPanel()
	{
		SetTurnToTalkVisible(true);
		SetButtonObjectVisiable(PaoPanel,true);
	}
	
	/// <summary>
	/// Fields 3 to 5 are the values shown and later sent for each option; fields 6 to 8 equal to
	/// '1' enable that option's collider. la_str needs at least nine entries.
	/// </summary>
	public void ShowLaPanel(string[] la_str)
	{
		SetTurnToTalkVisible(true);
		SetButtonObjectVisiable(LaPanel,true);
		
		La_A_num = la_str[3];
		La_B_num = la_str[4];
		La_C_num = la_str[5];
		
		La_A.FindChild("Label").GetComponent<UILabel>().text = La_A_num;
		La_B.FindChild("Label").GetComponent<UILabel>().text = La_B_num;
		La_C.FindChild("Label").GetComponent<UILabel>().text = La_C_num;
		
		La_A.collider.enabled = ("1"==la_str[6]);		//收
		La_B.collider.enabled = ("1"==la_str[7]);		//十
		La_C.collider.enabled = ("1"==la_str[8]);		//二三
	}

	/// <summary>
	/// actstr is sent unchanged. Its second character chooses the wait message: '2', as in the La
	/// codes, passes false; anything else passes true. The panels are hidden afterwards. actstr
	/// needs at least two characters.
	/// </summary>
	void Click_ZuoPaoLa(string actstr)
	{
		if(actstr[1]=='2'){
			GameManage.getInstance().ShowPaoLaWaitMsg(false);
		}else{
			GameManage.getInstance().ShowPaoLaWaitMsg(true);
		}
		GameManage.m_GameClient.sendDataToGameClient(actstr);
		SetTurnToTalkVisible(false);
	}

	private void OnNothing_Click_Zuo()
	{//左牌-----不做任何动作，取消
		// Codes start with I, then 0 for Zuo, 1 for Pao or 2 for La, then the option's payload.
		Click_ZuoPaoLa("I00");
	}

	private void OnNothing_Click_Pao()
	{//泡牌-----不做任何动作，取消
		Click_ZuoPaoLa("I10");
	}
	
	private void OnNothing_Click_La()
	{//拉牌-----不做任何动作，取消
		Click_ZuoPaoLa("I20");
	}	
	
	private void OnZuo1_Click()
	{//左牌-----一牌
		Click_ZuoPaoLa("I010");
	}
	
	private void OnZuo2_Click()
	{//左牌-----二牌
		Click_ZuoPaoLa("I020");
	}
	
	private void OnZuo3_Click()
	{//左牌-----三牌
		Click_ZuoPaoLa("I030");
	}
	
	private void OnZuo4_Click()
	{//左牌---- 一牌，二牌，三牌
		Click_ZuoPaoLa("I05,5,5");
	}

	private void OnZuo5_Click()
	{//左牌---- 一条龙，一牌
		Click_ZuoPaoLa("I010,10,10");
	}
	
	private void OnZuo6_Click()
	{//左牌---- 二牌，三牌
		Click_ZuoPaoLa("I05,5");
	}

	private void OnZuo7_Click()
	{//左牌---- 一条龙，二牌，三牌
		Click_ZuoPaoLa("I010,10");
	}

	private void OnPao1_Click()
	{//泡牌-----一牌
		Click_ZuoPaoLa("I110");
	}

	private void OnPao2_Click()
	{//泡牌-----二牌
		Click_ZuoPaoLa("I120");
	}

	private void OnPao3_Click()
	{//泡牌---- 一牌,二牌
		Click_ZuoPaoLa("I110,5");
	}

	private void OnPao4_Click()
	{//泡牌---- 一牌,二牌,二牌
		Click_ZuoPaoLa("I15,5");
	}

	private void OnPao5_Click()
	{//泡牌---- 一条龙,二牌
		Click_ZuoPaoLa("I110,10");
	}

	private void OnLa1_Click()
	{//拉牌-----甲牌
		// If ShowLaPanel has not run the field is null and only I2 is sent.
		Click_ZuoPaoLa("I2"+La_A_num);
	}
	
	private void OnLa2_Click()
	{//拉牌-----乙牌
		Click_ZuoPaoLa("I2"+La_B_num);
	}
	
	private void OnLa3_Click()
	{//拉牌-----丙牌
		Click_ZuoPaoLa("I2"+La_C_num);
	}		

	public void bSuanFen(SuanFenResult fenResult, int winIndex, List<string> shoupai)
	{
		SuanFen=fenResult;
		// The coroutine belongs to this component, so it stops if the component is disabled or
		// destroyed.
		StartCoroutine(StartSuanFen(fenResult,winIndex,shoupai));
	}
	
	IEnumerator StartSuanFen(SuanFenResult fenResult, int winIndex, List<string> shoupai)
	{
		// Timeline: after 3 s the panel is cleared and moved on screen, after 0.5 s more the hand
		// is drawn, after 0.5 s more the order and labels are built, and after a final 0.5 s all
		// panels show and the first seat's label starts; LableEvent_AniScoreShowOver carries on
		// from there.
		yield return new WaitForSeconds(3);
		initSunaFenpan();
		SetSuanFenPanelVisible(true);
		PanelTop.enabled=true;
		PanelBG.IsSHowBG=true;
		yield return new WaitForSeconds(0.5f);
		//显示身上的麻将
		SHowHuPai(winIndex,shoupai);
		
		yield return new WaitForSeconds(0.5f);
		ShowScore(fenResult);
		yield return new WaitForSeconds(0.5f);
		SetSuanFenVisible (true);
		// Relies on ShowScore having set LableEvent.Result just above.
		panFen[LableEvent.Result.ShowOrderIndex[0]].ScaleNextLable();
	}
	
	private static void SetButtonObjectVisiable(UIPanel obj,bool boo)
	{
		obj.gameObject.SetActiveRecursively(boo);
	}
	
	public static void HideReady()
	{//隐藏玩家状态图片
		// Hides the four state sprites found in Start under readys.
		for(int i=0;i<4;i++)
		{
			SpriteState[i].enabled = false;
		}
	}
	
	//设置房间信息
	public void SetRoomInfo( List<string[]> info){

		// Hides all six slots, then shows one per entry in order. Field 2 is the kind: 10 or more
		// uses roomBG_5 and blank labels; otherwise roomBG_ plus the kind, with fields 3 to 5 in
		// the diFen, fengDing and xianZhi labels. Example: kind 3 picks roomBG_3.
		GameManage.DebugMsg("房间数："+info.Count);
		int roomKind = 0;
		for(int i=0;i<rooms.Length;i++){
			rooms[i].gameObject.SetActiveRecursively(false);
		}
		for(var i=0;i<info.Count;i++){
			roomKind = int.Parse(info[i][2]);
			rooms[i].gameObject.SetActiveRecursively(true);
			rooms[i].collider.enabled=true;
			if(roomKind>=10)
			{
				roomBack[i].spriteName = "roomBG_5";
				rooms[i].Find("diFen").GetComponent<UILabel>().text=System.String.Empty;
				rooms[i].Find("fengDing").GetComponent<UILabel>().text=System.String.Empty;
				rooms[i].Find("xianZhi").GetComponent<UILabel>().text=System.String.Empty;
			}else{				
				roomBack[i].spriteName = "roomBG_"+roomKind;
				rooms[i].Find("diFen").GetComponent<UILabel>().text=info[i][3];
				rooms[i].Find("fengDing").GetComponent<UILabel>().text=info[i][4];
				rooms[i].Find("xianZhi").GetComponent<UILabel>().text=info[i][5];
			}
		}
	}

    /// <summary>
    /// Only seat 0 is handled: '0' ends auto control without calling ClientAction, '1' starts it;
    /// other seats and states do nothing.
    /// </summary>
    public void SetPlayerState(int playerIndex, char state)
    {
        if (playerIndex == 0)
        {
            if (state == '0')
            {
                SetUnAutoControl2();
            }
            else if (state == '1')
            {
                SetAutoControl();
            }
        }
    }

    /// <summary>
    /// Parses GameManage.RecRoomInfo, entries split on ';' and fields on ','. Example:
    /// 'a,b,c;d,e,f' yields two entries of three fields. When RecRoomInfo is null or empty, the
    /// previous RoomListInfo and panel stay as they were, but room clicks are still enabled.
    /// </summary>
    public void SetRoomListInfo(bool isReset)
    {
        if (GameManage.RecRoomInfo != null && GameManage.RecRoomInfo.Length > 0)
        {
            GameManage.RoomListInfo = new List<string[]>();
            ShowPanelSet(isReset);
            string[] strs = GameManage.RecRoomInfo.Split(';');
            if (strs.Length > 0)
            {
                foreach (var ss in strs)
                {
                    GameManage.RoomListInfo.Add(ss.Split(','));
                }
                SetRoomInfo(GameManage.RoomListInfo);
            }
        }
        SetPanelSetEnable(true);
    }

// 左 炮 泡



	internal void HideZuoPaoTiLaSite(int upos)
	{
		// Hides all four slots and the seat's lianZhuang marker.
		for(int j=0;j<4;j++) {
			ZuoPaoLa[upos][j].gameObject.SetActiveRecursively(false);
		}
		LianZhuang[upos].gameObject.SetActiveRecursively(false);
	}
	
	public void HideZuoPaoTiLaPanel(){
		for(int i=0;i<4;i++) {
			
			HideZuoPaoTiLaSite(i);
		}
	}
	
	/// <summary>
	/// ds holds four counts in ZPTL_SNAME order; each positive count fills the next free slot with
	/// its number and sprite. For seats 0 and 2 the fourth count always uses slot 3. Example: seat
	/// 0, ds {2,0,0,1}: slot 0 shows 2 with biao_zuo and slot 3 shows 1 with biao_la; seat 1 would
	/// put the 1 in slot 1. Nothing is hidden here, so call HideZuoPaoTiLaSite first to clear
	/// earlier values.
	/// </summary>
	internal void SetZuoPaoTiLaSite(int upos,int[] ds)
	{
		List<Transform> arr=ZuoPaoLa[upos];
		int sn=0;
		for(int i=0;i<4;i++){
			if(ds[i]>0){
				int kk=sn;
				if(i==3){
					if(upos==0||upos==2){
						kk=3;
					}
				}
				arr[kk].gameObject.SetActiveRecursively(true);
				arr[kk].FindChild("txt").GetComponent<UILabel>().text=ds[i].ToString();
				arr[kk].FindChild("type").GetComponent<UISprite>().spriteName=ZPTL_SNAME[i];
				sn++;
			}
		}
	}
	
	//比赛相关牌的倍数底数
	public void SetBeiBao(string num1,string num2)
	{
	}
	
	public void SetLianZhuang(int pos,string count){
		// A non-numeric count is swallowed by the catch; zero or less leaves the marker as it was.
		try{
			if(int.Parse(count)>0)
			{
				LianZhuang[pos].gameObject.SetActiveRecursively(true);
				LianZhuang[pos].FindChild("num").GetComponent<UILabel>().text=count;
			}
		}catch(System.Exception){
		}
	}

	/// <summary>
	/// Negative arguments mean leave unchanged: a negative usite skips everything, and negative
	/// amoney, pxie or ticket skip that field. pxie and ticket apply only to seat 0.
	/// </summary>
	public static void SetPlayerInfo(int usite, int amoney, int pxie, int ticket)
	{
		if(usite>=0){
			if(amoney>=0){
				string sCoin=amoney.ToString();
				PlayerCoin2[usite].text = sCoin;
				LableCoin[usite].text = sCoin;
			}
			if(usite==0 && pxie>=0){
				myLabelPxie.text=pxie.ToString();
			}
			if(usite==0 && ticket>=0) {
				myLabelTicket.text=ticket.ToString();
			}
		}
	}

	public static void SetUSiteVisable(int usite, bool boo){
		//是否显示
		if(usite >= 0){
			// A negative usite is ignored.
			USiteButton[usite].gameObject.SetActiveRecursively(boo);
		}
	}

	public static void SetLevel(int pos,int lv){
		if(pos>=0){
			PlayerLevel1[pos].gameObject.SetActiveRecursively(true);
			// The sprite name is level followed by lv, so each level needs a matching sprite.
			PlayerLevel1[pos].spriteName ="level"+lv;
		}
	}
	
	public static void HideLevel(int pos){
		if(pos >= 0){
			PlayerLevel1[pos].gameObject.SetActiveRecursively(false);
		}
	}

	public static void SetHailFrom(int pos, string name)
	{
		if(pos>=0){
			comefromLbl[pos].text=name;
		}
	}

	public static void SetSiteUName(int pos,string uname,string s_uname)
	{
		// Skips when Start has not yet filled the labels.
		if(pos >= 0 && PlayerNick[pos]!=null){
			PlayerNick[pos].text = uname;
			LableNick[pos].text = s_uname;
		}
	}

	//右侧上面的那一坨东西
	public void ShowZhuaPaiRenWuPanel(string str)
	{
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(true);
		XinShou_RenWu.gameObject.SetActiveRecursively(false);
		ZheZhao_RenWu.Find("tip").GetComponent<UnityEngine.Animation>().Stop();
		string[] strs=str.Split(new char[]{','});
		for(int i=0;i<2;i++)
		{
			RenWuMJ[i].SetVal(0,strs[i]);
			RenWuMJ[i].SetChangeRGB(renWu_mjColor);
			RenWuMJ[i].StopSaoGuang();
		}
		UILabel num=ZhuaPai_RenWu.Find("num").GetComponent<UILabel>();
		UISprite type=ZhuaPai_RenWu.Find("type").GetComponent<UISprite>();
		if(int.Parse(strs[2])>0)
		{
			num.text=strs[2];
			type.spriteName="jidan_s";
			type.transform.localScale=new Vector3(9.567083f,6.976f,1);
			type.transform.localPosition=new Vector3(-11.1956f,-12.6f,0);
		}
		if(int.Parse(strs[3])>0)
		{
			num.text=strs[3];
			type.spriteName="saiPai";
			type.transform.localScale=new Vector3(5.724491f,5.724491f,1);
			type.transform.localPosition=new Vector3(-11.39853f,-12.6f,0);
		}
	}
	
	/// <summary>
	/// Field 0 is shown as text and compared with 新手房 to choose the sprite, field 1 is the total
	/// and field 2 the current count. Both branches write the same info text; the bracket codes are
	/// NGUI color tags around the total.
	/// </summary>
	public void ShowXinShouRenWuPanel(string str)
	{
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(false);
		ZheZhao_RenWu.gameObject.SetActiveRecursively(false);
		XinShou_RenWu.gameObject.SetActiveRecursively(true);
		ZheZhao_RenWu.Find("tip").GetComponent<UnityEngine.Animation>().Stop();
		string[] strs=str.Split(new char[]{','});
		
		UISprite js=XinShou_RenWu.Find("jiangLi").GetComponent<UISprite>();
		if(strs[0]=="新手房"){
			js.spriteName="xinShou_RenWu";
			js.transform.localScale=new Vector3(29f,6f,1);
			XinShou_RenWu.Find("info").GetComponent<UILabel>().text=strs[0]+"打[ff9000] "+strs[1]+"[-] 局";
		}else{
			js.spriteName="chuJi_RenWu";
			js.transform.localScale=new Vector3(29f,6f,1);
			XinShou_RenWu.Find("info").GetComponent<UILabel>().text=strs[0]+"打[ff9000] "+strs[1]+"[-] 局";
		}

		XinShou_RenWu.Find("curNum").GetComponent<UILabel>().text=strs[2];
		XinShou_RenWu.Find("totalNum").GetComponent<UILabel>().text=strs[1];
	}
	
	/// <summary>
	/// Like ShowXinShouRenWuPanel but also shows the overlay and plays its tip animation;
	/// ShowXinShouRenWuPanel and CloseAllHeadPanel stop it.
	/// </summary>
	public void FinishXinShouRenWu(string str)
	{
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(false);
		XinShou_RenWu.gameObject.SetActiveRecursively(true);
		ZheZhao_RenWu.gameObject.SetActiveRecursively(true);
		XinShou_RenWu.Find("jiangLi").GetComponent<UISprite>().spriteName="chuJi_RenWu";
		string[] strs=str.Split(new char[]{','});
		XinShou_RenWu.Find("info").GetComponent<UILabel>().text=strs[0]+"打 [ff9000]"+strs[1]+"[-] 局";
		ZheZhao_RenWu.Find("tip").GetComponent<UILabel>().text="去"+strs[0]+"完成任务吧";
		
		ZheZhao_RenWu.Find("tip").GetComponent<UnityEngine.Animation>().Play();
		XinShou_RenWu.Find("curNum").GetComponent<UILabel>().text=strs[2];
		XinShou_RenWu.Find("totalNum").GetComponent<UILabel>().text=strs[1];
	}

	/// <summary>
	/// Restores white and plays the highlight on tile 0 or 1.
	/// </summary>
	public void GetOneTile(int index){
		UIMaJiang mj=ZhuaPai_RenWu.Find("UIMaJiang"+index).GetComponent<UIMaJiang>();
		mj.SetChangeRGB(Color.white);
		mj.PlaySaoGuang();
	}
	/// <summary>
	/// Fields 0 and 1 equal to '1' highlight tiles 0 and 1; highlights stay until
	/// ResetGetTilePanel.
	/// </summary>
	public void UpdateGetTile(string str){
		string[] strs=str.Split(new char[]{','});
		for(int i=0;i<2;i++){
			if(strs[i]=="1"){
				GetOneTile(i);
			}
		}
	}
	
	public void CloseAllHeadPanel()
	{
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(false);
		ZheZhao_RenWu.gameObject.SetActiveRecursively(false);
		XinShou_RenWu.gameObject.SetActiveRecursively(false);
		ZheZhao_RenWu.Find("tip").GetComponent<UnityEngine.Animation>().Stop();
		ResetGetTilePanel();
		HideZuoPaoTiLaPanel();
		// Null hides the panel, so this resets it too.
		ShowJuBaoPen(null);
		LiuJuPanel.SetActiveRecursively(false);
	}
	
	public void ResetGetTilePanel()
	{
		for(int i=0;i<2;i++){
			RenWuMJ[i].StopSaoGuang();
		}
		ZhuaPai_RenWu.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Null or strings shorter than two characters hide the panel; otherwise fields 0 and 1 go to
	/// the renWu and num labels, so the string needs a comma.
	/// </summary>
	public void ShowJuBaoPen(string str)
	{
		if((str==null)||(str.Length<2))
		{
			JuBaoPen.gameObject.SetActiveRecursively(false);
		}else{
			string[] strs=str.Split(new char[]{','});
			JuBaoPen.gameObject.SetActiveRecursively(true);
			UILabel lb=JuBaoPen.Find("Anchor/offset/renWu").GetComponent<UILabel>();
			UILabel lb2=JuBaoPen.Find("Anchor/offset/num").GetComponent<UILabel>();
			lb.text=strs[0];
			lb2.text=strs[1];
		}
	}
	
	/// <summary>
	/// Fields are saipai, pangxie and overType. With overType 0 both amounts are summed and paid as
	/// pangxie; otherwise pangxie alone if positive, else saipai if positive. The particle rate is
	/// clamped to 10..40. Example: '5,3,0' pays 8 with rate 10; '50,0,1' pays 50 saipai with rate
	/// 40.
	/// </summary>
	public void FinishRenWu(string str){
		string[] sub =str.Split(new char[]{','});
		int saipai = int.Parse(sub[0]);
		int pangxie = int.Parse(sub[1]);
		int overType = int.Parse(sub[2]);
		if(overType==0||pangxie>0){
			int value = 0;
			if(overType==0){
				value = saipai+pangxie;
			}else{
				value = pangxie;
			}
			if(value > 0){
				GameManage.getInstance().GetRenWuJiangli(value,0);
				RenWuTip.text="";
				ShowFunnyTalkTxt(0,"恭喜您获得"+value+"只螃蟹",1);
				
				if(value > 40){
					value = 40;
				}else if(value < 10){
					value = 10;
				}
				RenWu_pangxie.emissionRate  = value;
				RenWu_pangxie.Play();
				// Schedules ClearRenWuTip after 10 s; ClearRenWuTip calls CancelInvoke, which
				// cancels every pending Invoke on this component, so it runs once.
				InvokeRepeating("ClearRenWuTip",10.0f,0.0f);
			}
		}else{
			if(saipai > 0){
				GameManage.getInstance().GetRenWuJiangli(0,saipai);
				RenWuTip.text="";
				ShowFunnyTalkTxt(0,"恭喜您获得"+saipai+"个比赛牌",1);
				
				if(saipai > 40){
					saipai = 40;
				}else if(saipai < 10){
					saipai = 10;
				}
				RenWu_saipai.emissionRate  = saipai;
				RenWu_saipai.Play();
				InvokeRepeating("ClearRenWuTip",10.0f,0.0f);
			}
		}
	}
	
	private void ClearRenWuTip()
	{
		RenWuTip.text="";
		// Bubble 0 is the one FinishRenWu filled.
		HideFunnyTalkTxt(0);
		CancelInvoke();
	}
	
	// 显示番和其他玩家的好
	public IEnumerator ShowHuPaiType(int pos,string type)
	{
		// Waits 4 s, then shows the type sprite. When mj_table_type is 1, seat 0 is moved to panel
		// 1, matching SetSuanFenVisible hiding panels 0 and 3 in that mode.
		yield return new WaitForSeconds(4f);
		
		if(GameSdkConfig.mj_table_type==1 && pos==0)
		{
			pos=1;
		}
		
		HuPaiType[pos].enabled=true;
		HuPaiType[pos].spriteName=type;
	}
	
	private void Click_FunnyTalkBtn(){
		SetFunBtnsVisible(false);
		// Toggles, closing the function buttons first.
		SetFunnyTalkBtnsVisible(FunnyTalkBtns.active==false);
	}
	
	/// <summary>
	/// Opening closes the info panels and always starts on page 0; closing hides all pages.
	/// </summary>
	public void SetFunnyTalkBtnsVisible(bool boo){
		FunnyTalkBtns.SetActiveRecursively(boo);
		
		if(boo)
		{
			if(PUInfo[0].enabled || BoxpUInfo[0].enabled)
			{//是否显示自己的头像
				PlayerShowInfo(false);
			}
			FunnyTalkBtn.FindChild("Background").GetComponent<UISprite>().spriteName = "fanHuiBtn";
			OnFunnyTalkBtn0Click();
		}
		else
		{
			FunnyTalkBtn.FindChild("Background").GetComponent<UISprite>().spriteName = "funnyTalk";
			HideFunnyTalkPanels(boo);
		}
	}
	
	private void HideFunnyTalkPanels(bool boo){
		for(int i=0;i<FunnyTalkPanels.Length;i++){
			FunnyTalkPanels[i].gameObject.SetActiveRecursively(boo);
		}
	}
	
	private void ShowFunnyTalkItem(int item){
		for(int i=0;i<FunnyTalkPanels.Length;i++)
		{
			if(i==item)
			{
				FunnyTalkPanels[i].gameObject.SetActiveRecursively(true);
			}
			else
			{
				FunnyTalkPanels[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	private void OnFunnyTalkBtn0Click(){
		ShowFunnyTalkItem(0);
	}
	private void OnFunnyTalkBtn1Click(){
		ShowFunnyTalkItem(1);
	}
	
	private void OnFunnyTalkBtn2Click(){
		ShowFunnyTalkItem(2);
	}
	
	private void OnFunnyTalkBtn3Click(){
		ShowFunnyTalkItem(3);
	}
	
	private void OnFunnyTalkBtn4Click(){
		ShowFunnyTalkItem(4);
	}
	
	public void InitFunnyTalk(){
		for(int i=0;i<5;i++)
		{
			SetFunnyTalkInfo(i);
		}
	}

	/// <summary>
	/// Each entry of SoundHelper.funnysnd_item[index] has the form id=text; null entries or entries
	/// under three characters clear the button. Example: 'ab=hello' gives id ab and label hello. An
	/// entry of three or more characters without '=' makes Substring throw.
	/// </summary>
	public void SetFunnyTalkInfo(int index){
		Transform talkPanel=FunnyTalkPanels[index];
		for(int j=0;j<6;j++) {
			string talkStr=SoundHelper.funnysnd_item[index][j];
			string bti="talkList/Button"+j;
			if(talkStr==null || talkStr.Length<3) {
				talkPanel.FindChild(bti).GetComponent<FunnyTalkOperBtn>().funnyTalkID=string.Empty;
				talkPanel.FindChild(bti).GetComponent<FunnyTalkOperBtn>().funnyTalkLabel.text=string.Empty;
			} else {
				int pos=talkStr.IndexOf('=');
				talkPanel.FindChild(bti).GetComponent<FunnyTalkOperBtn>().funnyTalkID=talkStr.Substring(0,pos);
				talkPanel.FindChild(bti).GetComponent<FunnyTalkOperBtn>().funnyTalkLabel.text=talkStr.Substring(pos+1);
			}
		}
	}

	public void InitFunnyTalkTxt(){
		for (int i=0;i<4;i++) {
			FunnyTalkTxts[i].gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// fcolor 0 sets both label colors to white; any other value sets yellow and red.
	/// </summary>
	public void ShowFunnyTalkTxt(int pos,string info,int fcolor)
	{
		FunnyTalkTxts[pos].gameObject.SetActiveRecursively(true);
		UILabel funnyTalkTxt=FunnyTalkTxts[pos].FindChild("offset/Label").GetComponent<UILabel>();
		if(fcolor == 0)
		{
			funnyTalkTxt.bColor = Color.white;
			funnyTalkTxt.eColor = Color.white;
		}else{
			funnyTalkTxt.bColor = Color.yellow;
			funnyTalkTxt.eColor = Color.red;
		}
		funnyTalkTxt.text=info;
	}

	public void HideFunnyTalkTxt(int pos)
	{
		FunnyTalkTxts[pos].gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// A null id shows the text without sound. The bubble hides 3 s later even if a newer message
	/// has replaced its text meanwhile.
	/// </summary>
	public IEnumerator PlayFunnyTalkSound(int pos,string id,string info)
	{
		if(id!=null)
		{
			SoundHelper.PlayFunnyTalkSound(id,SoundHelper.PlayerSoundIndex[pos]);
		}
		ShowFunnyTalkTxt(pos,info,0);
		yield return new WaitForSeconds(3f);
		HideFunnyTalkTxt(pos);
	}
	
	/// <summary>
	/// The first character is the server seat digit, mapped to a display seat; the rest is the id.
	/// Ids without text are dropped. Example: '2xyz' gives seat 2 and id xyz.
	/// </summary>
	public void GetFunnyTalkMsg(string msg){
		int usite=int.Parse(msg.Substring(0,1));
		int pos=GameSdkConfig.GetDisplaySite(usite);

		string id=msg.Substring(1);
		string info=SoundHelper.GetFunnyText(id);
		if(info!=null)
		{
			doPlayFunnyTalkSound(pos,id,info);
		}
	}
	
	public void doPlayFunnyTalkSound(int pos,string id,string info){
		StartCoroutine(PlayFunnyTalkSound(pos,id,info));
	}

	public static void ShowWaiterAni(bool boo)
	{
		// Does nothing while no instance exists.
		if(instance!=null) {
			instance.ShowWaiter(boo);
		}
	}
	
	public static bool WaiterIsShow(){
		// True only if the flag is set and the waiter object is active.
		return b_WaiterIsShow && instance!=null && instance.Waiter.gameObject.active;
	}

	private void ShowWaiter(bool boo)
	{
		b_WaiterIsShow=boo;
		// The loading animation's enable flag follows the panel.
		Waiter.Find("offset/loading").GetComponent<btnAni>().enable = boo;
		Waiter.gameObject.SetActiveRecursively(boo);
	}

	/// <summary>
	/// Written only by ShowWaiter.
	/// </summary>
	public static bool b_WaiterIsShow=false;

	/// <summary>
	/// Reports whether the room list is active; false before Awake.
	/// </summary>
	public static bool RoomIsShow(){
		return instance!=null && instance.panelSet.gameObject.active;
	}
}
