// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture): they hold what they would draw; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>
    /// This does nothing here; NGUI's UIWidget.MakePixelPerfect rounds the local position to whole
    /// pixels and the scale to plus or minus one.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    [SerializeField] protected string mSpriteName;
    [SerializeField] protected float mFillAmount = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public override void MakePixelPerfect()
    {
        UISpriteData sp = atlas != null ? atlas.GetSprite(mSpriteName) : null;
        if (sp != null)
        {
            SetDimensions(sp.width, sp.height);
        }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;

    public string text { get { return mText ?? ""; } set { mText = value; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        if (mTexture != null)
        {
            SetDimensions(mTexture.width, mTexture.height);
        }
    }
}
