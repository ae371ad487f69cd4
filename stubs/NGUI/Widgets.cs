// Stand-in for NGUI 2.x widgets, panel, root and font: they hold the state the game sets; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public UIFont font;
	public Effect effectStyle = Effect.None;
	public Color effectColor = new Color(0f, 0f, 0f, 1f);
	public Vector2 effectDistance = new Vector2(1f, 1f);
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UITiledSprite : UISlicedSprite { }

public class UIFilledSprite : UISprite
{
	/// <summary>The shown part of the sprite, 0 to 1.</summary>
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	/// <summary>Multiplies the alpha of the panel's widgets.</summary>
	public float alpha = 1f;
	public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
	/// <summary>UI units per screen pixel; the root is pixel-perfect.</summary>
	public float pixelSizeAdjustment { get { return 1f; } }
}
