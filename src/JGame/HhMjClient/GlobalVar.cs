namespace JGame.HhMjClient
{
	/// <summary>
	/// Game selection for the mahjong client.
	/// </summary>
	public class GlobalVar
	{
		private const string GAMEID_4SEAT = "hhmj";	//四人麻将
		private const string GAMEID_2SEAT = "lrmj";	//二人麻将

		/// <summary>
		/// Type 1 is the 2-seat game ("lrmj", the id Login looks for in the saved data); any other
		/// type is the 4-seat game.
		/// </summary>
		public static void InitGameID(int gameType)
		{
			if (gameType == 1)
			{
				JGame.Comm.GlobalVar.GAME_ID = GAMEID_2SEAT;
			}
			else
			{
				JGame.Comm.GlobalVar.GAME_ID = GAMEID_4SEAT;
			}
		}

		internal static bool Is2Seat()
		{
			return JGame.Comm.GlobalVar.GAME_ID == GAMEID_2SEAT;
		}
	}
}
