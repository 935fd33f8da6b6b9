/*
 * Sets the attached UISprite's width to Util.Width plus 4 minus widthOff, in both Awake and Start,
 * including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class FullWidth : MonoBehaviour {

    public int widthOff = 0; //宽度偏移量

	// Use this for initialization
	void Awake () {
        SetWidth();
	}

    void Start()
    {
        SetWidth();
    }

    void SetWidth()
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.width = Util.Width + 4 - widthOff;
    }
}
