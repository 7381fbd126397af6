// Stand-in for NGUI 2.x (not the real NGUI): widgets draw nothing and keep the values the scripts read back.
// enabled (from Behaviour) is their shown/hidden state.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
    public override string ToString() => "UISprite " + spriteName;
}

public class UIFilledSprite : UISprite { }

public class UISlicedSprite : UISprite { }

public class UILabel : UIWidget
{
    /// <summary>May carry NGUI colour markup such as "[ff9000]text[-]".</summary>
    public string text { get; set; } = "";
    public UIFont font { get; set; }
    /// <summary>Shown masked (as asterisks); text keeps the real value.</summary>
    public bool password { get; set; }
    /// <summary>This game's modified NGUI: top and bottom colour of a two-colour (gradient) text.</summary>
    public Color bColor { get; set; } = Color.white;
    public Color eColor { get; set; } = Color.white;
    /// <summary>What the label shows: the text, or asterisks for a password label.</summary>
    public string shownText => password ? new string('*', (text ?? "").Length) : text;
    public override string ToString() => "UILabel " + shownText;
}

public class UIPanel : MonoBehaviour { }

public class UIFont : MonoBehaviour { }
