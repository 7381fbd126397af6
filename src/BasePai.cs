/*
 * Animates a piece's first material colour and its transform toward targets, advancing both each
 * frame in Update. Subclasses set targets through the setColor and setPosition overloads: a
 * positive time starts an animation, and zero or less applies the value at once. A name registered
 * with setMoveAniEvent or setColAniEvent is passed to aniOverEvent or colOverEvent when that
 * animation finishes or when another name replaces it. Selection jumps between two stored
 * positions, and SetLayer ties collider and visibility to the layer number.
 */
using UnityEngine;

public class BasePai : MonoBehaviour
{
    public Renderer target;
    public bool isBack;//背面

    protected int owner = -1;

    /// <summary>
    /// Names passed to aniOverEvent and colOverEvent when the matching animation ends; an empty
    /// string means nothing is pending.
    /// </summary>
    private string moveAniName = string.Empty;
    private string colAniName = string.Empty;
    private Quaternion origQuat;

    #region //颜色动画

    private bool flgColorAni;
    private Color fromColor;
    private Color toColor;
    private float exChangeColorTime = 0f;
    private float psChangeColorTime = 0f;
    private Color currColor = Color.white;
    /// <summary>
    /// Baseline colour that setColor() restores; setAlpha and setRGB take their alpha from it.
    /// </summary>
    private Color normalColor = Color.white;

    protected event PaiAniEvent aniOverEvent;

    protected event PaiAniEvent colOverEvent;

    #endregion

    #region //移动动画

    private bool flgMoveAni;
    private Vector3 fromPos;
    private Vector3 toPos;
    private Quaternion fromQuat;
    private Quaternion toQuat;
    private float exMoveTime;
    private float psMoveTime;
    private Vector3 posUnSelect;
    private Vector3 posSelected;
    protected Vector3 PosUnSelect
    {
        set { posUnSelect = value; }
    }
    protected Vector3 PosSelected
    {
        set { posSelected = value; }
    }
    #endregion


    private bool bselected;
    /// <summary>
    /// The setter jumps straight to posSelected or posUnSelect without animating, so subclasses
    /// must fill both before toggling; unset, they are the zero vector.
    /// </summary>
    public bool Selected
    {
        get
        {
            return bselected;
        }
        set
        {
            bselected = value;
            if (value)
            {
                setPosition(posSelected);
            }
            else
            {
                setPosition(posUnSelect);
            }
        }
    }

    protected Color NormalColor
    {
        set { normalColor = value; }
    }

    private int currLayer;

    public bool Visible
    {
        // Only layer 0 counts as hidden.
        get { return currLayer == 0 ? false : true; }
    }

    public int Owner
    {
        get { return owner; }
    }

    /// <summary>
    /// Layer 2 enables the collider and 0 disables it; any other layer keeps the collider as it
    /// was.
    /// </summary>
    public void SetLayer(int layer)
    {
        currLayer = layer;
        if (layer == 2)
        {
            collider.enabled = true;
        }
        else if (layer == 0)
        {
            collider.enabled = false;
        }
        SceneHelper.SetLayer(transform, layer);
    }

    void Update()
    {
        updateColor();
        updatePos();
    }

    void updateColor()
    {
        if (flgColorAni)
        {
            psChangeColorTime += Time.deltaTime;
            // Lerp clamps its factor to 1, so overshooting on the last frame still lands exactly
            // on toColor.
            currColor = Color.Lerp(fromColor, toColor, psChangeColorTime / exChangeColorTime);
            target.materials[0].color = currColor;
            // The pending name is cleared after firing, so each one is reported once.
            if (psChangeColorTime > exChangeColorTime)
            {
                if (!colAniName.Equals(string.Empty))
                {
                    colOverEvent(colAniName);
                    colAniName = string.Empty;
                }
                psChangeColorTime = 0f;
                flgColorAni = false;
            }
        }
    }

    void updatePos()
    {
        if (flgMoveAni)
        {
            // Eased timing: progress runs at triple speed until a third of the duration, at normal
            // speed until four fifths, then at one-third speed. Example: with exMoveTime 0.9,
            // progress reaches 0.3 after 0.1 s and 0.72 after 0.52 s, and the move ends after
            // about 1.06 s.
            if (psMoveTime < exMoveTime / 3f)
            {
                psMoveTime += Time.deltaTime * 3.0f;
            }
            else if (psMoveTime < exMoveTime * 4.0f / 5.0f)
            {
                psMoveTime += Time.deltaTime;
            }
            else
            {
                psMoveTime += Time.deltaTime / 3.0f;
            }

            transform.rotation = (Quaternion.Slerp(fromQuat, toQuat, psMoveTime / exMoveTime));
            transform.position = (Vector3.Lerp(fromPos, toPos, psMoveTime / exMoveTime));

            // Ending is checked after the clamped pose is applied, so the object sits exactly at
            // toPos and toQuat when the event fires.
            if (psMoveTime > exMoveTime)
            {
                if (!moveAniName.Equals(string.Empty))
                {
                    aniOverEvent(moveAniName);
                    moveAniName = string.Empty;
                }
                flgMoveAni = false;
                psMoveTime = 0;
            }
        }
    }

