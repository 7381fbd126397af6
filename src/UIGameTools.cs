/*
 * Runs the lobby's safe box, crab-for-bean exchange and card recharge dialogs. Button handlers
 * check the input and post forms through HttpConnect. The internal Re_* methods take a reply code,
 * where '1' means success, and a comma-separated message. Replies are parsed into mySafe_value,
 * copied into GameManage.hall_userinfo and shown on the main view by FlushMyUInfo. last_sumit_form
 * throttles submits, and every reply handler except Re_OpenSafe sets it back to 0. Start must run
 * first, because it caches the child widgets into static arrays that the safe pages index by
 * position.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIGameTools : uiControl
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one getInstance returns.
    /// </summary>
    public static UIGameTools instance;

    public Transform SafePanel;
    public Transform RechangePanel;
    public Transform ExchangePanel;
    public Transform RoomNamePanel;

    /// <summary>
    /// These sub-panels are looked up once in Start and reused by every page switch.
    /// </summary>
    Transform SafeMainPanel;
    Transform SafeItemPanel;
    Transform RechangeDapai8Panel;
    Transform RechangeOtherPanel;
    Transform ExchangeMainPanel;

    private HttpConnect httpconnect;
    /// <summary>
    /// Time.time of the last accepted submit. A value below 1 means no request is pending; see
    /// CanSumitForm.
    /// </summary>
    private float last_sumit_form;

    //工具Safe
    private int[] mySafe_value = new int[6];
    /// <summary>
    /// Position i names the main-page label that shows mySafe_value[i] for i = 0..3, as
    /// SetSafeLabelText uses it.
    /// </summary>
    private static string[] mySafe_LableName = new string[4] { "LabelOutDou", "LabelOutXie", "LabelInDou", "LabelInXie"};
    private static string SafePagePath = GameSdkConfig.BaseHome_Url + "bank/";
    /// <summary>
    /// Indexed as 0 open, 1 put beans, 2 put crabs, 3 get beans, 4 get crabs and 5 password,
    /// matching the handlers below. Both the new-password and the reset-password forms post to
    /// index 5.
    /// </summary>
    private static string[] SafePageSubUrl = new string[6] { "index.asp", "put_money.asp", "put_pxie.asp", "get_money.asp", "get_pxie.asp" ,"setpsw.asp" };

    //螃蟹换豆
    private static string HdouPagePath = GameSdkConfig.BaseHome_Url + "pxtdou/";
    private static string[] HdouPageSubUrl = new string[2] { "index.asp", "ptdou.asp" };

    //充值
    private static string CzPagePath = GameSdkConfig.BaseHome_Url + "cz/";
    private static string[] CzPageSubUrl = new string[3] { "card_pay_0.asp", "card_pay_1.asp", "pay_other.asp" };

    /// <summary>
    /// Each entry is a comma-separated list of up to four row captions for one safe page, indexed
    /// by cur_safeItem. "N" or a missing position leaves that row blank and hidden.
    /// </summary>
    private static string[] SafeItemLBL = new string[6] {
        "随身携带快乐豆：, 保险箱中快乐豆：,要存入的快乐豆：",
        "随身携带螃蟹：, 保险箱中螃蟹：,要存入的螃蟹：",
        "随身携带快乐豆：, 保险箱中快乐豆：,要取出的快乐豆：,保险箱密码：",
        "随身携带螃蟹：, 保险箱中螃蟹：,要取出的螃蟹：,保险箱密码：",
        "N,旧保险箱密码：,新保险箱密码：,重复新密码：",
        "N,新保险箱密码：,重复新密码："
    };
    /// <summary>
    /// Indexed by the same page number as SafeItemLBL. Pages 4 and 5 share a title but differ in
    /// their inputs.
    /// </summary>
    private static string[] SafeItemTITLE = new string[6] { "存入快乐豆", "存入螃蟹", "取出快乐豆", "取出螃蟹", "设置保险箱密码"
        , "设置保险箱密码" };
    private static string[] SafeItemIcon = new string[6] { "icon_cdou", "icon_cpxie", "icon_cdou", "icon_cpxie","icon_psw", "icon_psw" };
    /// <summary>
    /// One character per row, positions 0..3. '1' shows the read-only text label of that row (rows
    /// 0 and 1 only), '2' shows the input box (rows 1 to 3 only), and any other character hides
    /// both. For example, "1120" shows both text labels and input 2 only.
    /// </summary>
    private static string[] SafeItemINPUT = new string[6] {"1120","1120","1122","1122","0222","0220"};
    private static string[] SafeBtnLABEL = new string[6] {"存 入","存 入","取 出","取 出","设 置","设 置"};


    /// <summary>
    /// Static caches that Start fills. Only rows 0 and 1 have safeItem_Txt, and only rows 1 to 3
    /// have input boxes, so safeInput_Bg[0] and safeInput_Txt[0] stay null.
    /// </summary>
    private static UILabel[] safeItem_Lbl = new UILabel[4];
    private static UISprite[] safeInput_Bg = new UISprite[4];
    private static UIInput[] safeInput_Txt = new UIInput[4];
    private static UILabel[] safeItem_Txt = new UILabel[2];
    private static UISprite safeItemLogo;
    private static UILabel safe_okBtn_lbl;
    private static UILabel safePnl_Err;
    private static UILabel safePnl_Title;
    private static UILabel safeInput2_lbl;

    /// <summary>
    /// Current safe page, 0 to 5, or -1 when the main page is shown. Safe_Ok_OnClick ignores -1.
    /// </summary>
    private static int cur_safeItem = -1;


    /// <summary>
    /// Entries 0 and 1 are the crab amounts needed by exchange buttons A and B. Entries 0 to 3 are
    /// printed on the buttons, and entry 4 is printed as the hours between exchanges. Re_HdouMain
    /// can overwrite all five, and because the array is static the new values persist.
    /// </summary>
    private static int[] P_TO_DOU_V = new int[5] { 300, 800, 50000, 160000, 24 };

    //充值
    private static string[] CZ_TAB_NAME = new string[3] { "Btn_dapai8", "Btn_tianXing", "Btn_other" };
    private static string[] CZ_TAB_BG_NAME = new string[3] { "dapai8_", "tianXin_", "other_" };
    private static string[] CZ_C_PNAME = new string[2] { "打牌吧充值卡", "天星/天宏充值卡" };
    /// <summary>
    /// Selected recharge tab: 0 and 1 share the card form on RechangeDapai8Panel, and 2 is the page
    /// of links in RechangeOtherPanel.
    /// </summary>
    private int RechangeType = 0;
    /// <summary>
    /// Card balance reported by a YUER_ reply for tab 1. A value above 0 means a
    /// confirm-and-recharge is pending for tx_card_num and tx_card_psw.
    /// </summary>
    private int tx_card_yuer = 0;
    private string tx_card_num, tx_card_psw;

    void Awake()
    {
        instance = this;
    }

    public static UIGameTools getInstance()
    {
        return instance;
    }

    // Use this for initialization
    void Start()
    {
        // The loop below caches rows 0 to 3, following the row layout that SafeItemINPUT
        // describes.
        SafeItemPanel = SafePanel.FindChild("itemPanel");
        safeItemLogo = SafeItemPanel.Find("tab_logo").GetComponent<UISprite>();
        safePnl_Err = SafeItemPanel.Find("Error").GetComponent<UILabel>();
        safePnl_Title= SafeItemPanel.Find("item_title").GetComponent<UILabel>();
        safe_okBtn_lbl = SafeItemPanel.Find("btn_ok/Label").GetComponent<UILabel>();
        for (int i = 0; i < 4; i++)
        {
            safeItem_Lbl[i] = SafeItemPanel.Find("item_lbl_"+i).GetComponent<UILabel>();
            if (i < 2)
            {
                safeItem_Txt[i] = SafeItemPanel.Find("lbltxt_" + i).GetComponent<UILabel>();
            }
            if (i > 0)
            {
                safeInput_Bg[i] = SafeItemPanel.Find("input_bg_" + i).GetComponent<UISprite>();
                safeInput_Txt[i] = SafeItemPanel.Find("input_txt_" + i).GetComponent<UIInput>();
            }
        }
        // Kept separately so changeSafeItemPage can mask input 2 when it holds a new password.
        safeInput2_lbl = SafeItemPanel.Find("input_txt_2/Label").GetComponent<UILabel>();
        SafeMainPanel = SafePanel.FindChild("main");
        // All panels start hidden; the On*Click handlers open them.
        SafePanel.gameObject.SetActiveRecursively(false);

        RechangeDapai8Panel = RechangePanel.FindChild("dapai8");
        RechangeOtherPanel = RechangePanel.FindChild("other");
        ExchangeMainPanel = ExchangePanel.FindChild("offset");
        RechangePanel.gameObject.SetActiveRecursively(false);
        ExchangePanel.gameObject.SetActiveRecursively(false);
        GameObject inp1 = RechangeDapai8Panel.Find("Input_CardNum").gameObject;
        UIEventListener Listener_Reg1 = UIEventListener.Get(inp1);
        // Pressing either card field clears the old recharge error; the field is passed as the
        // parameter.
        Listener_Reg1.onPress = OnCardInputClick;
        Listener_Reg1.parameter = inp1;
        GameObject inp2 = RechangeDapai8Panel.Find("Input_CardPsw").gameObject;
        UIEventListener Listener_Reg2 = UIEventListener.Get(inp2);
        Listener_Reg2.onPress = OnCardInputClick;
        Listener_Reg2.parameter = inp2;

        RoomNamePanel.gameObject.SetActiveRecursively(false);

        //如果是pad 缩小panel
        if(GameSdkConfig.isPad())
        {
            Vector3 v = new Vector3(0.85f,0.85f,0.85f);
            SafePanel.localScale = v;
            RechangePanel.localScale = v;
            ExchangePanel.localScale = v;
        }
        httpconnect = HttpConnect.getInstance();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /*-----------------------------------------------------------------------*/
    /*---------------开始显示和获取保险箱资料-----------------------------------*/
    void SetSafeLabelText(int idx)
    {
        // Looks up the label by name on every call instead of caching it.
        SafeMainPanel.FindChild(mySafe_LableName[idx]).GetComponent<UILabel>().text = mySafe_value[idx].ToString();
    }
    void SetSafePanelValue(bool ismoney)
    {
        // Beans are in mySafe_value slots 0 (carried) and 2 (in safe). Crabs are in slots 1 and 3.
        if (ismoney)
        {
            safeItem_Txt[0].text = mySafe_value[0].ToString();
            safeItem_Txt[1].text = mySafe_value[2].ToString();
        }
        else
        {
            safeItem_Txt[0].text = mySafe_value[1].ToString();
            safeItem_Txt[1].text = mySafe_value[3].ToString();
        }
    }

    void SetErrorMssage(string errtxt)
    {
        safePnl_Err.text = errtxt;
    }
    void SetErrorMssage(Transform pnl,string errtxt)
    {
        pnl.FindChild("Error").GetComponent<UILabel>().text = errtxt;
    }
    internal void CloseAllPanel()
    {
        SafePanel.gameObject.SetActiveRecursively(false);
        RechangePanel.gameObject.SetActiveRecursively(false);
        ExchangePanel.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Fills the first scount fields of msg into mySafe_value and leaves any "-" field at its
    /// current value. For example, "500,-,1200,7" with scount 4 changes slots 0, 2 and 3 and keeps
    /// slot 1. int.Parse throws on a non-numeric field, and too few fields raise an index error; of
    /// the callers, only Re_Cz catches these.
    /// </summary>
    void SetSafeItemValue(string msg, int scount)
    {
        string[] p_arry = msg.Split(',');
        for (int i = 0; i < scount; i++)
        {
            if (p_arry[i] != "-")
            {
                mySafe_value[i] = int.Parse(p_arry[i]);
            }
        }
        //更新主界面
        int[] hlui = GameManage.hall_userinfo;
        // Only carried crabs, carried beans and safe beans are mirrored into hall_userinfo; slot 3
        // stays local to this dialog.
        hlui[0] = mySafe_value[1];//钱包里的螃蟹
        hlui[6] = mySafe_value[0];//钱包里的豆
        hlui[2] = mySafe_value[2];//保险柜里的豆
        GameManage.getInstance().FlushMyUInfo();
    }

    //返回保险箱信息
    internal void Re_OpenSafe(char opresult, string msg)
    {
        // A failing reply does nothing here; the main page keeps the cached values that OpenSafe
        // already drew.
        if (opresult == '1')
        {
            //初始化保险箱
            SetSafeItemValue(msg, 6);
            // Slot 4 is the password flag: 0 sends the user straight to the new-password page.
            if (mySafe_value[4] == 0)
            {
                Safe_NewPassWord_OnClick();//新建密码
            }
            else
            {
                SetMainPnlLabelVal();//刷新主面板
            }
        }
    }

    //清空输入
    void clearInpuText()
    {
        // Starts at 1 because row 0 has no input box.
        for (int i = 1; i < 4; i++)
        {
              safeInput_Txt[i].text = string.Empty;
        }
    }

    //取出豆返回
    internal void Re_GetMoney(char opresult, string msg)
    {
        if (opresult == '1')
        {
            SetSafeItemValue(msg, 4);
            clearInpuText();
            SetErrorMssage("取出快乐豆成功！");
            SetSafePanelValue(true);
        }
        else
        {
            SetErrorMssage(msg);
        }
        // Frees the throttle whatever the outcome, so the user can retry at once instead of
        // waiting 5 seconds.
        last_sumit_form = 0;
    }

    //存入豆返回
    internal void Re_PutMoney(char opresult, string msg)
    {
        if (opresult == '1')
        {
            SetSafeItemValue(msg, 4);
            clearInpuText();
            SetErrorMssage("存入快乐豆成功！");
            SetSafePanelValue(true);
        }
        else
        {
            SetErrorMssage(msg);
        }
        last_sumit_form = 0;
    }

    //存入螃蟹返回
    internal void Re_PutPxie(char opresult, string msg)
    {
        if (opresult == '1')
        {
            SetSafeItemValue(msg, 4);
            clearInpuText();
            SetErrorMssage("存入螃蟹成功！");
            SetSafePanelValue(false);
        }
        else
        {
            SetErrorMssage(msg);
        }
        last_sumit_form = 0;
    }
    //取出螃蟹返回
    internal void Re_GetPxie(char opresult, string msg)
    {
        if (opresult == '1')
        {
            SetSafeItemValue(msg, 4);
            clearInpuText();
            SetErrorMssage("取出螃蟹成功！");
            SetSafePanelValue(false);
        }
        else
        {
            SetErrorMssage(msg);
        }
        last_sumit_form = 0;
    }

    //创建密码返回
    internal void Re_NewPsw(char opresult, string msg)
    {
        if (opresult == '1')
        {
            // Marks the password as set so that Safe_SetPassWord_OnClick opens the reset page and
            // Safe_Return_OnClick goes back to the main page. The server message is shown in both
            // cases.
            mySafe_value[4] = 1;//新密码
            clearInpuText();
        }
        SetErrorMssage(msg);
        last_sumit_form = 0;
    }
    //设置密码返回
    internal void Re_SetPsw(char opresult, string msg)
    {
        if (opresult == '1')
        {
            clearInpuText();
        }
        SetErrorMssage(msg);
        last_sumit_form = 0;
    }

    void SafeBtnClick()
    {
        ShowSafePanel(true);
    }
    /// <summary>
    /// Shared close handler, also given to message boxes as their callback. It frees the throttle
    /// and gives control back to UIManage's panel set, which opening a dialog disabled.
    /// </summary>
    void CloseAllPanel_OnClick()
    {
        last_sumit_form = 0;
        CloseAllPanel();

        UIManage.getInstance().SetPanelSetEnable(true);
    }

    void ShowSafePanel(bool isOpen)
    {
        UIManage.getInstance().SetPanelSetEnable(!isOpen);
        if (isOpen)
        {
            OpenSafe(true);
        }
        else
        {
            SafePanel.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Shows the safe root with either the main page (0) or the item page (any other value).
    /// Resetting cur_safeItem here means callers must call changeSafeItemPage afterwards, or OK
    /// does nothing.
    /// </summary>
    public void SafePanelInit(int initpage)
    {
        SafePanel.gameObject.SetActiveRecursively(true);
        cur_safeItem = -1;
        if (initpage == 0)
        {
            SafeMainPanel.gameObject.SetActiveRecursively(true);
            SafeItemPanel.gameObject.SetActiveRecursively(false);
        }
        else
        {
            SafeMainPanel.gameObject.SetActiveRecursively(false);
            SafeItemPanel.gameObject.SetActiveRecursively(true);
        }
    }

    void SetMainPnlLabelVal()
    {
        for (int i = 0; i < 4; i++)
        {
            SetSafeLabelText(i);
        }
    }

    /// <summary>
    /// Draws the cached values first and then, when flushVal is set, asks the server for fresh
    /// ones. The null check covers a call made before Start has cached the connection.
    /// </summary>
    void OpenSafe(bool flushVal)
    {
        RechangePanel.gameObject.SetActiveRecursively(false);
        ExchangePanel.gameObject.SetActiveRecursively(false);
        SafePanelInit(0);
        SetMainPnlLabelVal();
        if (flushVal)
        {
            Dictionary<string, string> p_dic = GetPostParam();
            string u = SafePagePath + SafePageSubUrl[0];
            if (httpconnect == null)
            {
                httpconnect = HttpConnect.getInstance();
            }
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_Main);
        }
    }


    /// <summary>
    /// Sets up the shared item page for page number item (0 to 5) from the parallel tables above.
    /// Every input is cleared, and any row that is hidden by "N", a missing caption or its
    /// SafeItemINPUT character stays hidden.
    /// </summary>
    void changeSafeItemPage(int item)
    {
        cur_safeItem = item;

        // On pages 4 and 5, input 2 holds the new or the repeated password, so it is masked there.
        if (item<4)
        {
            safeInput2_lbl.password = false;
        }
        else {
            safeInput2_lbl.password = true;
        }

        safeItemLogo.spriteName = SafeItemIcon[item];

        //标题
        safePnl_Title.text = SafeItemTITLE[item];
        safe_okBtn_lbl.text = SafeBtnLABEL[item];
        //label内容
        string lblstr = SafeItemLBL[item];
        string[] safeItemLBtl = lblstr.Split(',');
        //input 内容
        string inpstr = SafeItemINPUT[item];

        for (int i = 0; i < 4; i++)
        {
            string cusstr = null;
            if(i<safeItemLBtl.Length)
            {
                cusstr = safeItemLBtl[i];
            }
            bool canset = true;
            if (cusstr == null || cusstr == "N")
            {
                canset = false;
                safeItem_Lbl[i].text = string.Empty;
            }else{
                safeItem_Lbl[i].text = cusstr;
            }
            if (i < 2)
            {
                // Row 0 or 1 shows its text label only when it has a caption and its character is
                // '1'. For "0222", row 0 is hidden by both rules.
                bool n_is1 = canset;
                if (inpstr[i] != '1')
                {
                    n_is1 = false;
                }
                safeItem_Txt[i].gameObject.SetActiveRecursively(n_is1);
            }
            if (i > 0)
            {
                // Row 1 to 3 shows its input only when it has a caption and its character is '2'.
                // For page 5 ("0220"), row 3 has no caption and stays hidden.
                bool n_is2 = canset;
                if (inpstr[i] != '2')
                {
                    n_is2 = false;
                }
                safeInput_Txt[i].gameObject.SetActiveRecursively(n_is2);
                safeInput_Bg[i].gameObject.SetActiveRecursively(n_is2);
                safeInput_Txt[i].text = string.Empty;
            }
        }
        SetErrorMssage(string.Empty);
    }

    //打开存入豆面板
    void Safe_OpenInDouPanel()
    {
        // The value labels are filled after changeSafeItemPage, because that call only sets the
        // captions and the visibility.
        SafePanelInit(1);
        changeSafeItemPage(0);
        SetSafePanelValue(true);
    }
    //打开取出豆面板
    void Safe_OpenOutDouPanel()
    {
        SafePanelInit(1);
        changeSafeItemPage(2);
        SetSafePanelValue(true);
    }

    //打开存入螃蟹
    void Safe_OpenInXiePanel()
    {
        SafePanelInit(1);
        changeSafeItemPage(1);
        SetSafePanelValue(false);
    }
    //打开取出螃蟹
    void Safe_OpenOutXiePanel()
    {
        SafePanelInit(1);
        changeSafeItemPage(3);
        SetSafePanelValue(false);
    }

    //设置保险箱密码
    void Safe_SetPassWord_OnClick()
    {
        // Without a password, the set-password button goes to the create page, because the reset
        // page needs an old password.
        if (mySafe_value[4] == 0)
        {
            Safe_NewPassWord_OnClick();
        }
        else
        {
            SafePanelInit(1);
            changeSafeItemPage(4);
        }
    }

    //点击设置新密码
    void Safe_NewPassWord_OnClick()
    {
        SafePanelInit(1);
        changeSafeItemPage(5);
        SetErrorMssage("您还没设置保险箱密码，请设置保险箱密码！");
    }
    //返回上一级
    void Safe_Return_OnClick()
    {
        // With no password yet, there is nothing to go back to, so the dialog closes. Otherwise
        // the main page is shown again without a refetch.
        if (mySafe_value[4] == 0)
        {
            CloseAllPanel_OnClick();
        }else
        {
            OpenSafe(false);
        }
    }
    //保险项页面确定按钮
    void Safe_Ok_OnClick()
    {
        switch (cur_safeItem)
        {
            case 0://存入豆
                {
                    Safe_InDouEnter();
                }
                break;
            case 1://存入螃蟹
                {
                    Safe_InXieEnter();
                }
                break;
            case 2://取出豆
                {
                    Safe_OutDouEnter();
                }
                break;
            case 3://取出螃蟹
                {
                    Safe_OutXieEnter();
                }
                break;
            case 4://重置保险箱密码
                {
                    Safe_PassWordResetEnter();
                }
                break;
            case 5://新建保险箱密码
                {
                    Safe_PassWordNewEnter();
                }
                break;
        }
    }
    //基础post上传参数
    Dictionary<string, string> GetPostParam()
    {
        Dictionary<string, string> p_dic = new Dictionary<string, string>();
        p_dic.Add("userid", GameSdkConfig.my_userid);
        p_dic.Add("userpsw", GameSdkConfig.my_md5psw);
        return p_dic;
    }
    //返回当前输入的数值，
    int GetInputValue(string inpstr)
    {
        // Returns -2 for empty input, -1 when int.Parse fails (for example "12a" or a number
        // beyond int range), or else the parsed number.
        if (inpstr.Length == 0)
        {
            return -2;
        }
        int nv = -1;
        try
        {
            nv = int.Parse(inpstr);
        }
        catch
        {
        }
        return nv;
    }
    //判断是否可以提交表单
    bool CanSumitForm()
    {
        // Allows a submit when no request is pending (below 1) or when more than 5 seconds have
        // passed. For example, a submit at 20 blocks a click at 23 (25 < 23 is false) and allows
        // one at 26. A reply resets the value to 0 and frees it at once.
        if (last_sumit_form < 1 || last_sumit_form + 5 < Time.time)
        {
            last_sumit_form = Time.time;
            return true;
        }
        return false;
    }

    void Safe_InDouEnter()
    {
        // Input 2 holds the amount on all four transfer pages; it is trimmed, but the password in
        // input 3 is not.
        string inp_str = safeInput_Txt[2].text.Trim();
        int inp_v = GetInputValue(inp_str);//当前输入值
        if (inp_v == -2)
        {
            SetErrorMssage("请输入要存入的快乐豆数");
            return;
        }
        if (inp_v == -1)
        {
            SetErrorMssage("输入的存入快乐豆格式不对");
            return;
        }
        // The minimum for beans is 100 and for crabs it is 10. Negative values also end here.
        if (inp_v < 100)
        {
            SetErrorMssage("存入金额不能少于100");
            return;
        }
        if (CanSumitForm())
        {
            SetErrorMssage("存入中.....");
            Dictionary<string, string> p_dic = GetPostParam();
            p_dic.Add("putmoney", inp_v.ToString());
            string u = SafePagePath + SafePageSubUrl[1];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_PutMoney);
        }
    }
    void Safe_OutDouEnter()
    {
        string psw_val = safeInput_Txt[3].text; 
        string inp_str = safeInput_Txt[2].text.Trim();
        int inp_v = GetInputValue(inp_str);//当前输入值
        if (inp_v == -2)
        {
            SetErrorMssage("请输入要取出的快乐豆数");
            return;
        }
        if (inp_v == -1)
        {
            SetErrorMssage("输入的取出快乐豆格式不对");
            return;
        }
        if (inp_v < 100)
        {
            SetErrorMssage("取出金额不能少于100");
            return;
        }
        // Only the length is checked here; the hashed password goes to the server, which decides.
        if (psw_val.Length < 6)
        {
            SetErrorMssage("请输入保险箱密码，不少于6位");
            return;
        }
        if (CanSumitForm())
        {
            SetErrorMssage("取出中.....");
            // The form sends the hash from ZXBase.getMD5String, not the typed password.
            string bank_psw = ZXBase.getMD5String(psw_val);
            Dictionary<string, string> p_dic = GetPostParam();
            p_dic.Add("bankpsw", bank_psw);
            // Withdrawals reuse the putmoney field name for the amount.
            p_dic.Add("putmoney", inp_v.ToString());
            string u = SafePagePath + SafePageSubUrl[3];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_GetMoney);
        }
    }
    //存入螃蟹处理
    void Safe_InXieEnter()
    {
        string inp_str = safeInput_Txt[2].text.Trim();
        int inp_v = GetInputValue(inp_str);//当前输入值
        if (inp_v == -2)
        {
            SetErrorMssage("请输入要存入的螃蟹数");
            return;
        }
        if (inp_v == -1)
        {
            SetErrorMssage("输入的存入螃蟹格式不对");
            return;
        }
        if (inp_v < 10)
        {
            SetErrorMssage("存入金额不能少于10");
            return;
        }
        if (CanSumitForm())
        {
            SetErrorMssage("存入中.....");
            Dictionary<string, string> p_dic = GetPostParam();
            p_dic.Add("putmoney", inp_v.ToString());
            string u = SafePagePath + SafePageSubUrl[2];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_PutPxie);
        }
    }
    //取出螃蟹处理
    void Safe_OutXieEnter()
    {
        string psw_val = safeInput_Txt[3].text;
        string inp_str = safeInput_Txt[2].text.Trim();
        int inp_v = GetInputValue(inp_str);//当前输入值
        if (inp_v == -2)
        {
            SetErrorMssage("请输入要取出的螃蟹数");
            return;
        }
        if (inp_v == -1)
        {
            SetErrorMssage("输入的取出螃蟹格式不对");
            return;
        }
        if (inp_v < 10)
        {
            SetErrorMssage("取出金额不能少于10");
            return;
        }
        if (psw_val.Length < 6)
        {
            SetErrorMssage("请输入保险箱密码，不少于6位");
            return;
        }
        if (CanSumitForm())
        {
            SetErrorMssage("取出中.....");
            string bank_psw = ZXBase.getMD5String(psw_val);
            Dictionary<string, string> p_dic = GetPostParam();
            p_dic.Add("bankpsw", bank_psw);
            p_dic.Add("putmoney", inp_v.ToString());
            string u = SafePagePath + SafePageSubUrl[4];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_GetPxie);
        }
    }
    //新密码处理
    void Safe_PassWordNewEnter()
    {
        // On the new-password page, input 1 is the password and input 2 the repeat; input 3 is
        // hidden.
        string newpsw = safeInput_Txt[1].text;
        string reppsw = safeInput_Txt[2].text;
        string trimTxt = newpsw.Trim();
        if (newpsw.Length < 6  )
        {
            SetErrorMssage("保险箱密码不能少于6位");
            return;
        }
        if ( newpsw.Length > 12)
        {
            SetErrorMssage("保险箱密码不能大于12位");
            return;
        }
        // The password must be 6 to 12 characters. The Trim comparison rejects one that starts or
        // ends with whitespace, such as "abc123 ".
        if (!newpsw.Equals(trimTxt))
        {
            SetErrorMssage("保险箱密码不能包含有空格");
            return;
        }
        if (!newpsw.Equals(reppsw))
        {
            SetErrorMssage("输入的新保险箱密码跟重复密码不一致");
            return;
        }
        if (CanSumitForm())
        {
            string bank_psw = ZXBase.getMD5String(newpsw);
            Dictionary<string, string> p_dic = GetPostParam();
            p_dic.Add("bankpsw", bank_psw);
            string u = SafePagePath + SafePageSubUrl[5];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_NewPsw);
        }
    }
    //重置密码处理
    void Safe_PassWordResetEnter()
    {
        // On the reset page, inputs 1, 2 and 3 are the old, new and repeated password. The checks
        // run in order and stop at the first error shown.
        string oldpsw = safeInput_Txt[1].text;
        string newpsw = safeInput_Txt[2].text;
        string reppsw = safeInput_Txt[3].text;
        string trimTxt = newpsw.Trim();

        if (oldpsw.Length < 6)
        {
            SetErrorMssage("请输入旧保险箱密码，不少于6位");
            return;
        }
        if (newpsw.Length < 6)
        {
            SetErrorMssage("新保险箱密码不能少于6位");
            return;
        }
        if (newpsw.Length > 12)
        {
            SetErrorMssage("新保险箱密码不能大于12位");
            return;
        }
        if (!newpsw.Equals(trimTxt))
        {
            SetErrorMssage("新保险箱密码不能包含有空格");
            return;
        }
        if (!newpsw.Equals(reppsw))
        {
            SetErrorMssage("输入的新保险箱密码跟重复密码不一致");
            return;
        }
        if (CanSumitForm())
        {
            string bank_psw = ZXBase.getMD5String(newpsw);
            string old_psw = ZXBase.getMD5String(oldpsw);
            Dictionary<string, string> p_dic = GetPostParam();
            // Unlike the create form, this one also carries oldbankpsw; both post to setpsw.asp.
            p_dic.Add("oldbankpsw", old_psw);
            p_dic.Add("bankpsw", bank_psw);
            string u = SafePagePath + SafePageSubUrl[5];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.Bank_SetPsw);
        }
    }

    /*-------------螃蟹换豆，开始----------------------*/
    void OnExchangeClick()
    {
        // Opens the panel with the cached hall_userinfo counts first, then asks for current counts
        // and rates.
        ShowExchangePanel(true);
        Dictionary<string, string> p_dic = GetPostParam();
        string u = HdouPagePath + HdouPageSubUrl[0];
        if (httpconnect == null)
        {
            httpconnect = HttpConnect.getInstance();
        }
        httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.P2Money_Main);
    }
    public void ShowExchangePanel(bool isOpen)
    {
        UIManage.getInstance().SetPanelSetEnable(!isOpen);
        ExchangePanel.gameObject.SetActiveRecursively(isOpen);
        // Dou shows carried beans (slot 6) and PangXie shows carried crabs (slot 0).
        SetHdouLabelTxt();
    }

    //设置兑换面板信息
    void SetHdouLabelTxt()
    {
        int[] hlui = GameManage.hall_userinfo;
        ExchangePanel.FindChild("offset/Dou").GetComponent<UILabel>().text = hlui[6].ToString();
        ExchangePanel.FindChild("offset/PangXie").GetComponent<UILabel>().text = hlui[0].ToString();
    }

    //点击兑换按钮
    void Click_HuanDou(int actype)
    {
        // Carried crabs are compared with the cost of the chosen button. With 250 crabs and button
        // A at 300, a message box is shown and nothing is sent.
        int dhpxv = GameManage.hall_userinfo[0];
        int xh_dhpxv = P_TO_DOU_V[actype];
        if (dhpxv < xh_dhpxv)
        {
            UIMsgBox.ShowMsxBox("您随身所带螃蟹不够"+xh_dhpxv+"，不能兑换。",null);
        }else if (CanSumitForm())
        {
            Dictionary<string, string> p_dic = GetPostParam();
            string u = HdouPagePath + HdouPageSubUrl[1];
            p_dic.Add("actype", actype.ToString());
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.P2Money_Act);
        }
    }
    void OnExBtnAClick()
    {
        Click_HuanDou(0);
    }
    void OnExBtnBClick()
    {
        Click_HuanDou(1);
    }

    void reSetHdouLabel()
    {
        // The path order puts P_TO_DOU_V 0 and 1 on the first label of buttons A and B, and 2 and
        // 3 on their second labels. With the defaults, A shows 300 and 50000, and B shows 800 and
        // 160000.
        string bpacth = "offset/btnA/hnum_0,offset/btnB/hnum_0,offset/btnA/hnum_1,offset/btnB/hnum_1";
        string[] pathnode = bpacth.Split(',');
        for (int i = 0; i < 4; i++)
        {
            ExchangePanel.FindChild(pathnode[i]).GetComponent<UILabel>().text = P_TO_DOU_V[i].ToString();
        }
        ExchangePanel.FindChild("offset/item_lbl_2").GetComponent<UILabel>().text = ("快乐豆" + P_TO_DOU_V[4]+"小时才能换一次，所得快乐豆会自动增加到您随身所带中。");
    }
    

    //返回兑换数据
    internal void Re_HdouMain(char opresult, string msg)
    {
        if (opresult == '1')
        {
            // A reply of the form "beans,crabs;v0,v1,v2,v3,v4" also carries new exchange values. A
            // ';' at index 0 is not treated as a separator.
            int cmdps = msg.IndexOf(';');
            if (cmdps > 0)
            {
                string actional_str = msg.Substring(cmdps + 1);
                msg = msg.Substring(0, cmdps);
                string[] p_arry = actional_str.Split(',');
                for (int i = 0; i < 5; i++)
                {
                    P_TO_DOU_V[i] = int.Parse(p_arry[i]);
                }
                reSetHdouLabel();
            }

            // Only slots 0 and 1 come from this reply; safe beans keep their earlier value.
            SetSafeItemValue(msg, 2);//设置用户信息
            SetHdouLabelTxt();
        }
        last_sumit_form = 0;
    }
    //返回兑换结果
    internal void Re_HdouAct(char opresult, string msg)
    {
        // The throttle is freed before the message box; closing the box closes every panel.
        last_sumit_form = 0;
        if (opresult == '1')
        {
            SetSafeItemValue(msg, 2);//设置用户信息
            SetHdouLabelTxt();
            UIMsgBox.ShowMsxBox("螃蟹换豆成功！所得豆已加到您随身豆中。", CloseAllPanel_OnClick);
        }
        else {
            UIMsgBox.ShowMsxBox(msg, CloseAllPanel_OnClick);
        }
    }

    /*----------------------螃蟹换豆，结束----------------------------*/

    /*-------------充值，开始----------------------*/
    //充值相关
    public void RechangePanelInit()
    {

    }
    //充值相关
    void OnRechangeClick()
    {
        // On iPhone the panel opens only when hall_userinfo[9] is 2. When it is 1, the page is
        // opened in the browser first, and any other value returns without showing anything.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(GameManage.hall_userinfo[9] == 1)//快卡
            {
                Application.OpenURL(CzPagePath+"index.asp?ftype=2");
            }
            if (GameManage.hall_userinfo[9] != 2)
            {
                return;
            }
        }


        ShowRechangePanel(true);
        int[] hlui = GameManage.hall_userinfo;
        // Copies the current counts into mySafe_value so that a recharge reply with "-" fields
        // keeps values that match the lobby.
        mySafe_value[1] = hlui[0];//钱包里的螃蟹
        mySafe_value[0] = hlui[6];//钱包里的豆
        mySafe_value[2] = hlui[2];//保险柜里的豆
        RechangeDapai8Panel.Find("Label_name").GetComponent<UILabel>().text = GameSdkConfig.my_username;
    }
    //充值
    public void ShowRechangePanel(bool isOpen)
    {
        UIManage.getInstance().SetPanelSetEnable(!isOpen);
        RechangePanel.gameObject.SetActiveRecursively(isOpen);
        if (isOpen)
        {
            SetCzTab(RechangeDapai8Panel, 0);
        }
    }
    //切换充值标签按钮
    void SetCzTab(Transform p_pnl, int tabIdx)
    {
        // The selected tab gets sprite group "B" and its collider is turned off so it cannot be
        // pressed again; the others get "A". For tabIdx 1, Btn_tianXing shows "tianXin_B".
        RechangeType = tabIdx;
        for (int i = 0; i < 3; i++)
        {
            string cbgroup = "A";
            bool canenable = true;
            if (i == tabIdx)
            {
                canenable = false;
                cbgroup = "B";
            }
            // Tab buttons are looked up under p_pnl, so each of the two panels carries its own set
            // of three.
            p_pnl.Find(CZ_TAB_NAME[i]).collider.enabled = canenable;
            string col_name = CZ_TAB_NAME[i] + "/Background";
            p_pnl.Find(col_name).GetComponent<UISprite>().spriteName = CZ_TAB_BG_NAME[i] + cbgroup;
        }

        p_pnl.gameObject.SetActiveRecursively(true);
        // Tabs 0 and 1 both use the card panel, so switching between them only clears its fields
        // and error.
        if (tabIdx == 2)
        {
            RechangeDapai8Panel.gameObject.SetActiveRecursively(false);
        }
        else {
            RechangeOtherPanel.gameObject.SetActiveRecursively(false);
            ReSetCzInput();
        }
    }

    //重置输入框
    void ReSetCzInput()
    {
        RechangeDapai8Panel.Find("Input_CardNum/Label").GetComponent<UILabel>().text = string.Empty;
        RechangeDapai8Panel.Find("Input_CardPsw/Label").GetComponent<UILabel>().text = string.Empty;
        SetErrorMssage(RechangeDapai8Panel, string.Empty);
    }

    //切换到打牌吧充值卡
    void OnDapai8Click()
    {
        SetCzTab(RechangeDapai8Panel, 0);
    }
    //切换到天星/天宏充值卡
    void OnTianXingClick()
    {
        SetCzTab(RechangeDapai8Panel, 1);
    }
    //切换到其他充值
    void OnOtherClick()
    {
        SetCzTab(RechangeOtherPanel, 2);
    }

    //运行充值
    void OnCzBtnClick()
    {
        // Tab 2 has no form; its buttons call OpenPlayPage.
        if (RechangeType < 2)
        {
            string t_cardnum = RechangeDapai8Panel.Find("Input_CardNum/Label").GetComponent<UILabel>().text.Trim();
            string t_cardpsw = RechangeDapai8Panel.Find("Input_CardPsw/Label").GetComponent<UILabel>().text.Trim();
            string err_str = null;
            string pai_name = CZ_C_PNAME[RechangeType];
            // Card number and password must be digits only on tab 0, or letters and digits on tab
            // 1. The else-if chain reports only the first failing check.
            string reg_guize = "^[0-9]+$";
            if (RechangeType == 1)
            {
                reg_guize = "^[0-9a-zA-Z]+$";
            }

            if (t_cardnum.Length < 5)
            {
                err_str = pai_name + "卡号不少于5位";
            }
            else if (!ZXBase.CheckKey(reg_guize, t_cardnum, 5, 18))
            {
                err_str = pai_name + "卡号格式不对";
            }
            else if (t_cardpsw.Length < 5)
            {
                err_str = pai_name + "密码不少于5位";
            }
            else if (!ZXBase.CheckKey(reg_guize, t_cardpsw, 5, 18))
            {
                err_str = pai_name + "密码格式不对";
            }
            if (err_str != null)
            {
                SetErrorMssage(RechangeDapai8Panel, err_str);
            }else if(RechangeType == 1 && tx_card_yuer>0 && t_cardnum == tx_card_num && t_cardpsw == tx_card_psw) {
                ShowTxCzConfirm(tx_card_yuer.ToString());//二次确认充值
            }
            else
            {
                do_cz_post(t_cardnum, t_cardpsw,0);
            }
        }
    }
    //提交充值
    void do_cz_post(string cardNum, string cardpsw,int tx_czprice)
    {
        if (CanSumitForm())
        {
            SetErrorMssage(RechangeDapai8Panel, "充值中.....(所得乐币将自动换成快乐豆)");
            // Builds its own form instead of using GetPostParam, so the only account field it
            // sends is userid.
            Dictionary<string, string> p_dic = new Dictionary<string, string>();
            p_dic.Add("userid", GameSdkConfig.my_userid);
            p_dic.Add("cardNum", cardNum);
            p_dic.Add("cardpsw", cardpsw);
            if (RechangeType == 1)
            {
                // Remembers the tab 1 card so a later YUER_ reply can be confirmed by
                // Qd_TianxingCz without retyping it.
                tx_card_num = cardNum;
                tx_card_psw = cardpsw;
                if (tx_czprice > 0)
                {
                    p_dic.Add("czprice", tx_czprice.ToString());
                }
            }
            // Cleared before sending so that a pending balance is not reused; only a new YUER_
            // reply sets it again.
            tx_card_yuer = 0;
            string u = CzPagePath + CzPageSubUrl[RechangeType];
            httpconnect.Send_Form_POST(u, p_dic, HttpConnect.HttpActionType.CZ_Post);
        }
    }
    void OnCardInputClick(GameObject obj, bool selected)
    {
        SetErrorMssage(RechangeDapai8Panel, string.Empty);
    }

    /// <summary>
    /// Callback of the confirm box. It resends the remembered card with the known balance as
    /// czprice, and only while tab 1 is still selected.
    /// </summary>
    internal void Qd_TianxingCz()
    {
        if (tx_card_num != null&& tx_card_yuer > 0&& RechangeType==1)
        {
            do_cz_post(tx_card_num, tx_card_psw, tx_card_yuer);
        }
    }
    void ShowTxCzConfirm(string yuerstr)
    {
        UIMsgBox.ShowMsxBox("本卡余额" + yuerstr + "元，您确定要把本卡余额都充值吗？", Qd_TianxingCz, null);
    }

    //充值返回
    internal void Re_Cz(char opresult, string msg)
    {
        last_sumit_form = 0;
        // Cleared first, so only the YUER_ branch below can leave a balance pending.
        tx_card_yuer = 0;//解决余额返回，按手机pay返黄灯
        // The catch swallows parse and index errors from a malformed reply, leaving the dialog as
        // it was.
        try
        {
            if (opresult == '1')
            {
                ReSetCzInput();//重置输入框
                // A success reply needs at least six fields: 0 to 3 are applied by
                // SetSafeItemValue, 4 goes to hall_userinfo[8] and 5 is the bean amount shown to
                // the user.
                string[] notepy = msg.Split(',');
                // Set before SetSafeItemValue, whose FlushMyUInfo call then shows the new value as
                // well.
                GameManage.hall_userinfo[8] = int.Parse(notepy[4]);
                SetSafeItemValue(msg, 4);//设置用户信息
                UIMsgBox.ShowMsxBox("充值成功！充值所得乐币已自动换成" + notepy[5] + "快乐豆加到您随身豆中。", CloseAllPanel_OnClick);
            }
            else if (RechangeType == 1 && msg.StartsWith("YUER_"))
            {
                // "YUER_50" gives a balance of 50, shown in the error label and offered for
                // confirmation.
                string ye_str = msg.Substring(5);
                tx_card_yuer = int.Parse(ye_str);
                msg = "本卡余额：" + ye_str + "元";
                SetErrorMssage(RechangeDapai8Panel, msg);
                ShowTxCzConfirm(ye_str);//确认充值提示
            }
            else
            {
                SetErrorMssage(RechangeDapai8Panel, msg);
            }
        }
        catch
        { }
    
    }
    //转到付费页面
    void OpenPlayPage(int pindex)
    {
        StringBuilder sb = new StringBuilder(60);
        // Builds a link such as CzPagePath + "pay_other.asp?payway=3" and opens it with
        // Application.OpenURL.
        sb.Append(CzPagePath).Append(CzPageSubUrl[2]).Append("?payway=").Append(pindex);
        Application.OpenURL(sb.ToString());
    }

    void OnType0Click()
    {
        OpenPlayPage(0);
    }
    void OnType1Click()
    {
        OpenPlayPage(1);
    }
    void OnType2Click()
    {
        OpenPlayPage(2);
    }
    void OnType3Click()
    {
        OpenPlayPage(3);
    }
    void OnType4Click()
    {
        OpenPlayPage(4);
    }
    void OnType5Click()
    {
        OpenPlayPage(5);
    }
    /*-------------充值，结束-----------------------*/

    public void ShowRoomNamePanel(bool boo,int rid)
    {
        // Shows the room name that GameSdkConfig gives for rid and calls ShowJuBaoPen when
        // UIManage exists. CloseAllPanel does not hide this panel; only a call with boo false
        // does.
        if (boo)
        {
            string rname = GameSdkConfig.GetCurRoomName(rid);
            RoomNamePanel.gameObject.SetActiveRecursively(true);
            RoomNamePanel.Find("offset/Label").GetComponent<UILabel>().text = rname;
            //显示举报
            UIManage com = UIManage.getInstance();
            if(com != null)
            {
                com.ShowJuBaoPen(null);
            }
        }
        else
        {
            RoomNamePanel.gameObject.SetActiveRecursively(false);
        }
    }
}
