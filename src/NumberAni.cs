using UnityEngine;

/// <summary>
/// Sits on each seat's coin label (UIManage.Coin2Number).
/// </summary>
public class NumberAni : MonoBehaviour
{
}
