// Stand-in for NGUI (a UI asset for Unity): the widgets, panels and markers the game uses. Plain state, no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Material material;
	[SerializeField] Texture mTexture;

	// As NGUI: its own texture if set, otherwise the material's (so a shared material changes every user).
	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (material != null ? material.mainTexture : null); }
		set { mTexture = value; }
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;	// centre x, centre y, width, height
}

public class UIButton : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}
