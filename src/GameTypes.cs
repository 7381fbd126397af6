/*
 * Enums and delegate signatures shared by the game: tile and card kinds, tile operations, card
 * states, sound channels and tween settings. They carry values only, with no logic.
 */
using System;
using UnityEngine;

public delegate void ExeFunction ();

public enum MJColor {
	huapai,
	tong,
	tiao,
	wan,
	feng
}

 public enum MajiangOper {
    GUO = 22,
    ZUAN = 4,//钻
    BIAN = 5,//贴
    PENG = 1, //碰
    /// <summary>
    /// The ZA members are their base plus 5: PENGZA 6, MINGGANGZA 7, ANGANGZA 8. They sit just
    /// above BIAN's 5 and below HU's 9.
    /// </summary>
    PENGZA = 1 + 5, //炸弹 四张同样牌
    MINGGANG = 2,  //明杠
    MINGGANGZA = 2 + 5,
    ANGANG = 3, //暗杠
    
    ANGANGZA = 3 + 5,//炸弹
    PIZIGANG = 1 << 5,//皮子杠
    LAIZIGANG = 1 << 6,//癞子杠
    BUGANG = 1 << 7,//补杠
    /// <summary>
    /// Equals 2176, so BUGANG's 128 bit is set as well.
    /// </summary>
    BUGANG2 = 2048 + 128,//补杠
    BUHUA = 1 << 8,
    
    TINGPAI = 1 << 9,
    
    HU = 9,     // 胡牌
    HUZIMO = 10,       //自模
};

 public enum PukeColor
 {
     /// <summary>
     /// Each suit is a single bit, 256 to 2048. PukeLaizi uses bits 12 and 13, so the two enums'
     /// flags never overlap.
     /// </summary>
     None = 0,
     //梅
     Mei = (1 << 9),
     //红心
     Xin = (1 << 10),
     //方块
     Fng = (1 << 8),
     //桃
     Tao = (1 << 11)
 }

 public enum PukeLaizi
 {
     none = 0,
     commLaizi = (1 << 12),
     SpecLaizi = (1 << 13)
 }

public delegate void PaiAniEvent (String aniName);

public enum PukePut
 {
     /// <summary>
     /// Starts at 1, so a default PukePut (0) matches no member.
     /// </summary>
     Over = 1,
     Tile,
     Sector,
     Random,
     RndTile,
     RndBomb
 }

public enum PukeState
 {
     Idle,
     Anim,
     Select,
     Disabled
 }

/// <summary>
/// SoundHelper uses these values as array indexes via Enum.GetValues and (SoundType)i, so they must
/// stay 0, 1, 2… in order with no gaps.
/// </summary>
public enum SoundType { backSound, deskSound, majiangSound, effectSound, uiSound, playerSound, chatSound }

public delegate void UIAnimationEvent (GameObject ani);


namespace AnimationOrTween {
    public enum Direction {
    
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

namespace AnimationOrTween {
    public enum DisableCondition {
    
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

namespace AnimationOrTween {
    public enum EnableCondition {
    
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}

namespace AnimationOrTween {
    public enum Trigger {
    
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
    }
}
