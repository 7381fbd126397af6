/*
 * Runs the login screen. On Start it scales the view on some platforms, builds the focus list for
 * the inputs and buttons, restores saved player details and picks the game-type checkbox. Clicking
 * login checks the name and password, disables the button and starts a hall login with a platform
 * code. The result comes back through LoadGameScreen or ShowLoginError, and SavePassWord stores
 * the details. Focus handlers raise the panel while an input is focused, and Update lowers it 0.8
 * s after focus is lost.
 */
using UnityEngine;
using System.Collections.Generic;
using JGame.Comm;
using System;

public class Login : MonoBehaviour
{
	/// <summary>
	/// While true, Move_Tab moves focus on each call. When false, it becomes true again only after
	/// timelen seconds have passed since start.
	/// </summary>
	private bool is_tab = true;
	private float timelen = 1.4f;
	//是否登录中  
	private bool login_flag = false;
	//是否初始化完成
	private bool init_flag = false;
	//获取tab高亮
	private int txt_focus_val = -1;
	//点击变高亮的时间
	private float txt_focus_time = 0f;
	//gameobject Tab系统
	private List<GameObject> tablist;
	/// <summary>
	/// Filled by InitGameApp with the keys InputUName, InputPwd, ButtonLogin and ButtonFun. tablist
	/// holds the same objects in that order, for tab cycling.
	/// </summary>
	private Dictionary<string, GameObject> tabdic;
	//按了几次tab键 

	private int tab_now;
    private float start;
    /// <summary>
    /// Shared by validation, ShowLoginError and LoadGameScreen. show_error shows it only when it is
    /// non-empty.
    /// </summary>
    public static string error_str = String.Empty;
    /// <summary>
    /// Set in Awake, so getInstance returns null before Awake has run.
    /// </summary>
    public static Login instance;
    public delegate void CallFun();
    
    public UILabel UILablename;
    public UILabel UILablePassWord;
    public UILabel login_error;
    public UICheckbox SavePW;
    public Transform loginBtn;
    public BoxCollider btn_Reg;
	public Transform  GameType;
    
	[HideInInspector]
	public string uName;
	[HideInInspector]
	public string PassWord;

	private void Awake()
	{
		instance = this;
	}
	
	public static Login getInstance()
	{
		return instance;
	}
	
	private void Start()
	{
		RuntimePlatform runtime = Application.platform;
        // The 0.35 scale applies to Android, iPhone and the Windows editor only.
        if (runtime == RuntimePlatform.Android || runtime == RuntimePlatform.IPhonePlayer || runtime == RuntimePlatform.WindowsEditor)
        {
            base.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        }
		getinfo();
	}

	private void getinfo()
	{
		// Runs at most once, because init_flag is set at the end, and never on the web player.
		if (!Application.isWebPlayer && !init_flag)
		{
			this.login_flag = !this.login_flag;
			// Must come before the tabdic lookups below, because InitGameApp creates the
			// dictionary.
			this.InitGameApp();
			string gameName = null;
			string savedName = string.Empty;
			string savedPassword = string.Empty;
			int savePassword = 0;
			GameSdkConfig.GetPlayerInfo(ref gameName, ref savedName, ref savedPassword, ref savePassword);
			// A saved name of "lrmj" selects Checkbox1. Anything else, null included, selects
			// Checkbox0, which matches GameTypeCheck returning 1 or 0.
			if (gameName != null && gameName == "lrmj")
			{
				this.GameType.Find("Checkbox1").GetComponent<UICheckbox>().isChecked = true;
			}
			else 
			{
				this.GameType.Find("Checkbox0").GetComponent<UICheckbox>().isChecked = true;
			}
			// Only a stored flag of 1 checks the box, the same flag SavePassWord writes.
			if (savePassword == 1)
			{
				this.SavePW.isChecked = true;
			}
			else
			{
				this.SavePW.isChecked = false;
			}
			this.tabdic["InputUName"].GetComponent<UIInput>().text = savedName;
			this.tabdic["InputPwd"].GetComponent<UIInput>().text = savedPassword;
			this.init_flag = true;
			// -1 means focus tracking has not started. OnTextFileFocus moves to state 2 only from
			// a value of 0 or more.
			this.txt_focus_val = -1;
		}
	}

	private void Move_Tab()
	{
		if (this.is_tab)
		{
			this.start = Time.time;
			// The index wraps around. For example, with four entries and tab_now 3 as left by
			// InitGameApp, the next step goes to 0, the name input.
			this.tab_now = (this.tab_now + 1) % this.tablist.Count;
			UICamera.selectedObject = this.tablist[this.tab_now];
		}
		else if (Time.time - this.start >= this.timelen)
		{
			this.is_tab = true;
		}
	}

	private void show_error(string ret)
	{
        // The password label is cleared on every error.
        UILablePassWord.text = String.Empty;
        if (error_str.Length>0)
        {
		    login_error.text = error_str;
        }
	}

