using UnityEngine;

/// <summary>
/// Spins the waiting icon while enable is set.
/// </summary>
public class btnAni : MonoBehaviour
{
	public bool enable = false;
	private const float SPEED = 360f;	//度每秒

	void Update()
	{
		if (enable)
		{
			transform.localRotation = transform.localRotation * Quaternion.AngleAxis(-SPEED * Time.deltaTime, Vector3.forward);
		}
	}
}
