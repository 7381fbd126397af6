using System;
using UnityEngine;

/// <summary>
/// The clock (HH:mm) that shares its place with the countdown bar.
/// </summary>
public class UISysTime : MonoBehaviour
{
	private static UISysTime instance = null;
	private UILabel lblTime;

	void Awake()
	{
		instance = this;
		lblTime = GetComponent<UILabel>();
		lblTime.text = DateTime.Now.ToString("HH:mm");
	}

	void Update()
	{
		if (lblTime.enabled)
		{
			lblTime.text = DateTime.Now.ToString("HH:mm");
		}
	}

	public static void ShowTime(bool show)
	{
		if (instance == null)
		{
			return;
		}
		instance.lblTime.enabled = show;
		if (show)
		{
			instance.lblTime.text = DateTime.Now.ToString("HH:mm");
		}
	}
}
