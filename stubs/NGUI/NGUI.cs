// Stand-in for the NGUI plug-in: its widgets hold what the game writes (text, sprite names, colours, sizes),
// taps reach the game only through UIEventListener (UICamera.Tap plays the finger), tweens run over frames.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public float alpha = 1f;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>No art to measure: the widget keeps its size.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
    public int spacingX;
    public bool applyGradient;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public int depth;
    public int sortingOrder;
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    /// <summary>Raised by a drag; there is no finger to drag here.</summary>
    public OnDragNotification onDragStarted;
    public OnDragNotification onMomentumMove;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIButtonScale : MonoBehaviour { }

public class UIPlaySound : MonoBehaviour { }

/// <summary>The game's way of hearing taps on a node.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    void OnClick() { if (onClick != null) onClick(gameObject); }

    internal void Tap()
    {
        OnPress(true);
        OnPress(false);
        OnClick();
    }
}

/// <summary>NGUI's input camera; here it only plays a finger's tap on a node, as the host's "click" command.</summary>
public static class UICamera
{
    /// <summary>Press, release and click on the node, as a tap; false when the node is not active, its collider is off
    /// (a touch does not hit it) or nobody listens.</summary>
    public static bool Tap(GameObject go)
    {
        UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
        if (listener == null || !go.activeInHierarchy || !Heard(go)) return false;
        listener.Tap();
        return true;
    }

    /// <summary>Does a touch reach the node: no collider, or one that is on.</summary>
    public static bool Heard(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        return collider == null || collider.enabled;
    }
}

/// <summary>Runs from its start value to its end over its duration while enabled, forward, or back after PlayReverse.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor;
    int mDirection = 1;

    public void PlayReverse()
    {
        mDirection = -1;
        enabled = true;
    }

    void Update()
    {
        mFactor = Mathf.Clamp01(mFactor + mDirection * (duration > 0f ? Time.deltaTime / duration : 1f));
        OnUpdate(mFactor);
        if (mFactor == (mDirection > 0 ? 1f : 0f)) enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = from + (to - from) * factor; }
}

/// <summary>NGUI's growable list: filled with Add, read with ToArray.</summary>
public class BetterList<T>
{
    readonly List<T> items = new List<T>();

    public int size { get { return items.Count; } }

    public void Add(T item) { items.Add(item); }

    public T[] ToArray() { return items.ToArray(); }
}
