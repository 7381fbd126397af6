namespace JGame.Comm
{
	/// <summary>
	/// Settings of the client library shared by every game.
	/// </summary>
	public class GlobalVar
	{
		/// <summary>
		/// The game being played: sent with the hall login and used as the key of the saved game
		/// keys and login data. JGame.HhMjClient.GlobalVar.InitGameID sets it.
		/// </summary>
		public static string GAME_ID;
	}
}
