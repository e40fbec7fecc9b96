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
	[SerializeField] Material mMat;
	[SerializeField] Texture mTexture;

	// As NGUI: without a material it makes one for its texture, so this is never null.
	public Material material
	{
		get { return mMat != null ? mMat : (mMat = new Material { mainTexture = mTexture }); }
		set { mMat = value; }
	}

	// As NGUI: its own texture if set, otherwise the material's (so a shared material changes every user).
	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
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
