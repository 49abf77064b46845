// Stand-in for NGUI's input controls: UIEventListener, UIButtonColor, UIButton, UIButtonScale,
// UIButtonMessage, UISlider, UIToggle and UIInput. They answer the OnClick, OnHover and OnPress
// messages that UICamera sends to the touched object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public BoolDelegate onHover;
    [NonSerialized] public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
}

/// <summary>Fades the target widget's colour to the colour of the button's state.</summary>
public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;
    [NonSerialized] UIWidget mWidget;
    [NonSerialized] Color mDefault, mFrom, mTo;
    [NonSerialized] float mTime = -1f;
    [NonSerialized] bool mHovered, mPressed;
    bool mDisabled;

    public bool isEnabled
    {
        get { return enabled && !mDisabled; }
        // This only sets a flag and recolours, so hover and press messages still arrive; NGUI's
        // UIButton turns the object's collider off or on instead, and a disabled button there
        // stops getting them.
        set
        {
            mDisabled = !value;
            SetState();
        }
    }

    void OnHover(bool isOver)
    {
        mHovered = isOver;
        SetState();
    }

    void OnPress(bool isPressed)
    {
        mPressed = isPressed;
        SetState();
    }

    void SetState()
    {
        if (mWidget == null)
        {
            // The widget and its rest colour are read on the first state change, not when the
            // component wakes as in NGUI, so a colour set on the widget after waking but before
            // the first hover or press becomes the rest colour here.
            mWidget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
            if (mWidget == null) return;
            mDefault = mWidget.color;
        }
        mFrom = mWidget.color;
        mTo = !isEnabled ? disabledColor : mPressed ? pressed : mHovered ? hover : mDefault;
        mTime = 0f;
    }

    void Update()
    {
        if (mTime < 0f || mWidget == null) return;
        mTime += Time.unscaledDeltaTime;
        float f = duration > 0f ? Mathf.Clamp01(mTime / duration) : 1f;
        mWidget.color = f < 1f ? Color.Lerp(mFrom, mTo, f) : mTo;
        if (f >= 1f) mTime = -1f;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

/// <summary>Scales the target up while hovered or pressed.</summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    [NonSerialized] Vector3 mScale;
    [NonSerialized] bool mStarted;

    void Start()
    {
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
        mStarted = true;
    }

    void OnHover(bool isOver) { Scale(isOver ? hover : Vector3.one); }
    void OnPress(bool isPressed) { Scale(isPressed ? pressed : Vector3.one); }

    void Scale(Vector3 factor)
    {
        // The scale jumps at once; NGUI's UIButtonScale tweens it over its duration, which is 0.2
        // seconds by default.
        if (mStarted && enabled) tweenTarget.localScale = Vector3.Scale(mScale, factor);
    }
}

/// <summary>Sends the function name to the target with this object when clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [NonSerialized] public OnDragFinished onDragFinished;
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            value = Mathf.Clamp01(value);
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnPress(bool isPressed) { if (!isPressed && onDragFinished != null) onDragFinished(); }
}

/// <summary>A check box; toggles of the same non-zero group act as radio buttons.</summary>
public class UIToggle : MonoBehaviour
{
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            if (value && group != 0)
                foreach (UIToggle t in FindObjectsOfType<UIToggle>().Where(t => t != this && t.group == group))
                    t.value = false;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnClick() { if (enabled) value = group == 0 ? !value : true; }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}
