// Stand-in for NGUI 2.x (not the real NGUI): input, checkbox, slider, button colour, event listener,
// camera selection and NGUITools. Events arrive as Unity messages (SendMessage "OnClick" etc.).
using UnityEngine;

/// <summary>The input's text is the text of its label.</summary>
public class UIInput : MonoBehaviour
{
    /// <summary>Found on this object or a child (made as child "Label" when missing).</summary>
    public UILabel label;

    public string text
    {
        get => Label().text;
        set => Label().text = value ?? "";
    }

    void Awake() => Label();

    UILabel Label()
    {
        if (label != null) return label;
        var own = GetComponents<UILabel>();
        if (own.Length > 0) return label = own[0];
        foreach (var l in GetComponentsInChildren<UILabel>(true)) return label = l;
        return label = transform.Find("Label").GetComponent<UILabel>();
    }
}

public class UICheckbox : MonoBehaviour
{
    /// <summary>When set, the checkboxes under it are one group: checking one unchecks the others.</summary>
    public Transform radioButtonRoot;
    bool isCheckedValue;

    public bool isChecked
    {
        get => isCheckedValue;
        set
        {
            if (value == isCheckedValue) return;
            if (value && radioButtonRoot != null)
                foreach (var other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                    if (other != this && other.radioButtonRoot == radioButtonRoot && other.isChecked) other.isChecked = false;
            isCheckedValue = value;
        }
    }

    void OnClick()
    {
        if (!enabled) return;
        if (radioButtonRoot != null && isChecked) return;
        isChecked = !isChecked;
    }
}

public class UISlider : MonoBehaviour
{
    float value = 1f;
    /// <summary>0..1.</summary>
    public float sliderValue { get => value; set => this.value = Mathf.Clamp01(value); }
}

public class UIButtonColor : MonoBehaviour
{
    /// <summary>The object whose widget is tinted; defaults to this button's own object.</summary>
    public GameObject tweenTarget;

    void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }
}

/// <summary>Runs its delegates when the object receives OnClick / OnSelect / OnPress.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        var found = go.GetComponents<UIEventListener>();
        return found.Length > 0 ? found[0] : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    static GameObject selected;

    /// <summary>Setting it sends OnSelect(false) to the old object (while it is still selected),
    /// then OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get => selected;
        set
        {
            if (selected == value) return;
            if (selected != null) selected.SendMessage("OnSelect", false);
            selected = value;
            if (selected != null) selected.SendMessage("OnSelect", true);
        }
    }
}

public static class NGUITools
{
    /// <summary>Activates or deactivates the object and all its children.</summary>
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActiveRecursively(state); }
}
