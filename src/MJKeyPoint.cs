/*
 * Exposes Inspector-assigned Transform arrays used as anchor points, such as AniMidPoint and
 * PlayerHandPoint for DachuAni.
 */
using UnityEngine;

public class MJKeyPoint : MonoBehaviour
{

    public Transform[] DeskInitPoint;

    public Transform[] PlayerHandPoint;

    public Transform[] PlayerDachuPoint;

    public Transform[] PlayerDaopuPoint;
	
	public Transform[] EffectPoint;
	
    public Transform[] AniMidPoint;
}
