/*
 * Plain data holders for rendering layers, per-player card arrays, and single card and mahjong
 * tile values. Pk splits a packed 16-bit card value into a colour field and a point field. It also
 * tracks a replaceable display value that keeps the original upper byte.
 */
using UnityEngine;
using System.Net.Sockets;

public class RenderInfo
{
    /// <summary>
    /// Resolved once, when the class is first used; NameToLayer gives -1 if a layer name is missing
    /// from the project's layer settings.
    /// </summary>
    public static int Layer3d = LayerMask.NameToLayer("show3d");
    public static int Layer2d = LayerMask.NameToLayer("show2d");
}

public class PlayerPKInfo
{
    public int index;
    public int paiType;
    /// <summary>
    /// Each constructor fills only one of pkArr and pkSArr, so the other stays null.
    /// </summary>
    public short[] pkArr;
    public Pk[] pkSArr;
    public PlayerPKInfo(int idx, int paiType, short[] arr)
    {
        index = idx;
        pkArr = arr;
        this.paiType = paiType;
    }
    public PlayerPKInfo(int idx, short[] arr)
    {
        index = idx;
        pkArr = arr;
    }

    public PlayerPKInfo(int idx, int paiType, Pk[] arr)
    {
        index = idx;
        pkSArr = arr;
        this.paiType = paiType;
    }
    public PlayerPKInfo(int idx, Pk[] arr)
    {
        index = idx;
        pkSArr = arr;
    }
}

public class Pk
{
    private short realVal;
    private byte pkVal;
    private PukeColor pkColor;
    private byte sindex;
    private byte _TmpValue;
    public short TmpRealValue;

    public Pk(short val, byte idx)
    {
        realVal = val;
        // Example: val 0x0305 gives colour bits 0x300 and point 5. Bits 0xE0 and 0xF000 belong to
        // neither field.
        pkColor = (PukeColor)(val & 0xF00);
        pkVal = (byte)(val & 0x1F);
        sindex = idx;

        _TmpValue = pkVal;
        TmpRealValue = realVal;
    }
    /// <summary>
    /// 0-12的视觉值点数
    /// </summary>
    public byte tmpval
    {
        get { return _TmpValue; }
        set
        {
            _TmpValue = value;
            // Keeps realVal's upper byte and replaces the lower byte with value. Example: realVal
            // 0x0305 with value 2 yields 0x0302.
            TmpRealValue = (short)((realVal & 0xFF00) | value);
        }
    }

    public short RealValue
    {
        get { return realVal; }
    }
    /// <summary>
    /// 1-13的真实牌值
    /// </summary>
    public byte PKVal
    {
        get { return pkVal; }
    }

    public PukeColor PKColor
    {
        get { return pkColor; }
    }

    public byte SIndex
    {
        get { return sindex; }
    }
}

public class MajiangValue
{
    private byte realVal;
    private byte mjcol;
    private string mjpai = string.Empty;
    private string mjval = string.Empty;
    /// <summary>
    /// val is stored as both mjval and mjpai, so MJVal, MJPai and ResKey all return it, and ResKeyN
    /// appends "n".
    /// </summary>
    public MajiangValue(string val, byte rVal)
    {
        mjval = val;
        mjpai = val;
        realVal = rVal;
    }
    public byte RealValue
    {
        get { return realVal; }
    }

    public string MJVal
    {
        get { return mjval; }
    }
    public byte MJColor
    {
        get { return mjcol; }
    }
    public string MJPai
    {
        get { return mjpai; }
    }

    public string ResKey
    {
        get { return mjval; }
    }
    public string ResKeyN
    {
        get { return ResKey + "n"; }
    }
}
