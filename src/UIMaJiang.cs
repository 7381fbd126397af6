/*
 * Unity component for one mahjong tile: SetVal stores the tile value and owner and swaps the tile
 * texture, mouse messages are passed to static events that every tile shares, and a sweep-light
 * animation can be toggled on and off.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void UIMajiangEvent(UIMaJiang majiang);

public class UIMaJiang : BasePai
{
	public UIMajiangOper MajiangOper;
    public Animation AniShaoGuang;

    /// <summary>
    /// Holds an empty value and zero until SetVal runs.
    /// </summary>
    private MajiangValue MJVal = new MajiangValue(string.Empty,0);
	
	/// <summary>
	/// Static, so one handler receives clicks from every tile and is passed the tile that fired.
	/// </summary>
	public static event UIMajiangEvent MajiangClick;
    public static event UIMajiangEvent MajiangMouseIn;
    public static event UIMajiangEvent MajiangMouseOut;
	
	public MajiangValue MajangVal
	{
		get
		{
			return this.MJVal;
		}
	}
	
    public void SetVal(int owner,string val)
    {
        // val must parse as a byte (0–255): "17" gives 17, while "300" throws before the texture
        // or owner changes.
        this.MJVal = new MajiangValue(val, byte.Parse(val));
        this.target.material.mainTexture = ResHelper.GetMJRes(this.MJVal.ResKey);
        this.owner = owner;
    }
	
	void OnClick()
	{
		if(MajiangClick != null)
		{
			MajiangClick(this);
		}
	}

    void OnMouseEnter()
    {
        if (MajiangMouseIn != null)
        {
            MajiangMouseIn(this);
        }
    }

    void OnMouseExit()
    {
        if (MajiangMouseOut != null)
        {
            MajiangMouseOut(this);
        }
    }

    public void PlaySaoGuang()
    {
        // The object is activated before Play and stopped before being deactivated.
        AniShaoGuang.gameObject.SetActiveRecursively(true);
        AniShaoGuang.Play();
    }

    public void StopSaoGuang()
    {
        AniShaoGuang.Stop();
        AniShaoGuang.gameObject.SetActiveRecursively(false);
    }

    public void SetChangeRGB(Color c)
    {
        this.setRGB(c);
    }
}

public class UIMajiangOper
{
    public int Oper;
    public List<ushort> OperMaJiangList = new List<ushort>();
}
