// Stand-in for NGUI, the game's UI kit: widgets with alpha (UILabel, UISprite, UI2DSprite),
// UIPanel, UIButton with its onClick delegates, EventDelegate, UIGrid, UIScrollView,
// UICenterOnChild, UISlider and the tweens (TweenAlpha, TweenFill, TweenScale, TweenRotation).
// Nothing is drawn; the start prints what would be on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;

    /// <summary>The alpha with every parent's alpha applied, as NGUI draws it.</summary>
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) a *= r.alpha;
            }
            return a;
        }
    }
}

public class UIWidget : UIRect
{
    /// <summary>
    /// Here color and alpha are separate fields, so setting alpha leaves color.a as it was, whereas
    /// NGUI's widget alpha is color.a itself.
    /// </summary>
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIPanel : UIRect
{
    public Vector2 clipOffset;

    /// <summary>Anchors are not laid out here: nothing is drawn.</summary>
    public void ResetAnchors()
    {
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        callback();
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    internal EventDelegate Remap(Dictionary<Object, Object> map)
    {
        if (callback.Target is Object o && map.TryGetValue(o, out Object copy))
        {
            return new EventDelegate((Callback)System.Delegate.CreateDelegate(typeof(Callback), copy, callback.Method));
        }
        return this;
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Only the component's enabled flag counts here; NGUI's isEnabled also needs an enabled
    /// collider on the button's object.
    /// </summary>
    public bool isEnabled { get { return enabled; } }

    private void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Children per line; 0 lays them all out in one row.</summary>
    public int maxPerLine = 0;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public GameObject centeredObject;

    /// <summary>Moves the panel so that the child nearest its centre is centred, then calls onCenter.</summary>
    public void Recenter()
    {
        UIPanel panel = GetComponentInParent<UIPanel>();
        Vector3 centre = panel.clipOffset;
        Transform best = null;
        float dist = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            float d = Vector3.Distance(child.localPosition + transform.localPosition, centre);
            if (d < dist)
            {
                dist = d;
                best = child;
            }
        }
        if (best == null) return;
        Vector3 offset = best.localPosition + transform.localPosition;
        // The panel jumps into place at once in this stub; NGUI springs it there over several
        // frames before the centring settles.
        panel.transform.localPosition -= new Vector3(offset.x - centre.x, offset.y - centre.y, 0);
        panel.clipOffset = new Vector2(offset.x, offset.y);
        centeredObject = best.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>Moves a value from its start to its end over duration, after delay, on real time as NGUI does.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    float elapsed;

    protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = delay;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }

    protected void Finish()
    {
        if (duration <= 0f && delay <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < delay) return;
        float factor = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
        Sample(factor);
        if (factor >= 1f) enabled = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from, to;

    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
        // Without a UIRect on the object, this stub adds a UIWidget to hold the alpha; NGUI's
        // TweenAlpha adds no component.
        set { (GetComponent<UIRect>() ?? gameObject.AddComponent<UIWidget>()).alpha = value; }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration, delay);
        t.from = t.value;
        t.to = alpha;
        t.Finish();
        return t;
    }

    protected override void Sample(float factor) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenFill : UITweener
{
    public float from, to;

    public static TweenFill Begin(GameObject go, float duration, float fill)
    {
        TweenFill t = Begin<TweenFill>(go, duration, 0f);
        t.from = t.GetComponent<UISprite>().fillAmount;
        t.to = fill;
        t.Finish();
        return t;
    }

    protected override void Sample(float factor) { GetComponent<UISprite>().fillAmount = Mathf.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration, 0f);
        t.from = go.transform.localScale;
        t.to = scale;
        t.Finish();
        return t;
    }

    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Quaternion from, to;

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation t = Begin<TweenRotation>(go, duration, 0f);
        t.from = go.transform.localRotation;
        t.to = rot;
        t.Finish();
        return t;
    }

    protected override void Sample(float factor) { transform.localRotation = Quaternion.Lerp(from, to, factor); }
}
