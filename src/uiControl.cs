using UnityEngine;

/// <summary>
/// Base of the game's UI scripts.
/// </summary>
public class uiControl : MonoBehaviour
{
	/// <summary>
	/// Shows or hides every widget under t by its enabled flag; the objects stay active, so scripts
	/// on them keep running. A null transform is ignored.
	/// </summary>
	public static void setVisible(Transform t, bool visible)
	{
		if (t == null)
		{
			return;
		}
		UIWidget[] widgets = t.gameObject.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].enabled = visible;
		}
	}
}
