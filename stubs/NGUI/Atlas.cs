// Stand-in for NGUI's UIAtlas: a material (holding the atlas texture) and a list of named sprites.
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
