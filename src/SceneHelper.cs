using UnityEngine;

public static class SceneHelper
{
	/// <summary>
	/// Puts t and everything under it on a layer: 0 hidden, 2 own hand, 3 other tiles, 4 the discard
	/// marker.
	/// </summary>
	public static void SetLayer(Transform t, int layer)
	{
		if (t == null)
		{
			return;
		}
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayer(t.GetChild(i), layer);
		}
	}
}
