/*
 * Re-exposes the base table window here, forwarding client and table number unchanged.
 */
namespace HhMjClient
{
    class TableWin : JGame.HhMjClient.TableWin
    {
        public TableWin(JGame.Comm.GameClient app, int tablenum) : base(app, tablenum)
        {
        }
    }
}
