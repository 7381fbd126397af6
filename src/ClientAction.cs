/*
 * Static helpers format player commands as short strings and send them through one shared
 * GameClient, which InitGameClient must supply before any send.
 */
using UnityEngine;
using System.Text;
using System.Timers;
using System.Net.Sockets;
using JGame.Comm;

public class ClientAction
{
    private static GameClient hhmj_gclient = null;
    public static void InitGameClient(GameClient gclient)
    {
        hhmj_gclient = gclient;
    }
    public static void PLayTile(string actionType, string index, string val)//K1,0,1
    {
        StringBuilder tempCmd = new StringBuilder(20);
        // Example: actionType "1", index "0" and val "1" produce "K1,0,1".
        tempCmd.Append('K').Append(actionType).Append(',').Append(index).Append(',').Append(val);
        hhmj_gclient.sendDataToGameClient(tempCmd.ToString());
    }

    /// <summary>
    /// 托管
    /// </summary>
    public static void TuoGuan()
    {
        hhmj_gclient.sendDataToGameClient("T");
    }

    public static void QuitTuoGuan()
    {
        hhmj_gclient.sendDataToGameClient("Q");
    }

}