    #region 设置颜色和透明度

    /// <summary>
    /// A positive time animates from fcol to tcol. Otherwise tcol is applied at once and any
    /// running colour animation stops, but a pending colAniName stays until the next finish or
    /// replacement.
    /// </summary>
    protected void setColor(Color fcol, Color tcol, float time)
    {
        if (time > 0f)
        {
            fromColor = fcol;
            toColor = tcol;
            exChangeColorTime = time;
            psChangeColorTime = 0f;
            flgColorAni = true;
        }
        else
        {
            currColor = tcol;
            target.materials[0].color = currColor;
            flgColorAni = false;
        }
    }

    /// <summary>
    /// Changes normalColor's alpha for later setColor() calls and immediately applies the normal
    /// RGB with that alpha.
    /// </summary>
    protected void setAlpha(float a)
    {
        normalColor.a = a;
        Color c = new Color(normalColor.r, normalColor.g, normalColor.b, a);
        setColor(currColor, c, -1.0f);
    }

    /// <summary>
    /// Applies c's RGB at once while keeping normalColor's alpha; normalColor itself is left
    /// unchanged.
    /// </summary>
    protected void setRGB(Color c)
    {
        Color nc = new Color(c.r, c.g, c.b, normalColor.a);
        setColor(currColor, nc, -1.0f);
    }

    protected void setColor(Color tcol, float time)
    {
        setColor(currColor, tcol, time);
    }

    protected void setColor(Color tcol)
    {
        setColor(currColor, tcol, -1f);
    }

    protected void setColor()
    {
        setColor(currColor, normalColor, -1f);
    }

    #endregion

    #region 设置位置和角度
    /// <summary>
    /// A positive time starts an eased move and rotation. Otherwise the pose is set at once, which
    /// stops a running move without firing moveAniName.
    /// </summary>
    protected void setPosition(Vector3 fpos, Vector3 tpos, Quaternion fquat, Quaternion tquat, float time)
    {
        if (time > 0f)
        {
            fromPos = fpos;
            toPos = tpos;
            fromQuat = fquat;
            toQuat = tquat;
            exMoveTime = time;
            psMoveTime = 0f;
            flgMoveAni = true;
        }
        else
        {
            transform.position = tpos;
            transform.rotation = tquat;
            flgMoveAni = false;
        }
    }

    protected void setPosition(Vector3 tpos, Quaternion tquat, float time)
    {
        Vector3 fpos = transform.position;
        Quaternion fquat = transform.rotation;

        setPosition(fpos, tpos, fquat, tquat, time);
    }

    protected void setPosition(Vector3 tpos, float time)
    {
        Vector3 fpos = transform.position;
        Quaternion fquat = transform.rotation;
        setPosition(fpos, tpos, fquat, fquat, time);
    }

    protected void setPosition(Quaternion tquat, float time)
    {
        Vector3 tpos = transform.position;
        Quaternion fquat = transform.rotation;

        setPosition(tpos, tpos, fquat, tquat, time);
    }

    protected void setPosition(Vector3 tpos)
    {
        Vector3 fpos = transform.position;
        Quaternion fquat = transform.rotation;
        setPosition(fpos, tpos, fquat, fquat, -1.0f);
    }

    #endregion

    #region 设置事件
    /// <summary>
    /// A name still pending is reported before being replaced, so no registered name is lost.
    /// </summary>
    protected void setMoveAniEvent(string name)
    {
        if (!moveAniName.Equals(string.Empty))
        {
            aniOverEvent(moveAniName);
        }
        moveAniName = name;
    }

    protected void setColAniEvent(string name)
    {
        if (!colAniName.Equals(string.Empty))
        {
            colOverEvent(colAniName);
        }
        colAniName = name;
    }
    #endregion

    /// <summary>
    /// Resets owner, colour and selection and stops both animations, dropping their pending events unfired.
    /// </summary>
    public virtual void Init()
    {
        owner = -1;
        normalColor = Color.white;
        currColor = normalColor;
        bselected = false;
        target.materials[0].color = currColor;
        flgColorAni = false;
        flgMoveAni = false;
        moveAniName = string.Empty;
        colAniName = string.Empty;
    }
}
