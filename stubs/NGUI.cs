// Stand-in for the NGUI widget kit: widgets keep their colour, pivot, anchors, text and sprite
// name, and the tweens really move their value over the simulated frames. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISpriteData
{
    public string name;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;

    /// <summary>The atlas holds every sprite: the data is named after spriteName.</summary>
    public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName }; }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

/// <summary>An enabled tween plays: it moves from `from` to `to` over duration, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    int direction = 1;

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(int dir)
    {
        direction = dir;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Sample(factor);
    }

    void Update()
    {
        factor = duration > 0f ? Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f) : (direction > 0 ? 1f : 0f);
        Sample(factor);
        if (factor == (direction > 0 ? 1f : 0f)) enabled = false;
    }

    protected abstract void Sample(float f);
}

/// <summary>Moves the alpha of the widget or sprite on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        float value = from + (to - from) * f;
        var widget = gameObject.Find<UIWidget>();
        var sprite = gameObject.Find<SpriteRenderer>();
        if (widget) widget.alpha = value;
        if (sprite) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float f)
    {
        var widget = gameObject.Find<UIWidget>();
        var sprite = gameObject.Find<SpriteRenderer>();
        if (widget) widget.color = Color.Lerp(from, to, f);
        if (sprite) sprite.color = Color.Lerp(from, to, f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
