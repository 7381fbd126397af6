/*
 * Singleton MonoBehaviour that posts form data with Unity WWW inside a coroutine and sends the
 * text reply to UIGameTools by action type. The first reply char is a result code and the rest is
 * content. A network error becomes a reply with code '0'. The waiting animation is shown before
 * the request, hidden when the reply arrives, and acts as the busy flag while shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HttpConnect : MonoBehaviour {
    
    public enum HttpActionType : int
    {
        Reg_Q_uanme = 0,
        Reg_Save,
        Bank_Main,
        Bank_NewPsw,
        Bank_SetPsw,
        Bank_GetMoney,
        Bank_PutMoney,
        Bank_GetPxie,
        Bank_PutPxie,
        P2Money_Main,
        P2Money_Act,
        CZ_Main,
        CZ_Post
    }
    public static HttpConnect instance;
    
    void Awake()
    {
        // Set in both Awake and Start, so the last instance created is the one getInstance
        // returns.
        instance = this;
    }
    void Start()
    {
        instance = this;
    }

    void Update()
    {
     
    }

    public static HttpConnect getInstance()
    {
        return instance; 
    }

    void OnGUI()
    {
        
    }

    internal void dealWebMssage(HttpActionType ctype, string msg)
    {
        // Hidden before parsing, so even an empty or failed reply clears the busy state.
        UIManage.ShowWaiterAni(false);
        try
        {
            // Replies of one char or less have no content and are dropped.
            if (msg.Length > 1)
            {
                char resu = msg[0];
                string content = msg.Substring(1);

                UIGameTools tool = UIGameTools.getInstance();
                // Types without a case here, such as the Reg_ ones and CZ_Main, are ignored.
                switch (ctype)
                {
                    case HttpActionType.Bank_Main:
                        tool.Re_OpenSafe(resu, content);
                        break;
                    case HttpActionType.Bank_PutMoney:
                        tool.Re_PutMoney(resu, content);
                        break;
                    case HttpActionType.Bank_PutPxie:
                        tool.Re_PutPxie(resu, content);
                        break;
                    case HttpActionType.Bank_GetMoney:
                        tool.Re_GetMoney(resu, content);
                        break;
                    case HttpActionType.Bank_GetPxie:
                        tool.Re_GetPxie(resu, content);
                        break;
                    case HttpActionType.Bank_NewPsw:
                        tool.Re_NewPsw(resu, content);
                        break;
                    case HttpActionType.Bank_SetPsw:
                        tool.Re_SetPsw(resu, content);
                        break;
                    case HttpActionType.P2Money_Main:
                        tool.Re_HdouMain(resu, content);
                        break;
                    case HttpActionType.P2Money_Act:
                        tool.Re_HdouAct(resu, content);
                        break;
                    case HttpActionType.CZ_Post:
                        tool.Re_Cz(resu, content);
                        break;
                    default:
                        break;
                }
            }
        }
        catch { }
    }

    internal void Send_Form_POST(string url, Dictionary<string, string> post, HttpActionType ctype)
    {
        // Only one request runs at a time, and a call made while the waiter shows is dropped
        // silently.
        if (!UIManage.WaiterIsShow())
        {
            UIManage.ShowWaiterAni(true);
            StartCoroutine(Form_POST(url, post, ctype));
        }
    }

    IEnumerator Form_POST(string url, Dictionary<string, string> post, HttpActionType ctype)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        // Passing a form makes WWW send a POST.
        WWW www = new WWW(url, form);

        yield return www;

        if (www.error != null)
        {
            // Builds a failure reply with result code '0' so the handlers can show the message.
            dealWebMssage(ctype, "0连接到服务器出错！");
        }
        else
        {
            dealWebMssage(ctype, www.text);
        }
    }

    /// <summary>
    /// Only logs the outcome. It neither dispatches the reply nor touches the waiter.
    /// </summary>
    IEnumerator Form_GET(string url, HttpActionType ctype)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            GameManage.DebugMsg("error is :" + www.error);
        }
        else
        {
            GameManage.DebugMsg("request ok : " + www.text);
        }
    }
}
