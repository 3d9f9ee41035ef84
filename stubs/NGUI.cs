// Stand-in for NGUI: the widget values that the game's scripts set, and RealTime.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UISprite : MonoBehaviour { public string spriteName; }
public class UISlider : MonoBehaviour { public float value; }

public static class RealTime
{
    // The frame's length, not scaled by Time.timeScale.
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
