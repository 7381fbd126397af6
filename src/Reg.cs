/*
 * Runs the account registration form. Five inputs are checked as each loses focus, and all
 * together on submit. Each check sets its own tip label and tick or cross sprite by row index: 0
 * name, 1 password, 2 repeat, 3 real name, 4 ID number. A name that passes its format check is
 * sent to the server as an existence query. The reply arrives in re_check_name_is_Exist, which
 * caches it. Submit sends the request through GameManage and disables the button until
 * re_register_send reports back. Start must run first, since it finds the button's collider and
 * sprite and builds the tab order that opening the panel relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventAniOver (int index);

public class Reg : MonoBehaviour {
	
	public UIButtonColor Btn_Reg;
	public UICheckbox check_Read;
	public string[] Error_TipStr;
	public UIInput input_cardid;
	public UIInput input_name;
	public UIInput input_pwd;
	public UIInput input_pwd2;
	public UIInput input_userid;
	public static Reg instance;
	public UILabel lable_errTip;
	public UILabel[] lable_Tips;
	public GameObject panelObj_Head;
	public GameObject panelObj_Reg;
	public bool Reg_Ret;
	private BoxCollider box_Btn_Reg;
	private bool[] RegStep = new bool[5];
	/// <summary>
	/// Cached name-query replies, shared by every instance for the program's life. The first
	/// character is the reply type ('1' shows the name as taken) and the rest is the user id.
	/// </summary>
	private static ArrayList reg_exits_uname = new ArrayList(5);
	/// <summary>
	/// Id and plain password of the last submission, passed to the login panel on success.
	/// </summary>
	private string[] pre_reg_info = new string[2];
	private int SelectObjIndex;
	private UISprite sprite_Btn_Reg;
	public UISprite[] sprite_tip;
	public UISprite sprite_ZhuCeSan;
	private List<GameObject> tab_panelReg_objs;
	
	private void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Btn_Reg.enabled is false while a submission is pending, so the form cannot be left then.
	/// </summary>
	private void back2Login() {
		if(Btn_Reg.enabled)
        {
		  UIManage.instance.LoginPan.SetLoginVisible(true);
		  SetpanelObj_Reg_Visible(false);
        }
	}
	
	private void check_name_is_Exist(string uname) {
	}
	
	/// <summary>
	/// Only a reply for the name now typed is cached or shown (case-insensitive), so a late reply
	/// for an earlier name is dropped.
	/// </summary>
	public void re_check_name_is_Exist(string msg) {
		string currtUserid = input_userid.text.Trim();
		string userid = msg.Substring(1);
		if (userid.Equals(currtUserid, StringComparison.OrdinalIgnoreCase)) {
			reg_exits_uname.Add(msg);
			if (msg[0] == '1') {
				ShowTip(lable_Tips[0], Error_TipStr[10], true);
				ShowError(sprite_tip[0], true);
			} else {
				ShowTip(lable_Tips[0], System.String.Empty, false);
				ShowError(sprite_tip[0], false);
			}
		}
	}
	
	/// <summary>
	/// True when a cached reply of type etype names uname, ignoring case. Entries shorter than two
	/// characters are skipped.
	/// </summary>
	private bool check_reg_uname_exits(string uname, char etype) {
		string buff = null;
		for (int i = 0; i < reg_exits_uname.Count; i++) {
			buff = (String)reg_exits_uname[i];
			if ((buff != null) && (buff.Length >= 2) && (buff[0] == etype)) {
				string username = buff.Substring(1);
				if (uname.Equals(username, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns 0 when the name passes, or 1, 2 or 3 for the first failed test: length 2–16, allowed
	/// characters, then a cached "taken" reply.
	/// </summary>
	private int check_username_str(string uname) {
		int ulen = uname.Length;
		if ((ulen > 16) || (ulen < 2)) {
			ShowTip(lable_Tips[0], Error_TipStr[1], true);
			ShowError(sprite_tip[0], true);
			return 1;
		} else if (!ZXBase.CheckKey("^[0-9a-zA-Z_Α-￥]+$", uname, 2, 16)) {
			ShowTip(lable_Tips[0], Error_TipStr[11], true);
			ShowError(sprite_tip[0], true);
			return 2;
		} else if (check_reg_uname_exits(uname, '1')) {
			ShowTip(lable_Tips[0], Error_TipStr[10], true);
			ShowError(sprite_tip[0], true);
			return 3;
		} else {
			ShowTip(lable_Tips[0], System.String.Empty, false);
			ShowError(sprite_tip[0], false);
			return 0;
		}
	}
	
	private int check_realname_str(string realname) {
		// Only characters from Α to ￥, with bounds 2 and 15 passed to CheckKey.
		if (!ZXBase.CheckKey("^[Α-￥]+$", realname, 2, 15)) {
			ShowTip(lable_Tips[3], Error_TipStr[8], true);
			ShowError(sprite_tip[3], true);
			return 1;
		} else {
			ShowTip(lable_Tips[3], System.String.Empty, false);
			ShowError(sprite_tip[3], false);
			return 0;
		}
	}
	
	private int check_passnum_str(string passnum) {
		if (!check_cardid_str(passnum)) {
			ShowTip(lable_Tips[4], Error_TipStr[6], true);
			ShowError(sprite_tip[4], true);
			return 1;
		} else {
			ShowTip(lable_Tips[4], System.String.Empty, false);
			ShowError(sprite_tip[4], false);
			return 0;
		}
	}
	
	private bool check_cardid_str(string cardid) {
		if (cardid.Length != 18) {
			return false;
		}
		//验证输入身份证号码是否合法
		Int64 nValue;
		// Seventeen characters at or above 10^16 means all digits with a non-zero first one. The
		// second parse allows only a digit or x/X in the last place.
		if (!Int64.TryParse(cardid.Remove(17), out nValue)
			|| nValue < Math.Pow(10, 16)
			|| !Int64.TryParse(cardid.Replace('x', '0').Replace('X', '0'), out nValue)) {
			return false;
		}

		string aCity = @"11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
		// Entries are two digits split by x, so only an exact pair can match.
		if (aCity.IndexOf(cardid.Remove(2)) == -1) {
			return false;
		}

		// For example, "19900101" becomes "199001-01" and then "1990-01-01", which must parse as a
		// date.
		string strYear = cardid.Substring(6, 8).Insert(6, "-").Insert(4, "-");
		DateTime time;
		if (!DateTime.TryParse(strYear, out time)) {
			return false;
		}

		// Each of the first 17 digits is weighted and summed, and the sum mod 11 picks the
		// expected last character. For example, a sum of 100 gives remainder 1 and expects "0",
		// and a sum of 24 gives 2 and expects "x".
		string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
		string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
		char[] Ai = cardid.Remove(17).ToCharArray();
		int sum = 0;
		for (int i = 0; i < 17; i++) {
			sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
		}
		int y = -1;
		Math.DivRem(sum, 11, out y);
		// Lower-casing lets an upper-case X pass.
		if (arrVarifyCode[y] != cardid.Substring(17, 1).ToLower()) {
			return false;
		}
		return true;
	}
	
	private int check_psw2_str(string pswstr, string psw2str) {
		// Length is tested before the match, so a short repeat reports the length tip, not the
		// mismatch.
		if ((psw2str.Length < 7) || (psw2str.Length > 16)) {
			ShowTip(lable_Tips[2], Error_TipStr[4], true);
			ShowError(sprite_tip[2], true);
			return 1;
		} else if (psw2str != pswstr) {
			ShowTip(lable_Tips[2], Error_TipStr[5], true);
			ShowError(sprite_tip[2], true);
			return 2;
		} else {
			ShowTip(lable_Tips[2], System.String.Empty, false);
			ShowError(sprite_tip[2], false);
			return 0;
		}
	}
	
	private int check_psw_str(string pswstr) {
		if ((pswstr.Length < 7) || (pswstr.Length > 16)) {
			ShowTip(lable_Tips[1], Error_TipStr[4], true);
			ShowError(sprite_tip[1], true);
			return 1;
		} else {
			ShowTip(lable_Tips[1], System.String.Empty, false);
			ShowError(sprite_tip[1], false);
			return 0;
		}
	}
	
    private void Init()
    {
		// Built only once, so later calls do not hook the listeners a second time.
		if (tab_panelReg_objs == null) {
			tab_panelReg_objs = new List<GameObject>();
			tab_panelReg_objs.Add(input_userid.gameObject);
			tab_panelReg_objs.Add(input_pwd.gameObject);
			tab_panelReg_objs.Add(input_pwd2.gameObject);
			tab_panelReg_objs.Add(input_name.gameObject);
			tab_panelReg_objs.Add(input_cardid.gameObject);
			tab_panelReg_objs.Add(Btn_Reg.gameObject);
			for (int i = 0; i < tab_panelReg_objs.Count; i++) {
				UIEventListener listener = UIEventListener.Get(tab_panelReg_objs[i]);
				listener.onSelect = this.OnSelectFouce;
				listener.parameter = tab_panelReg_objs[i];
			}
		}
		
		for (int k = 0; k < lable_Tips.Length; k++) {
			lable_Tips[k].text = System.String.Empty;
		}
		
		input_userid.text = System.String.Empty;
		input_pwd.text = System.String.Empty;
		input_pwd2.text = System.String.Empty;
		input_name.text = System.String.Empty;
		input_cardid.text = System.String.Empty;
		
		for (int j = 0; j < sprite_tip.Length; j++) {
			sprite_tip[j].enabled = false;
		}
    }
	
	private void OnActivate_CheckRead() {
		SetBtn_RegEnable(check_Read.isChecked);
	}
	
	private void OnClick_Reg() {
		if(Btn_Reg.enabled)
        {
		  String user_id = input_userid.text.Trim();
		  String psw = input_pwd.text.Trim();
		  String psw2 = input_pwd2.text.Trim();
		  String realname = input_name.text.Trim();
		  String passnum = input_cardid.text.Trim();
		  // All five checks always run, so every row shows its state. Any non-zero sum (for
		  // example 3 + 1) blocks the submit.
		  int err_type = check_username_str(user_id);
		  err_type += check_psw_str(psw);
		  err_type += check_psw2_str(psw, psw2);
		  err_type += check_realname_str(realname);
		  err_type += check_passnum_str(passnum);
		  if (err_type == 0)
		  {
            System.Text.StringBuilder msg = new System.Text.StringBuilder(200);
            String tpsw = ZXBase.getMD5String(psw);
            // Request body: MD5 of the password, real name, ID number and phone info, joined by
            // SEPARAT_CHAR. The user id goes as its own argument.
            msg.Append(tpsw).Append(GameSdkConfig.SEPARAT_CHAR);
            msg.Append(realname).Append(GameSdkConfig.SEPARAT_CHAR).Append(passnum).Append(GameSdkConfig.SEPARAT_CHAR).Append(GameSdkConfig.Phone_Info);
            //注册客户端要使用新的数据库服务器连接
            GameManage.InitHhmjGameClient(-1);
	        GameManage.GameState = GameManage.GameStateType.Reg_ing;
            GameManage.m_GameClient.startUserReg(user_id, msg.ToString(), GameSdkConfig.LoginSvr_Ip, GameSdkConfig.LoginSvr_Port);
			   pre_reg_info[0] = user_id;
			   pre_reg_info[1] = psw;
            // Disabling the button blocks a second submit and leaving via back2Login until the
            // reply comes.
            SetBtn_RegVisable(false, true, "正在提交注册信息，请稍等...");

		   }
        }
	}
	
	public void re_register_send(string msg) {
		// '0' means success. Any other first character is followed by the message shown on row 4.
		char c = msg[0];
		switch(c) {
		case '0':// 成功注册
			// Re-enabling the button must come first, or back2Login's enabled test would refuse to
			// switch panels.
			SetBtn_RegVisable(true, false, System.String.Empty);
			back2Login();
			UIManage.instance.LoginPan.afterRegisterOk(pre_reg_info[0],pre_reg_info[1] );
			break;
		default:
			SetBtn_RegVisable(true, true, msg.Substring(1));
			break;
		}
	}
	
	private void OnSelectFouce(GameObject obj, bool selected) {
		if (!selected) {
			if (obj == input_userid.gameObject) {
				String user_id = input_userid.text.Trim();
				int err_type = check_username_str(user_id);
				// Queries the server only for a well-formed name not already cached as free. A
				// name cached as taken has already failed with code 3.
				if ((err_type == 0) && !check_reg_uname_exits(user_id, '0')) {
					//注册客户端要使用新的数据库服务器连接
					GameManage.InitHhmjGameClient(-1);
					GameManage.m_GameClient.queryUserUname(user_id, GameSdkConfig.LoginSvr_Ip, GameSdkConfig.LoginSvr_Port);
				}
			} else if (obj == input_pwd.gameObject) {
				String psw = input_pwd.text.Trim();
				check_psw_str(psw);
			} else if (obj == input_pwd2.gameObject) {
				String psw2 = input_pwd2.text.Trim();
				String psw = input_pwd.text.Trim();
				check_psw2_str(psw, psw2);
			} else if (obj == input_name.gameObject) {
				String realname = input_name.text.Trim();
				check_realname_str(realname);
			} else if (obj == input_cardid.gameObject) {
				String passnum = input_cardid.text.Trim();
				check_passnum_str(passnum);
			}
		}
	}
	
	public void Set_panelObj_Head_Visible(bool boo) {
		if (panelObj_Head.active != boo) {
			panelObj_Head.SetActiveRecursively(boo);
		}
	}
	
	/// <summary>
	/// tipenbale picks the tip colour: true red, false blue.
	/// </summary>
	public void SetBtn_RegVisable(bool boo, bool tipenbale, String tips) {
		Btn_Reg.enabled = boo;
		SetBtn_RegEnable(boo);
		ShowTip(lable_Tips[4], tips, tipenbale);
	}
	
	private void SetBtn_RegEnable(bool boo) {
		// The collider makes the button clickable; the colour is white when enabled and blue when
		// disabled.
		box_Btn_Reg.enabled = boo;
		if (boo) {
			sprite_Btn_Reg.color = new Color32(255, 255, 255, 255);
		} else {
			sprite_Btn_Reg.color = new Color32(0, 169, 255, 255);
		}
	}
	
	public void SetpanelObj_Reg_Visible(bool boo) {
		// Acts only on a change of state. Opening clears every field, tip and step flag.
		if (panelObj_Reg.active != boo) {
			ZhuCeAni(boo);
			panelObj_Reg.SetActiveRecursively(boo);
			if (boo) {
				for (int i=0; i < lable_Tips.Length; i++) {
					lable_Tips[i].text = System.String.Empty;
				}
				input_userid.text = System.String.Empty;
				input_pwd.text = System.String.Empty;
				input_pwd2.text = System.String.Empty;
				input_name.text = System.String.Empty;
				input_cardid.text = System.String.Empty;
				for (int j=0; j < sprite_tip.Length; j++) {
					sprite_tip[j].enabled = false;
				}
				// Focus goes to the first field everywhere except iPhone and Android. This needs
				// the tab list that Init builds.
				if (Application.platform != RuntimePlatform.IPhonePlayer
				    && Application.platform != RuntimePlatform.Android) {
					UICamera.selectedObject = tab_panelReg_objs[0];
				}
				
				for (int k = 0; k < RegStep.Length; k++) {
					RegStep[k] = false;
				}
			}
		}
	}
	
	private void ShowError(UISprite sprite, bool boo) {
		if (boo) {
			sprite.spriteName = "error";
		} else {
			sprite.spriteName = "right";
		}
		sprite.enabled = true;
	}
	
	private void ShowTip(UILabel labTip, String tip, bool IsErr) {
		if (IsErr) {
			labTip.bColor = Color.red;
			labTip.eColor = Color.red;
		} else {
			labTip.bColor = Color.blue;
			labTip.eColor = Color.blue;
		}
		labTip.text = tip;
		labTip.enabled = true;
	}
	
	private void Start() {
		box_Btn_Reg = Btn_Reg.GetComponent<BoxCollider>();
		// The colour is set on the sprite of the button's tween target, not on the button object.
		sprite_Btn_Reg = (UISprite)Btn_Reg.tweenTarget.GetComponent("UISprite");
		Init();
		SetpanelObj_Reg_Visible(false);
	}

	private String str2utf8(String str1) {
		
		byte[] bts= System.Text.Encoding.UTF8.GetBytes(str1); 
		return System.Text.Encoding.UTF8.GetString(bts); 
	}
	
	private void Table_NextSelect() {
		if (panelObj_Reg.active) {
			for (int i = 0; i < tab_panelReg_objs.Count; i++) {
				if (UICamera.selectedObject == tab_panelReg_objs[i]) {
					// Wraps around: from the button (index 5) Tab goes to index 0. From the ID
					// field (index 4) it goes to the button only when the agreement box is
					// checked, else back to index 0.
					SelectObjIndex = (i + 1) % tab_panelReg_objs.Count;
					if ((tab_panelReg_objs[SelectObjIndex] != Btn_Reg.gameObject) || check_Read.isChecked) {
						UICamera.selectedObject = tab_panelReg_objs[SelectObjIndex];
					} else {
						UICamera.selectedObject = tab_panelReg_objs[0];
					}
					break;
				}
			}
		}
	}
	
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Tab)) {
			Table_NextSelect();
		}
		// Return submits only while the panel is shown and the agreement box is checked.
		if (Input.GetKeyDown(KeyCode.Return) && panelObj_Reg.active && check_Read.isChecked) {
			OnClick_Reg();
		}
	}
	
	private void ZhuCeAni(bool boo) {
		if (boo) {
		}
	}
	
	private void ZhuceAniInvoke() {
		sprite_ZhuCeSan.enabled = !sprite_ZhuCeSan.enabled;
	}
}
