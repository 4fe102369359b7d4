// Stand-in for NGUI, the UI kit: widgets that hold what the scripts set on them. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int width = 100;
	public int height = 100;
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public class AnchorPoint { public int absolute; }
	public string spriteName = string.Empty;
	public AnchorPoint topAnchor = new AnchorPoint();
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = string.Empty;
	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public string disabledSprite = string.Empty;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 540;
	public int manualHeight = 960;
}
