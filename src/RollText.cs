/*
 * Shows queued texts one at a time on the attached UILabel. Each scrolls left from its start
 * position, and once its time ends the next is taken. With the queue empty, the label is hidden,
 * cleared and moved back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The system notice line: queued notices scroll past one at a time.
/// </summary>
public class RollText : MonoBehaviour
{
	public static RollText salf = null;
	private const float SHOW_TIME = 8f;		//每条显示秒数
	private const float SPEED = 40f;		//滚动速度
	private Queue<string> texts = new Queue<string>();
	private UILabel lblRoll;
	private Vector3 startPos;
	private float endTime = 0f;

	void Awake()
	{
		salf = this;
		lblRoll = GetComponent<UILabel>();
		lblRoll.text = string.Empty;
		lblRoll.enabled = false;
		startPos = transform.localPosition;
	}

	public void AddText(string text)
	{
		texts.Enqueue(text);
	}

	void Update()
	{
		if (Time.time < endTime)
		{
			// At 40 units a second for 8 seconds, each notice travels 320 units before the next
			// replaces it.
			transform.localPosition += Vector3.left * SPEED * Time.deltaTime;
		}
		else if (texts.Count > 0)
		{
			lblRoll.text = texts.Dequeue();
			lblRoll.enabled = true;
			transform.localPosition = startPos;
			endTime = Time.time + SHOW_TIME;
		}
		else if (lblRoll.enabled)
		{
			lblRoll.enabled = false;
			lblRoll.text = string.Empty;
			transform.localPosition = startPos;
		}
	}
}
