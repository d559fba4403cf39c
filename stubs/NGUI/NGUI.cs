// Stand-in for the NGUI widgets that the game uses (not NGUI): they keep what the scripts set,
// and a selected input field takes what is typed.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIInput : MonoBehaviour
{
	// The field last clicked; typing goes to it.
	internal static UIInput selected;
	public string text = "";

	void Update ()
	{
		if (selected != this) return;
		text = Input.Typed (text);
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
}
