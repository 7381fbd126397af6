namespace JGame.HhMjClient
{
	/// <summary>
	/// The mahjong client: the shared connection of JGame.Comm.GameClient, with the tables of this
	/// game. A room login makes the game's HhMjClient.TableWin (4 seats) or HhMjClient.TableWin_lr
	/// (2 seats, game id "lrmj").
	/// </summary>
	public class GameClient : JGame.Comm.GameClient
	{
		/// <summary>
		/// keys are the game keys saved for GAME_ID (null on the first run); they go with every hall
		/// login until the server sends new ones.
		/// </summary>
		public GameClient(string keys) : base(keys)
		{
		}

		internal override JGame.Comm.GameClient.ITable NewTable(int tablenum)
		{
			// global:: because HhMjClient alone would mean this namespace, JGame.HhMjClient.
			if (GlobalVar.Is2Seat())
			{
				return new global::HhMjClient.TableWin_lr(this, tablenum);
			}
			return new global::HhMjClient.TableWin(this, tablenum);
		}
	}
}
