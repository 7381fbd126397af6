/// <summary>
/// One seat's line on the score panel.
/// </summary>
public class PlayerScore
{
	public string Nick = string.Empty;
	public int Fen1;		//本局得分
	public int Fen3;		//总得分
	public Scorelable[] strFans = new Scorelable[0];	//番种
	public int JieGuo;		//2:胡牌 1:其他
	public int ZongFan;
	public int EndFan;
	public string paofanStr = string.Empty;		//座跑提杠
	public int DianPao;		//1:点炮
}
