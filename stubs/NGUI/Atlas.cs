// Stand-in for NGUI's UIAtlas: a material and a list of named sprites (a run-time sprite may carry its own texture).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        // Pixel rectangle of the sprite in the atlas texture (MakePixelPerfect takes its size).
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        // Stand-in only: the image of a sprite added at run time from its own texture.
        public Texture2D texture;
    }

    [HideInInspector][SerializeField] Material material;
    [HideInInspector][SerializeField] List<Sprite> sprites = new List<Sprite>();

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public List<Sprite> spriteList
    {
        get { return sprites; }
        set { sprites = value ?? new List<Sprite>(); }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in sprites)
        {
            if (s.name == name) return s;
        }
        return null;
    }
}
