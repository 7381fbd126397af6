/// <summary>
/// End-of-round result: a score for each display seat and the order the score panels show in.
/// </summary>
public class SuanFenResult
{
	public PlayerScore[] playerScore;
	public int[] ShowOrderIndex = new int[4];
}
