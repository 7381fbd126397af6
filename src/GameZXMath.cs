/*
 * Writes integers into caller-supplied byte arrays in little-endian order, and also formats IPs
 * and left-pads strings. Each writer first checks that the value fits after dataIndex and returns
 * false without writing if it doesn't. The two-argument overloads write at offset 0.
 */
using UnityEngine;

public class GameZXMath
{
    public static bool Ushort16ToBytes(ushort value, byte[] data, int dataIndex)
    {
        int len = sizeof(ushort);
        if (data.Length < dataIndex + len)
        {
            return false;
        }
        // Byte i holds bits i*8 to i*8+7. Example: 0x1234 writes 0x34, then 0x12.
        for (int i = 0; i < len; i++)
        {
            data[dataIndex++] = (byte)((value >> (i * 8)) & 0xff);
        }
        return true;
    }

    public static bool Ushort16ToBytes(ushort value, byte[] data)
    {
        return Ushort16ToBytes(value, data, 0);
    }

    public static bool Short16ToBytes(short value, byte[] data, int dataIndex)
    {
        int len = sizeof(short);
        if (data.Length < dataIndex + len)
        {
            return false;
        }
        // A negative short is sign-extended by the shift, but masking keeps each byte correct: -2
        // writes FE FF.
        for (int i = 0; i < len; i++)
        {
            data[dataIndex++] = (byte)((value >> (i * 8)) & 0xff);
        }
        return true;
    }

    public static bool Short16ToBytes(short value, byte[] data)
    {
        return Short16ToBytes(value, data, 0);
    }

    public static bool Int32ToBytes(int value, byte[] data, int dataIndex)
    {
        int len = sizeof(int);
        if (data.Length < dataIndex + len)
        {
            return false;
        }
        for (int i = 0; i < len; i++)
        {
            data[dataIndex++] = (byte) ((value >> (i*8)) & 0xff);
        }
        return true;
    }

    public static bool Int32ToBytes(int value, byte[] data)
    {
        return Int32ToBytes(value, data, 0);
    }

    public static bool LongToBytes(long value, byte[] data, int dataIndex)
    {
        int len = sizeof(long);
        if (data.Length < dataIndex + len)
        {
            return false;
        }
        for (int i = 0; i < len; i++)
        {
            data[dataIndex++] = (byte)((value >> (i * 8)) & 0xff);
        }
        return true;
    }

    public static bool LongToBytes(long value, byte[] data)
    {
        return LongToBytes(value, data, 0);
    }

    public static string IP2String(int ip)
    {
        string s;
        byte[] barr = new byte[4];
        Int32ToBytes(ip, barr);
        s = barr[0].ToString();
        for (int i = 1; i < barr.Length; ++i)
        {
            s += "." + barr[i].ToString();
        }
        return s;
    }

    /// <summary>
    /// Prepends fill Maxlen minus str.Length times, and adds nothing if str is already that long.
    /// Example: ("7", 3, "0") gives "007". A fill longer than one char can push the result past
    /// Maxlen.
    /// </summary>
    public static string FillString(string str, int Maxlen, string fill)
    {
        string s = string.Empty;
        int len = str.Length;
        for (int i = 0; i < (Maxlen - len); i++)
        {
            s += fill;
        }
        return s + str;
    }
}
