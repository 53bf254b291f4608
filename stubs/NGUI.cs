// Stand-in for the NGUI interface kit, not a rebuild of it: the widget members the game's scripts
// use. Nothing is drawn; a tap reaches a button's OnClick by name (GameObject.SendMessage).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UISlider : MonoBehaviour
{
	public float value;
	public int numberOfSteps;
}
