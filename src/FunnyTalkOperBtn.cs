/*
 * When clicked with a non-empty ID, sends "F" plus the ID through the game client, hides the
 * phrase buttons and plays the phrase locally.
 */
using UnityEngine;
using JGame.Comm;

public class FunnyTalkOperBtn : uiControl
{
    public UILabel funnyTalkLabel;
    public string funnyTalkID;

	void Start () {}
	
	void Update () {}

    void OnClick()
    {
        if (this.funnyTalkID != string.Empty && this.funnyTalkID.Length > 0)
        {
            GameManage.m_GameClient.sendDataToGameClient("F" + this.funnyTalkID);
            UIManage.getInstance().SetFunnyTalkBtnsVisible(false);
            UIManage.getInstance().doPlayFunnyTalkSound(0, funnyTalkID, funnyTalkLabel.text);
        }
    }
}
