// Stand-in for the NGUI user-interface kit: UISprite, UIRoot, UIAnchor hold the state the game sets; the start's show prints it.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		FixedSize,
	}

	public Scaling scalingStyle;
	public int manualHeight;
	public int minimumHeight;
	public int maximumHeight;
}

public class UIAnchor : MonoBehaviour
{
}
