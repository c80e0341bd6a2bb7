// Replacement for NGUI: the drawable widgets (UIRect, UIWidget, UISprite, UI2DSprite, UILabel), UIPanel and UIFont; they hold state only.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	/// <summary>
	/// Width and height take any value in this stub; NGUI's UIWidget raises a value below minWidth
	/// or minHeight to that minimum.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField] protected Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected FontStyle mFontStyle = FontStyle.Normal;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

// A bitmap font; labels drawn with it use its replacement when one is set.
public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
