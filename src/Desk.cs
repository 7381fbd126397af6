/// <summary>
/// The table: one Player a display seat (null until the seat is filled).
/// </summary>
public class Desk
{
	public Player[] Players = new Player[4];
	public int Deskid;
}
