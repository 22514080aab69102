// Stand-in for the NGUI widget kit: the members the game's scripts call, as plain components.
// Not NGUI's code.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1);
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = new Color(1, 1, 1);
    public Color pressed = new Color(0.6f, 0.8f, 1);
}

public class TweenAlpha : MonoBehaviour
{
}
