// Stand-in for NGUI's events and controls (EventDelegate, UIEventListener, UICamera.Notify, UIButton, UIProgressBar,
// UISlider, UIInput): a click on an object reaches them as the messages OnPress and OnClick.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A call kept in a list: either a delegate given in code, or a script and the name of its method (set in a view).
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(mTarget, null); return; }
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
    }

    // Runs every delegate of the list in order; an exception is logged and the rest still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            try { del.Execute(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }
    }
}

// Per-object listener: Get adds it once, and it turns the OnClick message into its onClick delegate.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    [NonSerialized] public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

// NGUI's event camera; Notify is how it delivers an event to the scripts of an object.
public class UICamera : MonoBehaviour
{
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // Whether any script on the object has a method of that name (what a message would reach).
    internal static bool HasReceiver(GameObject go, string funcName)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == funcName) return true;
        return false;
    }
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    // The object whose sprite the button changes; its own object when not set.
    public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;

    // The sprite shown in the normal state: setting it also sets the target's sprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] protected float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Setting a different value runs onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
    // The label that shows the value, or the default text (the label's text in the view) while the value is empty.
    public UILabel label;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    [NonSerialized] string mDefaultText;
    [NonSerialized] bool mInitDone;

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    void Start() { Init(); }

    // What the player's Enter does: runs onSubmit.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (label != null) mDefaultText = label.text;
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
