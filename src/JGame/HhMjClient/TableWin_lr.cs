namespace JGame.HhMjClient
{
	/// <summary>
	/// The 2-seat table (game id "lrmj") the client makes on a room login; it passes the table
	/// messages on as the 4-seat table does.
	/// </summary>
	public class TableWin_lr : TableWin
	{
		public TableWin_lr(JGame.Comm.GameClient app, int tablenum) : base(app, tablenum)
		{
		}
	}
}
