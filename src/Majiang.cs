/*
 * Drives a single tile object built on BasePai. SetVal gives it a MajiangValue and the matching
 * texture, and Start caches named animation clips that the Show methods play. Movement, colour and
 * layer changes go through the inherited setPosition, setColor and SetLayer calls. Mouse input is
 * passed to static events shared by every tile. Start must run before Init or any Show method,
 * because those read the cached clip states.
 */
using UnityEngine;

public delegate void MajiangEvent(Majiang m);


public class Majiang : BasePai {

    /// <summary>
    /// Static, so one subscriber hears every tile. The tile itself is passed as the argument.
    /// </summary>
    public static event MajiangEvent MajiangClick;
    public static event MajiangEvent MajiangMouseIn;
    public static event MajiangEvent MajiangMouseOut;

    /// <summary>
    /// Replaced by SetVal. MajangVal exposes whatever was last set.
    /// </summary>
    private MajiangValue MJVal = new MajiangValue(string.Empty, 0);
    public MajiangValue MajangVal
    {
        get { return MJVal; }
    }

    /// <summary>
    /// Unused; a 3.6 by 3.6 square centred on the origin.
    /// </summary>
    private Rect holeArea = new Rect(-1.8f, -1.8f, 3.6f, 3.6f);

    public GameObject shaoGuang;

    /// <summary>
    /// Index 0 records the last request (1 up, 0 idle). Index 1 records which clip was actually
    /// started. The Check methods compare both.
    /// </summary>
    int[] updown_state = new int[2] { 0, 0 };

    /// <summary>
    /// Set by SetVal. SetTransparent resets it to -1.
    /// </summary>
    internal int arr_index = -1;
    internal int angang_index = -1;

    /// <summary>
    /// Written by DachuAni and read by DachuAni2 and DachuAni3, so DachuAni must come first.
    /// </summary>
    Vector3 aniMidToPos;
    AnimationState mjIdleAni;
    AnimationState mjStandAni;
    AnimationState mjStandAni1;
    AnimationState mjTurnOverAni;
    AnimationState mjNextAni;
    AnimationState mjMoveToAni;
    AnimationState mjMoveUpAni;
    AnimationState mjStandBigAni;
    AnimationState mjOverAni;

    bool isPlayTile;
    public bool IsPlayTile
    {
        get { return isPlayTile; }
        set { isPlayTile = value; }
    }

    // Use this for initialization
    void Start()
    {
        animation.Stop();
        // Looping is the default, so clips not given their own wrap mode below repeat.
        animation.wrapMode = WrapMode.Loop;
        mjIdleAni = animation["mjAni0"];
        mjStandAni = animation["mjAni1"];
        mjStandAni.speed = 2.0f;
        mjStandAni1 = animation["mjAni4"];
        mjStandAni1.speed = 2.0f;
        mjTurnOverAni = animation["mjAni2"];
        mjTurnOverAni.speed = 2.0f;
        // ClampForever holds the final pose after the clip ends instead of snapping back.
        mjTurnOverAni.wrapMode = WrapMode.ClampForever;
        mjNextAni = animation["mjAni3"];
        mjNextAni.speed = 2.0f;
        mjNextAni.wrapMode = WrapMode.ClampForever;
        mjMoveToAni = animation["mjAni5"];
        mjMoveToAni.speed = 1.0f;
        mjMoveToAni.wrapMode = WrapMode.ClampForever;
        mjMoveUpAni = animation["mjAni6"];
        mjMoveUpAni.speed = 1.0f;
        mjMoveUpAni.wrapMode = WrapMode.ClampForever;
        mjStandBigAni = animation["mjAni7"];
        mjStandBigAni.speed = 1.0f;
        mjOverAni = animation["mjAni9"];
        mjOverAni.speed = 1.0f;
        mjOverAni.wrapMode = WrapMode.ClampForever;

        // The handlers compare the name with the strings passed to setColAniEvent and
        // setMoveAniEvent in this class.
        aniOverEvent += Majiang_aniOverEvent;
        colOverEvent += Majiang_colOverEvent;
        Init();
    }

    void Majiang_colOverEvent(string aniName)
    {
        if (aniName.Equals("Hide"))
        {
            // A finished "Hide" fade (see SmoothHide) moves the tile to layer 0.
            SetLayer(0);
        }
    }

    void Majiang_aniOverEvent(string aniName)
    {
        if (aniName.Equals("Dachu"))
        {
        }
    }

    public void SetVal(int owner, int arIdx, string val)
    {
        arr_index = arIdx;
        // val must parse as a byte (0 to 255), or byte.Parse throws. For example, "12" gives 12.
        MJVal = new MajiangValue(val, byte.Parse(val));
        target.materials[0].mainTexture = ResHelper.GetMJRes(MJVal.ResKey);
        this.owner = owner;
    }

    public override void Init()
    {
        animation.Stop();
        // Resets to the looping idle clip. mjIdleAni is only set in Start.
        animation.Play(mjIdleAni.name);
        isBack = false;
        if (shaoGuang != null)
        {
            shaoGuang.SetActiveRecursively(false);
        }
        base.Init();
    }

    public void SmoothHide(float tm)
    {
        setColAniEvent("Hide");
        // Fades to grey with alpha 0 over tm seconds. The "Hide" tag then lets the colour handler
        // move it to layer 0.
        setColor(new Color(0.5f, 0.5f, 0.5f, 0.0f), tm);
    }

    /// <summary>
    /// 设置成透明牌
    /// </summary>
    public void SetTransparent()
    {
        // Re-applies the current value with owner -2 and no array index, then draws the tile at
        // half alpha.
        SetVal(-2, -1, MajangVal.MJPai);
        setAlpha(0.5f);
    }

