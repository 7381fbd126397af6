using UnityEngine;
using System.Collections.Generic;

public static class ResHelper
{
	private const string MJ_RES_PATH = "majiang/";
	private static Dictionary<string, Texture> mjRes = new Dictionary<string, Texture>();

	/// <summary>
	/// Face texture of a tile code such as "34", loaded once and then kept.
	/// </summary>
	public static Texture GetMJRes(string key)
	{
		Texture tex;
		if (mjRes.TryGetValue(key, out tex) && tex != null)
		{
			return tex;
		}
		tex = Resources.Load(MJ_RES_PATH + key, typeof(Texture)) as Texture;
		mjRes[key] = tex;
		return tex;
	}
}
