using UnityEngine;

/// <summary>
/// The message box: a text with OK, or OK and Cancel. A click hides the box, then calls that
/// button's callback.
/// </summary>
public class UIMsgBox : MonoBehaviour
{
	private static UIMsgBox instance = null;
	private UILabel lblText;
	private GameObject btnOk;
	private GameObject btnCancel;
	private ExeFunction okFun;
	private ExeFunction cancelFun;

	void Awake()
	{
		instance = this;
		InitBox();
		gameObject.SetActiveRecursively(false);
	}

	private void InitBox()
	{
		if (lblText != null)
		{
			return;
		}
		lblText = transform.Find("Label").GetComponent<UILabel>();
		btnOk = transform.Find("btnOk").gameObject;
		btnCancel = transform.Find("btnCancel").gameObject;
		UIEventListener.Get(btnOk).onClick = OnOkClick;
		UIEventListener.Get(btnCancel).onClick = OnCancelClick;
	}

	private static UIMsgBox getInstance()
	{
		if (instance == null)
		{
			instance = new GameObject("UIMsgBox").AddComponent<UIMsgBox>();
		}
		instance.InitBox();
		return instance;
	}

	/// <summary>
	/// Text with an OK button only.
	/// </summary>
	public static void ShowMsxBox(string msg, ExeFunction onOk)
	{
		UIMsgBox box = getInstance();
		box.Show(msg, onOk, null);
		box.btnCancel.SetActiveRecursively(false);
	}

	/// <summary>
	/// Text with OK and Cancel.
	/// </summary>
	public static void ShowMsxBox(string msg, ExeFunction onOk, ExeFunction onCancel)
	{
		getInstance().Show(msg, onOk, onCancel);
	}

	private void Show(string msg, ExeFunction onOk, ExeFunction onCancel)
	{
		okFun = onOk;
		cancelFun = onCancel;
		gameObject.SetActiveRecursively(true);
		lblText.text = msg;
	}

	private void OnOkClick(GameObject go)
	{
		Close(okFun);
	}

	private void OnCancelClick(GameObject go)
	{
		Close(cancelFun);
	}

	/// <summary>
	/// Hides first, so a callback may show the box again.
	/// </summary>
	private void Close(ExeFunction fun)
	{
		okFun = null;
		cancelFun = null;
		gameObject.SetActiveRecursively(false);
		if (fun != null)
		{
			fun();
		}
	}
}
