// Stand-in for NGUI's input controls and event plumbing (UISlider, UICheckbox, UIInput, UIInputSaved, UIScrollBar,
// UIEventListener, UICamera), renamed NGUI*, and for the XUI button (XUIButton, namespace XUI).
// Events arrive as in NGUI, by message: the host (Player, tests) clicks an object with
// gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver) after "OnPress" true and false,
// types by setting NGUIInput.text and submits with NGUIInput.Submit().
// References that only code sets are [NonSerialized], so a blank prefab leaves them empty.
using UnityEngine;

// The scripts import namespace XUI; its button stands in the global namespace, where most of them use it.
namespace XUI { internal static class Namespace { } }

/// <summary>Runs onClick when the object is clicked; its delegate types are the ones XUIButton takes.</summary>
public class NGUIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }
}

/// <summary>The UI camera: it holds the object that has the keyboard focus (told OnSelect(false) when it loses it and
/// OnSelect(true) when it gets it); while disabled (CameraTool.Lock) it lets no input through.</summary>
public class NGUICamera : MonoBehaviour
{
    static GameObject mSelected;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>True when input may reach the UI: no UI camera in the scene, or an enabled one.</summary>
    public static bool acceptsInput
    {
        get
        {
            NGUICamera cam = FindObjectOfType<NGUICamera>();
            return cam == null || cam.enabled;
        }
    }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            if (mSelected != null) mSelected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            mSelected = value;
            if (mSelected != null) mSelected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// A button: a click runs the pre-responders (any of them may clear PreClickValid), then, if still valid, the click
/// delegates in the order they were added. A button is enabled while its collider is: a disabled one ignores clicks and presses.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class XUIButton : MonoBehaviour
{
    NGUIEventListener.VoidDelegate mClick, mPre;
    NGUIEventListener.BoolDelegate mPress;

    public bool PreClickValid = true;

    public bool active { get { return gameObject.active; } }

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && col != null && col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
        }
    }

    // A delegate the button already holds is held once.
    public void AddClickDelegate(NGUIEventListener.VoidDelegate del) { mClick -= del; mClick += del; }
    public void AddPreResponder(NGUIEventListener.VoidDelegate del) { mPre -= del; mPre += del; }
    public void AddPressDelegate(NGUIEventListener.BoolDelegate del) { mPress -= del; mPress += del; }

    public void OnClick()
    {
        if (isEnabled) Click();
    }

    /// <summary>Clicks even when disabled.</summary>
    public void ForceClick() { Click(); }

    void Click()
    {
        PreClickValid = true;
        if (mPre != null) mPre(gameObject);
        if (PreClickValid && mClick != null) mClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled && mPress != null) mPress(gameObject, isPressed);
    }

    /// <summary>Hovering only changes how the button looks; nothing is drawn here.</summary>
    void OnHover(bool isOver) { }
}

/// <summary>A check box; a click toggles it (not one its button's pre-responders refused). In a radio group (radioButtonRoot holding other check boxes) checking one unchecks the
/// others, and a checked one stays checked. A change goes to onStateChange and, as the message functionName (when the scene names
/// one), to this object and its parents.</summary>
public class NGUICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public bool startsChecked;
    public Transform radioButtonRoot;
    public OnStateChange onStateChange;
    public string functionName;
    bool mChecked;
    bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (!Radio || value || !mStarted) Set(value); }
    }

    bool Radio => radioButtonRoot != null && radioButtonRoot.GetComponentsInChildren<NGUICheckbox>(true).Length > 1;

    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        XUIButton button = GetComponent<XUIButton>();
        if (enabled && (button == null || button.PreClickValid)) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }
        if (mChecked == state) return;
        if (Radio && state)
        {
            foreach (NGUICheckbox cb in radioButtonRoot.GetComponentsInChildren<NGUICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        if (onStateChange != null) onStateChange(mChecked);
        if (!string.IsNullOrEmpty(functionName)) gameObject.SendMessageUpwards(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A progress bar: the value (0..1) scales the foreground sprite along x from its full size.</summary>
public class NGUISlider : MonoBehaviour
{
    [SerializeField] NGUISprite mForeground;
    [SerializeField] float rawValue = 1f;
    Vector3 mFullSize;
    bool mInit;

    public Transform foreground
    {
        get { return mForeground != null ? mForeground.transform : null; }
        set { mForeground = value != null ? value.GetComponent<NGUISprite>() : null; mInit = false; }
    }

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            rawValue = Mathf.Clamp01(value);
            if (foreground == null) return;
            if (!mInit) { mInit = true; mFullSize = foreground.localScale; }
            foreground.localScale = new Vector3(mFullSize.x * rawValue, mFullSize.y, mFullSize.z);
        }
    }
}

public class NGUIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(NGUIScrollBar sb);

    public OnScrollBarChange onChange;
    [SerializeField] float mScroll;

    /// <summary>Scroll position 0..1; a change is reported to onChange.</summary>
    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mScroll) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }
}

/// <summary>A text field. Submit() sends the text to onSubmit and, as the message functionName, to eventReceiver or, without one, to this object and its parents.</summary>
public class NGUIInput : MonoBehaviour
{
    public delegate void OnSubmit(string inputString);

    public int maxChars;
    [System.NonSerialized] public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;
    [SerializeField] protected string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            string s = value ?? "";
            mText = maxChars > 0 && s.Length > maxChars ? s.Substring(0, maxChars) : s;
            NGUILabel label = GetComponentInChildren<NGUILabel>(); // the input's label shows its text
            if (label != null) label.text = mText;
        }
    }

    public void Submit()
    {
        if (onSubmit != null) onSubmit(mText);
        if (string.IsNullOrEmpty(functionName)) return;
        if (eventReceiver != null) eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        else gameObject.SendMessageUpwards(functionName, mText, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A text field kept in PlayerPrefs under playerPrefsField (the object's name when empty): read at Start, written by Save().</summary>
public class NGUIInputSaved : NGUIInput
{
    public string playerPrefsField;

    string key { get { return string.IsNullOrEmpty(playerPrefsField) ? gameObject.name : playerPrefsField; } }

    void Start()
    {
        if (PlayerPrefs.HasKey(key)) text = PlayerPrefs.GetString(key);
    }

    public void Save()
    {
        PlayerPrefs.SetString(key, text);
    }
}
