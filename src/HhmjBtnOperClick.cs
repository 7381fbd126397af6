/*
 * Drives an action button for a tile operation (type, index, tile value). It lines itself up right
 * to left through the shared static offset, and on click hides the buttons, leaves auto mode and
 * sends the action through ClientAction.PLayTile. Type "8" plays a highlight animation on the "hu"
 * button. Types "8" and "9" deactivate the parent group, and "9" also reports a pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HhmjBtnOperClick : uiControl
{
    public Animation target;
    public string MjValue;
    public string ActionIndex;
    public string ActionType;
    public bool isAction = false;
    private AnimationState ani;
    public static Dictionary<string, Transform> btnList = new Dictionary<string, Transform>();
    public static Dictionary<int, List<ushort>> operArr = new Dictionary<int, List<ushort>>();
    private static Dictionary<int, List<ushort>> beifenArr = new Dictionary<int, List<ushort>>();
    public static List<Transform> showBtns = new List<Transform>();
    public static Vector3 offset = Vector3.zero;

    void Start()
    {
    }

    public void Hide()
    {
        // offset is static, so hiding any button resets the layout start for every button.
        offset = Vector3.zero;
        isAction = false;
        this.enabled = false;
    }

    public void setOperBtn(string type, string index, string val, bool action)
    {
        if (type == "8")
            ShowGuang();

        this.ActionType = type;
        this.ActionIndex = index;
        this.MjValue = val;
        this.isAction = action;
    }

    /// <summary>
    /// Places the button at offset, then moves offset left by the button's earlier local x.
    /// Example: offset 0 and x 120 put this button at 0 and the next one at -120.
    /// </summary>
    public void HhmjShowOperBtn()
    {
        if (isAction)
        {
            this.enabled = true;
            float width = transform.localPosition.x;
            transform.localPosition = offset;
            offset = new Vector3(offset.x - width, transform.localPosition.y, transform.localPosition.z);
        }
    }

    public void ShowGuang()
    {
        if (this.name.Equals("hu"))
        {
            ani = target["baoguang"];
            ani.speed = 0.8f;
            target.Play(ani.name);
        }
    }

    /// <summary>
    /// When the countdown ends, the same click path runs.
    /// </summary>
    void daojishi_daoOver(int djs)
    {
        this.OnClick();
    }

    void onMouseIn()
    {

    }

    void onMouseOut()
    {

    }

    void OnClick()
    {
        if (ActionType == "8" || ActionType == "9")
        {

            transform.parent.gameObject.SetActiveRecursively(false);
        }

        if (ActionType == "9")
        {
            GameManage.getInstance().OnClickPassOpBtn();
        }

        // A manual action ends auto control before the action is sent.
        if (ShowDaojishi.isAutoControl)
        {
			ClientAction.QuitTuoGuan();
        }

        // 牌操作隐藏
        UIManage.getInstance().HideOperBtns();

        ClientAction.PLayTile(ActionType, ActionIndex, MjValue);
    }
}
