using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// One seat's score panel (PanelPlayerScoreN/PlayerFen): nick, hand types, bids and total fan,
/// then this round's points and the total. Every panel, an empty seat's too, raises
/// AniScoreShowOver once when it has been revealed, which lets UIManage reveal the next one.
/// </summary>
public class LableEvent : MonoBehaviour
{
	public static event UIAnimationEvent AniScoreShowOver;
	public static SuanFenResult Result;

	public PlayerScore playerscore;

	private const float SCALE_TIME = 0.5f;	//赢家面板
	private const float MOVE_TIME = 0.3f;	//其他面板
	private UILabel lblNick;
	private UILabel lblFans;		//番种，一行一个
	private UILabel lblPaoFan;		//座跑提杠
	private UILabel lblZongFan;
	private UILabel lblFen;			//本局得分
	private UILabel lblZongDian;	//总得分

	void Awake()
	{
		Init();
	}

	private void InitLables()
	{
		if (lblNick != null)
		{
			return;
		}
		lblNick = transform.Find("nick").GetComponent<UILabel>();
		lblFans = transform.Find("fans").GetComponent<UILabel>();
		lblPaoFan = transform.Find("paofan").GetComponent<UILabel>();
		lblZongFan = transform.Find("zongfan").GetComponent<UILabel>();
		lblFen = transform.Find("fen").GetComponent<UILabel>();
		lblZongDian = transform.Find("zongdian").GetComponent<UILabel>();
	}

	private void SetLable(UILabel lbl, string text, bool visible)
	{
		lbl.text = text;
		lbl.enabled = visible;
	}

	/// <summary>
	/// Empties the panel for a new round.
	/// </summary>
	public void Init()
	{
		InitLables();
		playerscore = null;
		SetLable(lblNick, string.Empty, false);
		SetLable(lblFans, string.Empty, false);
		SetLable(lblPaoFan, string.Empty, false);
		SetLable(lblZongFan, string.Empty, false);
		SetLable(lblFen, string.Empty, false);
		SetLable(lblZongDian, string.Empty, false);
	}

	/// <summary>
	/// Fills the panel from a seat's score; it shows when revealed.
	/// </summary>
	public void ShowScoreLable(PlayerScore score)
	{
		Init();
		playerscore = score;
		if (!HasScore())
		{
			return;
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < score.strFans.Length; i++)
		{
			if (i > 0)
			{
				sb.Append('\n');
			}
			sb.Append(score.strFans[i].Name).Append(' ').Append(score.strFans[i].Value).Append("番");
		}
		lblNick.text = score.Nick;
		lblFans.text = sb.ToString();
		lblPaoFan.text = score.paofanStr;
		lblZongFan.text = score.JieGuo == 2 ? score.ZongFan + "番" : string.Empty;
		lblFen.text = score.Fen1 > 0 ? "+" + score.Fen1 : score.Fen1.ToString();
		lblZongDian.text = score.Fen3.ToString();
	}

	private bool HasScore()
	{
		return playerscore != null && playerscore.Nick != null && playerscore.Nick.Length > 0;
	}

	/// <summary>
	/// Reveals the winner's panel.
	/// </summary>
	public void ScaleNextLable()
	{
		ShowLable(SCALE_TIME);
	}

	/// <summary>
	/// Reveals the next panel.
	/// </summary>
	public void MoveNextLable()
	{
		ShowLable(MOVE_TIME);
	}

	private void ShowLable(float time)
	{
		InitLables();
		if (!HasScore() || !gameObject.activeInHierarchy)
		{
			ShowOver();
			return;
		}
		lblNick.enabled = true;
		lblFans.enabled = true;
		lblPaoFan.enabled = true;
		lblZongFan.enabled = true;
		StartCoroutine(ShowLableAni(time));
	}

	private IEnumerator ShowLableAni(float time)
	{
		yield return new WaitForSeconds(time);
		ShowOver();
	}

	private void ShowOver()
	{
		if (AniScoreShowOver != null)
		{
			AniScoreShowOver(gameObject);
		}
	}

	/// <summary>
	/// Shows this round's points.
	/// </summary>
	public void SHowBaseFan()
	{
		InitLables();
		if (HasScore())
		{
			lblFen.enabled = true;
		}
	}

	/// <summary>
	/// Shows the total points (and this round's, for the winner who skips SHowBaseFan).
	/// </summary>
	public void ShowLableZongDian()
	{
		InitLables();
		if (HasScore())
		{
			lblFen.enabled = true;
			lblZongDian.enabled = true;
		}
	}
}
