using System.Collections;
using UnityEngine;

/// <summary>
/// The two dice on the table: shown with their values for a while, then hidden.
/// </summary>
public class Saizi : MonoBehaviour
{
	private UISprite[] saizi = new UISprite[2];
	private int playCount = 0;

	void Awake()
	{
		InitSaizi();
	}

	private void InitSaizi()
	{
		if (saizi[0] != null)
		{
			return;
		}
		for (int i = 0; i < saizi.Length; i++)
		{
			saizi[i] = transform.Find("saizi" + (i + 1)).GetComponent<UISprite>();
			saizi[i].enabled = false;
		}
	}

	/// <summary>
	/// Shows val1 and val2 (1..6), rolled by the dealer at display seat zhuangIdx, for time seconds.
	/// </summary>
	public void Play(int zhuangIdx, int val1, int val2, float time)
	{
		InitSaizi();
		saizi[0].spriteName = "saizi" + val1;
		saizi[1].spriteName = "saizi" + val2;
		saizi[0].enabled = true;
		saizi[1].enabled = true;
		playCount++;
		StartCoroutine(HideSaizi(playCount, time));
	}

	private IEnumerator HideSaizi(int count, float time)
	{
		yield return new WaitForSeconds(time);
		// A newer roll keeps the dice up for its own time.
		if (count == playCount)
		{
			saizi[0].enabled = false;
			saizi[1].enabled = false;
		}
	}
}
