// Stand-in for NGUI's UIAtlas and UISpriteData: there is no art, so every named sprite is a 100x100 placeholder.
using UnityEngine;

public class UISpriteData
{
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        return new UISpriteData { width = 100, height = 100 };
    }
}