    /**
	 * 打牌动画第1段
	 * opos = mjkp.AniMidPoint[n].position
	 * ftrans = mjkp.PlayerHandPoint[n]
	 */
    public void DachuAni(Vector3 opos, Transform ftrans, Transform ttrans, float tm)
    {
        aniMidToPos = opos;
        // Travels from 1.5 units above the hand point to ttrans over tm at 1.5 scale. The start
        // rotation comes from ftrans and the end rotation keeps the current one.
        setPosition(ftrans.position + Vector3.up * 1.5f, ttrans.position, ftrans.rotation, transform.rotation, tm);
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    /**
	 * 打牌动画第2段
	 */
    public void DachuAni2()
    {
        setMoveAniEvent("Dachu");
        // Moves to the stored midpoint in 0.2 seconds at normal scale.
        setPosition(transform.position, aniMidToPos, transform.rotation, transform.rotation, 0.2f);
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /**
	 * 打牌动画第3段
	 */
    public void DachuAni3()
    {
        setMoveAniEvent("Dachu");
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Only the height changes to the midpoint's y. x and z stay where they are.
        setPosition(transform.position, new Vector3(transform.position.x, aniMidToPos.y, transform.position.z), transform.rotation, transform.rotation, 0.2f);
    }

    public void MoveTo(Vector3 pos)
    {
        setPosition(pos);
    }

    public void MoveTo(Vector3 pos, Quaternion quat)
    {
        setPosition(pos, quat, -1f);
    }

    public void MoveTo(Vector3 pos, Quaternion quat, float tm)
    {
        setPosition(pos, quat, tm);
    }

    public void MoveTo(Vector3 fpos, Vector3 tpos, Quaternion fquat, Quaternion tquat, float tm)
    {
        setPosition(fpos, tpos, fquat, tquat, tm);
    }

    /// <summary>
    /// A player's own tile uses mjAni1 and other tiles use mjAni4, both at double speed and
    /// looping.
    /// </summary>
    public void ShowStandAni(bool isSelf)
    {
        if (isSelf)
        {
            animation.Stop();
            animation.Play(mjStandAni.name);
        }
        else
        {
            animation.Stop();
            animation.Play(mjStandAni1.name);
        }
    }

    public void ShowTurnOverAni()
    {
        animation.Stop();
        animation.Play(mjTurnOverAni.name);
    }

    public void ShowToNextAni()
    {
        animation.Stop();
        animation.Play(mjNextAni.name);
    }

    public void ShowMoveToAni(bool isup)
    {
        animation.Stop();
        // One clip serves both directions. Up plays forward from the start at speed 2, and down
        // plays backward from the end at -2. This overrides the speed of 1 set in Start.
        if (isup)
        {
            mjMoveToAni.normalizedTime = 0.0f;
            mjMoveToAni.speed = 2.0f;
        }
        else
        {
            mjMoveToAni.normalizedTime = 1.0f;
            mjMoveToAni.speed = -2.0f;
        }
        animation.Play(mjMoveToAni.name);
    }

    public void ShowUpAni()
    {
        updown_state[0] = 1;
        // Does not restart a clip already playing. Index 1 is only set when the clip really
        // starts.
        if (!animation.IsPlaying(mjMoveUpAni.name))
        {
            animation.Stop();
            animation.Play(mjMoveUpAni.name);
            updown_state[1] = 1;
        }
    }

    public void CheckToShowUpAni()
    {
        // Runs ShowUpAni unless both the request and the start are recorded. For example, after
        // ShowIdle has played idle, both flags are 0, so ShowUpAni runs.
        if (updown_state[0] == 0 || updown_state[1] == 0)
        {
            ShowUpAni();
        }
    }

    public void CheckToShowIdle()
    {
        // Either flag at 1 means the tile may still be raised.
        if (updown_state[0] == 1 || updown_state[1] == 1)
        {
            ShowIdle();
        }
    }

    public void ShowIdle()
    {
        updown_state[0] = 0;
        // Idle is not started while the stand clip (mjAni1) plays, and index 1 then keeps its old
        // value.
        if (!animation.IsPlaying(mjStandAni.name))
        {
            animation.Stop();
            animation.Play(mjIdleAni.name);
            updown_state[1] = 0;
        }
    }

    public void ShowOverAni()
    {
        animation.Stop();
        animation.CrossFade(mjOverAni.name);
        // Without a collider, Unity sends no OnMouseEnter or OnMouseExit to this tile.
        collider.enabled = false;
    }

    public void ShowStandBig()
    {
        animation.Stop();
        animation.Play(mjStandBigAni.name);
    }

    public void ShowShaoGuang()
    {
        // shaoGuang must be assigned here, unlike Init, which checks it for null.
        shaoGuang.SetActiveRecursively(true);
    }

    public void Sleep()
    {
    }

    public void WakeUp()
    {
    }

    public void SetOver()
    {
        // Only visible tiles are moved to layer 0.
        if (this.Visible)
        {
            SetLayer(0);
        }
    }

    public void SetChangeRGB(Color c)
    {
        setRGB(c);
    }

    void OnClick()
    {
        // A static event is null when nothing subscribes, so it is checked before raising.
        if (MajiangClick != null)
        {
            MajiangClick(this);
        }
    }

    void OnMouseEnter()
    {
        if (MajiangMouseIn != null)
        {
            MajiangMouseIn(this);
        }
    }

    void OnMouseExit()
    {
        if (MajiangMouseOut != null)
        {
            MajiangMouseOut(this);
        }
    }
    public void PlayerSound(string name)
    {
        // The sound is played as majiangSound at this tile's transform.
        SoundHelper.PlaySound(name, SoundType.majiangSound, transform);
    }
}
