/*
 * Queues text messages from any thread and dispatches them on Unity's main thread, one per frame,
 * to GameManage or UIManage handlers chosen by the leading character. addGameClientMsg appends
 * under the queue's lock. Update removes the oldest entry under the same lock and runs
 * TranslateClientMsg while still holding it, so producers wait while a message is handled.
 * Messages starting with '#' are handled in any scene; other codes are handled only when
 * GameManage.gamescene_type is above 2 and are dropped otherwise. Exceptions during handling are
 * swallowed, so a malformed message is lost once removed.
 */
using System.Collections;
using System.Net.Sockets;
using UnityEngine;

public class ServerAction : MonoBehaviour
{
       
    /// <summary>
    /// Shared FIFO of pending raw messages; the field is static, so every ServerAction instance
    /// drains the same queue from its own Update.
    /// </summary>
    private static ArrayList dataMessages = ArrayList.Synchronized(new ArrayList(10));  

    void Start(){

    }
    void FixedUpdate(){
      
    }
    /// <summary>
    /// Handles at most one message per frame, so a burst of N queued messages takes N frames to
    /// process.
    /// </summary>
    void Update()
    {
        lock (dataMessages.SyncRoot)
        {
            try
            {
                if (dataMessages.Count > 0)
                {
                    string msg = (string)(dataMessages[0]);
                    // Removed before handling, so a message that throws is not retried.
                    dataMessages.RemoveAt(0);                    
                    TranslateClientMsg(msg);                    
                }
            }
            catch
            {

            }
        }      
    }
  
    /// <summary>
    /// Producer side: appends to the tail under the same lock as Update, so an add never
    /// interleaves with a read-and-remove.
    /// </summary>
    public static void addGameClientMsg(string msg)
    {
        lock (dataMessages.SyncRoot)
        {
            dataMessages.Add(msg);        
        }        
    }
    /// <summary>
    /// 处理游戏客户端其他消息
    /// </summary>
    /// <param name="datastr"></param>
    void dealClientOtherMsg(string datastr,GameManage gmanage){
        // A bare "#" gives an empty payload, so indexing it throws; Update's catch absorbs the
        // exception.
        if (datastr[0] == 'A')
        {
            // Saves the payload after the 'A' under the global game id.
            GameSdkConfig.SaveGameKeys(JGame.Comm.GlobalVar.GAME_ID, datastr.Substring(1));
        }
        else if (datastr[0] == 'B')
        {         
            gmanage.FlushMyUInfo();   
        }        
    }    
    /// <summary>
    /// 消息转译
    /// </summary>
    /// <param name="datastr"></param>
    void TranslateClientMsg(string datastr)
    {       
        if(datastr!=null && datastr.Length>0){
            // The first character selects the handler and the rest is its payload: for "C0abc",
            // msgType is 'C' and datamsg is "0abc".
            char msgType = datastr[0];
            string datamsg = datastr.Substring(1);
            GameManage gmanage = GameManage.getInstance();
            if (msgType == '#')
            {
                dealClientOtherMsg(datamsg, gmanage);                
            }
            else if (GameManage.gamescene_type > 2)
            {
                switch (msgType)
                {
                    case 'C':
                        // A '0' prefix means a player joins and any other prefix means an update:
                        // "C0abc" calls Player_Enter("abc").
                        if (datamsg[0] == '0')
                        {
                            gmanage.Player_Enter(datamsg.Substring(1));
                        }
                        else
                        {
                            gmanage.Player_Update(datamsg.Substring(1));
                        }
                        break;
                    case 'D':

                        gmanage.Player_Exit(datamsg);
                        break;
                    case 'E':
                        // datastr[1] is the same character as datamsg[0]; an 'A' here leads to no
                        // action.
                        if (datastr[1] == 'A')
                        {
                        }
                        else
                        {
                            gmanage.Player_Ready(datamsg);
                        }
                        break;
                    case 'S':
                        gmanage.SetPlayerReadyState(datamsg);
                        break;
                    case 'F':
                        gmanage.SetMyCardCanSelect();
                        // Sub-code after the F is '0', '1' or '2'; any other value still marks
                        // cards selectable but starts nothing.
                        char type = datamsg[0];
                        string msg = datamsg.Substring(1);
                        if (type == '0')
                        {
                            gmanage.StartPaoFen(msg);
                        }
                        else if (type == '1')
                        {
                            gmanage.EndPaoFen(msg);
                        }
                        else if (type == '2')
                        {
                            gmanage.StartFaPai(msg);
                        }
                        break;
                    case 'G':
                        gmanage.SetMyCardCanSelect();
                        gmanage.CatchATile(datamsg);
                        break;
                    case 'H':
                        gmanage.SetMyCardCanSelect();
                        gmanage.Turn2Talk(datamsg);
                        break;
                    case 'I':
                        gmanage.SetMyCardCanSelect();
                        gmanage.Talk_ZPL(datamsg);
                        break;
                    case 'J':
                        gmanage.SetMyCardCanSelect();
                        gmanage.TurnToPlay(datamsg);
                        break;
                    case 'K':
                        gmanage.SetMyCardCanSelect();
                        gmanage.ReceivePlayTiles(datamsg);
                        break;
                    case 'L':
                        gmanage.SetMyCardCanSelect();
                        gmanage.GameEnd(datamsg);
                        break;
                    case 'T':
                        gmanage.UpdatePlayerState(datamsg);
                        break;
                    case 'V':
                        gmanage.ShowLeftTiles(datamsg);
                        break;
                    case 'Z':
                        gmanage.UpdateHandCards(datamsg);
                        break;
                    case '@':
                        // Uses a two-character header: "@Dhello" gives subCode 'D' and msgstr
                        // "hello", which is passed to RecountComm.
                        char subCode = datastr[1];
                        string msgstr = datastr.Substring(2);
                        switch (subCode)
                        {
                            case 'D':   //305指令 聊天信息返回                               
                                gmanage.RecountComm(msgstr);
                                break;
                            case 'F':  //308指令 任务完成处理                                                            
                                gmanage.RenWu(msgstr);
                                break;
                            case 'X':   //310指令 滚动信息
                                gmanage.ShowSystemRollText(msgstr);
                                break;
                            case 'J':   //306指令 互动表情返回
                                UIManage.getInstance().GetFunnyTalkMsg(msgstr);
                                break;

                        }
                        break;
                    default:                        
                        break;
                }                
            }
        }
    }  
}
