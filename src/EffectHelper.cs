using UnityEngine;

/// <summary>
/// Spawns short-lived action effects with their sounds. Every spawned object is destroyed on a
/// timer, so the caller never has to clean it up.
/// </summary>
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
    /// Only types 5 and 6 spawn anything; type 5 plays a sound and lasts 1.5 s, type 6 is silent
    /// and lasts 10 s. Other types do nothing.
    /// </summary>
    public void ShowEffect(int type, Transform trans)
    {
        switch (type)
        {
            case 0:
                break;
            case 5:
                SoundHelper.PlaySound("effDianpao", SoundType.effectSound);
                GameObject prf1 = Instantiate(this.prfDianPao, trans.position, Quaternion.identity) as GameObject;
                Destroy(prf1, 1.5f);
                break;
            case 6:
                GameObject prf2 = Instantiate(this.prfZhiMo, trans.position, Quaternion.identity) as GameObject;
                Destroy(prf2, 10.0f);
                break;
            default:
                break;
        }
    }

    public void ShowEffect2d(int type, Transform trans)
    {
        // Types 1 to 3 share the effChi sound and types 4 to 6 share effHu. Each word effect is
        // parented to trans so it moves with it, and is removed after 1 s.
        switch (type)
        {
            case 1:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject prf1 = Instantiate(this.ziChiPai, trans.position, trans.rotation) as GameObject;
                prf1.transform.parent = trans;
                prf1.animation.Play();
                Destroy(prf1, 1.0f);
                break;
            case 2:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject prf2 = Instantiate(this.ziPengPai, trans.position, trans.rotation) as GameObject;
                prf2.transform.parent = trans;
                prf2.animation.Play();
                Destroy(prf2, 1.0f);
                break;
            case 3:
                SoundHelper.PlaySound("effChi", SoundType.effectSound);
                GameObject prf3 = Instantiate(this.ziGangPai, trans.position, trans.rotation) as GameObject;
                prf3.transform.parent = trans;
                prf3.animation.Play();
                Destroy(prf3, 1.0f);
                break;
            case 4:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject prf5 = Instantiate(this.ziHuPai, trans.position, trans.rotation) as GameObject;
                prf5.transform.parent = trans;
                prf5.animation.Play();
                Destroy(prf5, 1.0f);
                break;
            // Type 5 uses ziZuanPai and type 6 uses ziBianPai, so the prefab variable names do not
            // follow type order.
            case 5:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject prf4 = Instantiate(this.ziZuanPai, trans.position, trans.rotation) as GameObject;
                prf4.transform.parent = trans;
                prf4.animation.Play();
                Destroy(prf4, 1.0f);
                break;
            case 6:
                SoundHelper.PlaySound("effHu", SoundType.effectSound);
                GameObject prf6 = Instantiate(this.ziBianPai, trans.position, trans.rotation) as GameObject;
                prf6.transform.parent = trans;
                prf6.animation.Play();
                Destroy(prf6, 1.0f);
                break;
            default:
                break;
        }
    }
}
