/*
 * Spawns prefab effects at a given transform, chosen by an integer type code, and plays a matching
 * sound for most of them. Each copy is destroyed after a fixed lifetime. ShowEffect places
 * free-standing world effects for types 5 and 6. ShowEffect2d parents a copy to the transform and
 * plays its animation for types 1 to 6. Other codes do nothing.
 */
using UnityEngine;

public class EffectHelper : MonoBehaviour
{
    /// <summary>
    /// 当前牌特效
    /// </summary>
    public GameObject prfCurrPai;
    public GameObject prfZhiMo;
    public GameObject prfDianPao;
    /// <summary>
    /// 字特效牌
    /// </summary>
    public GameObject ziChiPai;
    public GameObject ziPengPai;
    public GameObject ziGangPai;
    public GameObject ziZuanPai;
    public GameObject ziBianPai;
    public GameObject ziHuPai;
    public GameObject ziHuangZhuang;
    public EffectHelper()
    { }
    void Start()
    { }
    /// <summary>
    /// Type 5 plays a sound and removes its copy after 1.5 s; type 6 is silent and lasts 10 s.
    /// </summary>
    public void ShowEffect(int type, Transform trans)
    {
        switch (type)
        {
            case 0:
                break;
            case 5:
                SoundHelper.PlaySound("effDianpao", SoundType.effectSound);
                // Spawned with identity rotation at trans's position and not parented, so it stays
                // put if trans moves.
                GameObject dianPao = Instantiate(this.prfDianPao, trans.position, Quaternion.identity) as GameObject;
                Destroy(dianPao, 1.5f);
                break;
            case 6:
                GameObject ziMo = Instantiate(this.prfZhiMo, trans.position, Quaternion.identity) as GameObject;
                Destroy(ziMo, 10.0f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Types 1 to 3 share the effChi sound and types 4 to 6 the effHu sound. Each copy follows
    /// trans as a child and is destroyed after 1 s.
    /// </summary>
    public void ShowEffect2d(int type, Transform trans)
    {
        switch (type)
        {
            case 1:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject chi = Instantiate(this.ziChiPai, trans.position, trans.rotation) as GameObject;
                // Parenting after Instantiate keeps the copy's world pose equal to trans while
                // letting it move with trans.
                chi.transform.parent = trans;
                // The prefab needs a legacy Animation component, which the animation shortcut
                // returns.
                chi.animation.Play();
                Destroy(chi, 1.0f);
                break;
            case 2:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject peng = Instantiate(this.ziPengPai, trans.position, trans.rotation) as GameObject;
                peng.transform.parent = trans;
                peng.animation.Play();
                Destroy(peng, 1.0f);
                break;
            case 3:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject gang = Instantiate(this.ziGangPai, trans.position, trans.rotation) as GameObject;
                gang.transform.parent = trans;
                gang.animation.Play();
                Destroy(gang, 1.0f);
                break;
            case 4:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject hu = Instantiate(this.ziHuPai, trans.position, trans.rotation) as GameObject;
                hu.transform.parent = trans;
                hu.animation.Play();
                Destroy(hu, 1.0f);
                break;
            case 5:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject zuan = Instantiate(this.ziZuanPai, trans.position, trans.rotation) as GameObject;
                zuan.transform.parent = trans;
                zuan.animation.Play();
                Destroy(zuan, 1.0f);
                break;
            case 6:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject bian = Instantiate(this.ziBianPai, trans.position, trans.rotation) as GameObject;
                bian.transform.parent = trans;
                bian.animation.Play();
                Destroy(bian, 1.0f);
                break;
            default:
                break;
        }
    }
}
