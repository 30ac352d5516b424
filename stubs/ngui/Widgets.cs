// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel,
// UIPanel) and UIAtlas: they hold their state (text, sprite, colour, alpha, size, depth) and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    // Alpha times the alpha of the rects above it.
    public float finalAlpha
    {
        get
        {
            Transform p = transform.parent;
            UIRect above = p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
            return above != null ? alpha * above.finalAlpha : alpha;
        }
    }

    // Anchors are laid out by the editor's data, which this stand-in lacks: nothing moves.
    public void UpdateAnchors() { }
    public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;
    Material mMaterial;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

    // Widgets draw nothing: no draw call, and a blank material unless one is set.
    public UIDrawCall drawCall { get { return null; } }
    public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    public Bounds CalculateBounds() { return new Bounds(Vector3.zero, new Vector3(width, height, 0f)); }

    public void MakePixelPerfect() { }
    public void ResizeCollider() { }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public Type type = Type.Simple;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    string mSpriteName = "";
    UIAtlas mAtlas;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

    // Unset (the prefab's atlas is not here), it is a blank placeholder atlas.
    public UIAtlas atlas
    {
        get { return mAtlas != null ? mAtlas : (mAtlas = Resources.Load("Atlas/Blank", typeof(UIAtlas)) as UIAtlas); }
        set { mAtlas = value; }
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    // This game's addition: places the texture at (x, y) with the given size.
    public void SetScreenRect(int x, int y, int width, int height)
    {
        SetDimensions(width, height);
        transform.localPosition = new Vector3(x, y, 0f);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize = 16;
    public int spacingX;
    public int spacingY;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public Font trueTypeFont;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public int depth;
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
}
