namespace JGame.HhMjClient
{
	/// <summary>
	/// The 4-seat table the client makes on a room login. It takes the table messages of the
	/// connection and queues them for ServerAction, which the game's frame loop reads.
	/// </summary>
	public class TableWin : JGame.Comm.GameClient.ITable
	{
		private volatile bool m_closed = false;

		public TableWin(JGame.Comm.GameClient app, int tablenum)
		{
		}

		/// <summary>
		/// The message goes on as the server sent it ("C0…", "F2…", "@D…", "#A…"); once the table
		/// is dropped nothing more is queued.
		/// </summary>
		void JGame.Comm.GameClient.ITable.OnTableMsg(string msg)
		{
			if (!m_closed)
			{
				ServerAction.addGameClientMsg(msg);
			}
		}

		void JGame.Comm.GameClient.ITable.CloseTable()
		{
			m_closed = true;
		}
	}
}
