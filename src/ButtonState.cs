/*
 * On each mouse press, switches a UISprite between its starting sprite name and that name with
 * "_on" appended. The first press selects the "_on" sprite.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour {
    string spriteName;
    string spriteNameOn;
    bool active;
    UISprite spr;

	// Use this for initialization
	void Start () {
        spr = GetComponent<UISprite>();
        spriteName = spr.spriteName;
        spriteNameOn = spriteName + "_on";
	}
	
    void OnMouseDown()
    {
        if (active)
        {
            spr.spriteName = spriteName;
            active = false;
        }
        else
        {
            spr.spriteName = spriteNameOn;
            active = true;
        }
    }
}