	public void SetLoginVisible(bool boo)
	{
		if (boo)
		{
			transform.gameObject.SetActiveRecursively(true);
			LoginBtnEnable(true);
		}
		else
		{
			transform.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void LoginBtnEnable(bool boo)
	{
		if (boo)
		{
			// Enabling also hides the waiting animation. Disabling turns off the collider so
			// clicks stop, and swaps the sprite.
			UIManage.ShowWaiterAni(false);
	    	loginBtn.GetComponent<BoxCollider>().enabled = true;
	    	loginBtn.Find("Background").GetComponent<UISprite>().spriteName = "loginBtn";
		}
		else
		{
       		loginBtn.GetComponent<BoxCollider>().enabled = false;
	    	loginBtn.Find("Background").GetComponent<UISprite>().spriteName = "loginBtnDis";
		}
	}
	
	public void afterRegisterOk(String uname,String upsw) 
	{
			this.tabdic["InputUName"].GetComponent<UIInput>().text = uname;
			this.tabdic["InputPwd"].GetComponent<UIInput>().text = upsw;
			// The inputs are filled first, then the normal login runs with a registration notice.
			do_Login_OnClick("注册成功！正自动登录中，请稍等...");
	}
	
	private void do_Login_OnClick(string notifymsg)
	{
			this.uName = this.UILablename.text.Trim();
			this.PassWord = this.UILablePassWord.text;
			// Null means every check passed. Only the first failing check sets the message: empty
			// name, then empty password, then the name pattern.
			error_str = null;
			if (this.uName.Length == 0)
			{
				error_str = "请输入用户名";
			}
			else if (this.PassWord.Length == 0)
			{
				error_str = "请输入密码";
			}
			else if (!ZXBase.CheckKey("^[0-9a-zA-Z_Α-￥]+$", uName, 2, 16))
			{
				error_str = "用户名错误";
			}
			
			if (error_str == null)
			{
				login_error.text = notifymsg;
				// The button is disabled and the timeout set before the request.
				// SetLoginVisible(true) enables the button again.
				LoginBtnEnable(false);
				GameManage.SetLoginTimeOut(1);

				// The game type is read before InitHhmjGameClient so the client is built for it,
				// and it is also stored in mj_table_type.
				int gameType = GameTypeCheck();

				GameSdkConfig.mj_table_type = gameType;
				GameManage.InitHhmjGameClient(gameType);

                // Platform code 1 is Android and 2 is iPhone. Everything else, the editor
                // included, sends 0.
                int platform = 0;

                RuntimePlatform runtime = Application.platform;
                if (runtime == RuntimePlatform.Android)
                {
                    platform = 1;
                }
                else if(runtime == RuntimePlatform.IPhonePlayer){
                	platform = 2;
                }

				GameManage.m_GameClient.startLoginHall(this.uName, this.PassWord, GameSdkConfig.LoginSvr_Ip, GameSdkConfig.LoginSvr_Port, GlobalVar.GAME_ID, platform,((int)GameSdkConfig.m_mobileType).ToString() , 0);
			}
			else
			{
				this.ShowLoginError(error_str);
			}
	}
	
	public void ShowLoginError(string ret)
	{
			// show_error reads error_str rather than its argument, so the message is stored here
			// first.
			error_str = ret;
			UIManage.ShowWaiterAni(false);
			this.show_error(ret);
	}

    private void Login_OnClick()
	{
		do_Login_OnClick("登录中，请稍等...");
	}
	
	private void Exit_OnClick()
	{
			GameManage.ExitApp();
	}
	
	private void Reg_OnClick()
	{
		// The current name and password are captured before the login panel is hidden and
		// registration is shown.
		this.uName = this.UILablename.text.Trim();
		this.PassWord = this.UILablePassWord.text;
		gameObject.SetActiveRecursively(false);
		Reg.instance.SetpanelObj_Reg_Visible(true);
	}

	private void Update()
	{
		// State 2 means an input lost focus. Once 0.8 s pass with no new focus event, the panel
		// goes back to Y 0 and the state resets to 0.
		if (this.txt_focus_val == 2 && Time.time - this.txt_focus_time > 0.8f)
		{
			this.txt_focus_val = 0;
			Transform panel = base.transform.FindChild("Panel");
			Vector3 position = panel.localPosition;
			panel.localPosition = new Vector3(position.x, 0f, position.z);
		}
	}
	
	private void OnTextClick(GameObject obj)
	{
		Transform panel = base.transform.FindChild("Panel");
		// Only the two inputs react. A click forces the panel up even if it is already raised.
		if (obj == panel.FindChild("InputUName").gameObject || obj == panel.FindChild("InputPwd").gameObject)
		{
			this.OnTextFileFocus(obj, true, true);
		}
	}

	private void OnSelectFouce(GameObject obj, bool selected)
	{
		this.OnTextFileFocus(obj, selected, false);
	}

	private void OnTextFileFocus(GameObject obj, bool selected, bool isclick)
	{
		// Focus events are ignored until getinfo has finished setting up.
		if (this.init_flag)
		{
			Transform panel = base.transform.FindChild("Panel");
			if (obj == panel.FindChild("InputUName").gameObject || obj == panel.FindChild("InputPwd").gameObject)
			{
				// The time is refreshed on every event, so Update's 0.8 s delay counts from the
				// last one.
				this.txt_focus_time = Time.time;
				if (selected)
				{
					// Without a click, the panel is raised only when the state is not already 1 or
					// 2. Moving between the inputs therefore keeps it where it is.
					if (isclick || this.txt_focus_val != 1 && this.txt_focus_val != 2)
					{
						Vector3 position = panel.localPosition;
						panel.localPosition = new Vector3(position.x, 195f, position.z);
					}
					this.txt_focus_val = 1;
				}
				else if (this.txt_focus_val >= 0)
				{
					this.txt_focus_val = 2;
				}
			}
		}
	}

	public void InitGameApp()
	{
		if (!this.init_flag)
		{
			base.transform.localPosition = new Vector3(0f, 0f, -130f);
			Transform panel = base.transform.FindChild("Panel");
			this.tablist = new List<GameObject>();
			this.tabdic = new Dictionary<string, GameObject>();
			GameObject nameInput = panel.FindChild("InputUName").gameObject;
			this.tabdic.Add("InputUName", nameInput);
			this.tablist.Add(this.tabdic["InputUName"]);
			GameObject pwdInput = panel.FindChild("InputPwd").gameObject;
			this.tabdic.Add("InputPwd", pwdInput);
			this.tablist.Add(this.tabdic["InputPwd"]);
			UIEventListener nameListener = UIEventListener.Get(nameInput);
			nameListener.onClick = new UIEventListener.VoidDelegate(this.OnTextClick);
			nameListener.onSelect = new UIEventListener.BoolDelegate(this.OnSelectFouce);
			// Each listener's parameter is its own input object.
			nameListener.parameter = nameInput;
			UIEventListener pwdListener = UIEventListener.Get(pwdInput);
			pwdListener.onClick = new UIEventListener.VoidDelegate(this.OnTextClick);
			pwdListener.onSelect = new UIEventListener.BoolDelegate(this.OnSelectFouce);
			pwdListener.parameter = pwdInput;
			this.tabdic.Add("ButtonLogin", panel.FindChild("btnLogin").gameObject);
			this.tablist.Add(this.tabdic["ButtonLogin"]);
			this.tabdic.Add("ButtonFun", panel.FindChild("savePW").gameObject);
			this.tablist.Add(this.tabdic["ButtonFun"]);
			RuntimePlatform runtime = Application.platform;
			if (runtime != RuntimePlatform.Android && runtime != RuntimePlatform.IPhonePlayer)
			{
				UICamera.selectedObject = this.tabdic["InputUName"];
			}
			// Starting at the last index makes the first Move_Tab land on index 0.
			this.tab_now = this.tablist.Count - 1;
		}
	}

	public void LoadGameScreen(string ret)
	{
		// Only the exact string "success" hides the screen. Any other result shows a fixed message
		// and enables the register collider.
		if (ret.Equals("success"))
		{
			this.SetLoginVisible(false);
		}
		else 
		{
			error_str = ret;
			error_str = "用户名或密码错误";
		    btn_Reg.enabled = true;
			show_error(ret);
		}
	}

	private void SetDown(Transform ob)
	{
		// Deactivates this object and every descendant, depth first.
		ob.gameObject.active = false;
		for (int i = 0; i < ob.childCount; i++)
		{
			this.SetDown(ob.GetChild(i));
		}
	}
	
	public void SavePassWord(int myuserid)
	{
		// A checked box saves with flag 1. An unchecked box clears the password input and saves
		// with flag 0.
		if (SavePW.isChecked)
		{
			GameSdkConfig.SavePlayerInfo(GlobalVar.GAME_ID, uName, myuserid, PassWord, 1);
		}		
		else
		{
			this.tabdic["InputPwd"].GetComponent<UIInput>().text = String.Empty;
			GameSdkConfig.SavePlayerInfo(GlobalVar.GAME_ID, uName, myuserid, PassWord, 0);
		}
	}

	public int GameTypeCheck()
	{
		// Returns 0 when Checkbox0 is checked and 1 otherwise, whatever Checkbox1's state.
		if (this.GameType.Find("Checkbox0").GetComponent<UICheckbox>().isChecked)
		{
			return 0;
		}
		else 
		{
			return 1;
		}
	}
	
	/// <summary>
	/// Both activate handlers are empty.
	/// </summary>
	private void OnType0Activate()
	{
	}
	
	private void OnType1Activate()
	{
	}
}
