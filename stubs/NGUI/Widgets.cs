// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIDrawCall,
// UIPanel, UIRoot): they keep what is set and give it back; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    // The panel's draw call that renders this widget; the stand-in renders nothing, so there is none.
    [System.NonSerialized] public UIDrawCall drawCall;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public virtual int width { get { return mWidth; } set { mWidth = value; } }

    public virtual int height { get { return mHeight; } set { mHeight = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    // How the label's rectangle follows its text: ResizeFreely sets width and height, ResizeHeight the height.
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; ProcessText(); }
    }

    public override int width { get { return mWidth; } set { mWidth = value; ProcessText(); } }

    // The size the text takes when printed with this label's font size, wrapped at its width
    // (unless it resizes freely).
    public Vector2 printedSize
    {
        get { return NGUIText.Measure(mText, mFontSize, mOverflow == Overflow.ResizeFreely ? 0 : mWidth); }
    }

    public Vector2 TextLength { get { return printedSize; } }

    // Loads this label's settings into NGUIText, which measures with them.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 0 : mWidth;
    }

    void ProcessText()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(1, Mathf.CeilToInt(size.x));
        mHeight = Mathf.Max(mFontSize, Mathf.CeilToInt(size.y));
    }
}

// One batch of widgets that a panel renders, and its place in the render queue.
public class UIDrawCall : MonoBehaviour
{
    public int renderQueue { get; set; }
}

public class UIPanel : UIRect
{
    [SerializeField] int mDepth = 0;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] float mAlpha = 1f;

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    // NGUI rebuilds the panel's draw calls here; the stand-in draws nothing, so there is nothing to rebuild.
    public void Refresh() { }
}

// Marks the top of the NGUI hierarchy; the device's `screen` prints from the objects that carry it.
public class UIRoot : MonoBehaviour
{
}
