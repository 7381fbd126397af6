using UnityEngine;

/// <summary>
/// Background of the score panel.
/// </summary>
public class PanSufenBg : MonoBehaviour
{
	private bool isShowBg = false;

	public bool IsSHowBG
	{
		get
		{
			return isShowBg;
		}
		set
		{
			isShowBg = value;
			uiControl.setVisible(transform, value);
		}
	}
}
