using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

public static class ZXBase
{
	/// <summary>
	/// True when input is minLen..maxLen characters long and matches pattern.
	/// </summary>
	public static bool CheckKey(string pattern, string input, int minLen, int maxLen)
	{
		if (input == null || input.Length < minLen || input.Length > maxLen)
		{
			return false;
		}
		return Regex.IsMatch(input, pattern);
	}

	/// <summary>
	/// Lower-case hex MD5 of the UTF-8 bytes of input.
	/// </summary>
	public static string getMD5String(string input)
	{
		if (input == null)
		{
			input = string.Empty;
		}
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		StringBuilder sb = new StringBuilder(32);
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// count elements of source from start; a range past the end is cut short.
	/// </summary>
	public static string[] SplitArray(string[] source, int start, int count)
	{
		if (source == null || start >= source.Length || count <= 0)
		{
			return new string[0];
		}
		if (start < 0)
		{
			start = 0;
		}
		count = Math.Min(count, source.Length - start);
		string[] result = new string[count];
		Array.Copy(source, start, result, 0, count);
		return result;
	}
}
