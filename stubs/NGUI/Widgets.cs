// Stand-in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UILabel, UISlider, UIScrollBar, UISpriteAnimation): they hold their state.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [HideInInspector][SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);
    [HideInInspector][SerializeField] Pivot mPivot = Pivot.Center;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    // Size in local units before the transform's scale.
    public virtual Vector2 relativeSize
    {
        get { return new Vector2(1f, 1f); }
    }

    public virtual void MakePixelPerfect()
    {
    }

    public void MarkAsChangedLite()
    {
    }
}

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] string mSpriteName;
    [HideInInspector][SerializeField] Type mType = Type.Simple;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    // The atlas entry named spriteName, or null.
    public UIAtlas.Sprite GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    // A simple sprite takes its pixel size as scale, as NGUI does.
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = GetAtlasSprite();
        if (sp == null || type != Type.Simple) return;
        if (sp.outer.width > 0f && sp.outer.height > 0f) transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
    }
}

public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } }
}

public class UILabel : UIWidget
{
    [HideInInspector][SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // Printed size in units of the font height: one unit per line, half a unit per character.
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                if (line.Length > longest) longest = line.Length;
            }
            return new Vector2(longest * 0.5f, lines.Length);
        }
    }
}

public class UISlider : MonoBehaviour
{
    [HideInInspector][SerializeField] float rawValue = 1f;

    public float sliderValue
    {
        get { return rawValue; }
        set { rawValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollBar : MonoBehaviour
{
    [HideInInspector][SerializeField] float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); }
    }
}

// Plays sprite frames in NGUI; here it only holds its enabled state.
public class UISpriteAnimation : MonoBehaviour
{
}
