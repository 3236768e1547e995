using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Atlases made at run time from textures: one image atlas per atlas name holding a sprite per
/// image, and frame atlases cut from a sprite sheet by a model atlas, cached by resource name.
/// Every entry keeps a tag, so a group of entries can be freed together.
/// </summary>
public class AtlasManager : ViewBase
{
    //atlas name -> image atlas
    Dictionary<string, UIAtlas> m_ImgAtlas = new Dictionary<string, UIAtlas>();
    //image -> tag
    Dictionary<UIAtlas.Sprite, string> m_ImgTag = new Dictionary<UIAtlas.Sprite, string>();
    //resource name -> frame atlas
    Dictionary<string, UIAtlas> m_AnimAtlas = new Dictionary<string, UIAtlas>();
    //resource name -> tag
    Dictionary<string, string> m_AnimTag = new Dictionary<string, string>();

    const string m_ShaderName = "Unlit/Transparent Colored";

    #region Images
    /// <summary>
    /// Shows an image already in the atlas; one not yet there is loaded from Resources by its name.
    /// </summary>
    public void F_ChangeImageAtlas(UISprite sprite, string img, string atlasName, string tag)
    {
        if (!F_IsImgInResDic(img, atlasName))
        {
            Texture2D tex = Resources.Load(img) as Texture2D;
            if (!AddImg(img, tex, atlasName, tag))
            {
                return;
            }
        }
        SetSprite(sprite, img, atlasName);
    }

    /// <summary>
    /// Adds (or replaces) the image from a pack texture and shows it on the sprite.
    /// </summary>
    public void F_ChangeImageAtlasFromResPack(UISprite sprite, string img, Texture2D tex, string atlasName, string tag = "")
    {
        if (AddImg(img, tex, atlasName, tag))
        {
            SetSprite(sprite, img, atlasName);
        }
    }

    /// <summary>
    /// Same as F_ChangeImageAtlasFromResPack, for a downloaded texture (head images).
    /// </summary>
    public void F_ChangeImageFromTexture2d(UISprite sprite, Texture2D tex, string img, string atlasName, string tag)
    {
        F_ChangeImageAtlasFromResPack(sprite, img, tex, atlasName, tag);
    }

    public bool F_IsImgInResDic(string img, string atlasName)
    {
        UIAtlas atlas;
        return m_ImgAtlas.TryGetValue(atlasName, out atlas) && atlas.GetSprite(img) != null;
    }

    /// <summary>
    /// Gives the sprite's current atlas a new texture (the atlas must be set first).
    /// </summary>
    public void F_ChangeImageTexture(UISprite sprite, Texture2D tex)
    {
        if (sprite == null || sprite.atlas == null || tex == null)
        {
            Debug.LogWarning("F_ChangeImageTexture: no sprite, atlas or texture");
            return;
        }
        if (sprite.atlas.spriteMaterial == null)
        {
            sprite.atlas.spriteMaterial = new Material(Shader.Find(m_ShaderName));
        }
        sprite.atlas.spriteMaterial.mainTexture = tex;
    }
    #endregion

    #region Frames
    /// <summary>
    /// Makes a frame atlas from a sprite sheet laid out like modelAtlas and caches it by resName;
    /// null when the texture or the model is missing.
    /// </summary>
    public UIAtlas F_ChangeAnimFromTexture2d(Texture2D tex, string resName, UIAtlas modelAtlas, string tag)
    {
        if (tex == null || modelAtlas == null)
        {
            Debug.LogWarning("F_ChangeAnimFromTexture2d: no texture or model atlas for " + resName);
            return null;
        }
        RemoveAnim(resName);

        UIAtlas atlas = NewAtlas("Anim_" + resName);
        atlas.spriteMaterial = modelAtlas.spriteMaterial != null ? new Material(modelAtlas.spriteMaterial) : new Material(Shader.Find(m_ShaderName));
        atlas.spriteMaterial.mainTexture = tex;
        foreach (UIAtlas.Sprite model in modelAtlas.spriteList)
        {
            UIAtlas.Sprite frame = new UIAtlas.Sprite();
            frame.name = model.name;
            frame.outer = model.outer;
            atlas.spriteList.Add(frame);
        }

        m_AnimAtlas[resName] = atlas;
        m_AnimTag[resName] = tag;
        return atlas;
    }

    public UIAtlas F_IsResInResDic(string resName)
    {
        UIAtlas atlas;
        if (m_AnimAtlas.TryGetValue(resName, out atlas))
        {
            return atlas;
        }
        return null;
    }
    #endregion

    #region Release
    /// <summary>
    /// Frees every image and frame atlas added with this tag.
    /// </summary>
    public void F_DelResByTagetStr(string tag)
    {
        RemoveWhere(tag);
    }

    /// <summary>
    /// Frees everything (DBManager calls it on each scene load).
    /// </summary>
    public void F_RemoveAllAtlas()
    {
        RemoveWhere(null);
    }

    //a null tag frees everything
    void RemoveWhere(string tag)
    {
        foreach (UIAtlas atlas in m_ImgAtlas.Values)
        {
            atlas.spriteList.RemoveAll(s => tag == null || m_ImgTag[s] == tag);
        }
        List<UIAtlas.Sprite> goneImg = new List<UIAtlas.Sprite>();
        foreach (KeyValuePair<UIAtlas.Sprite, string> pair in m_ImgTag)
        {
            if (tag == null || pair.Value == tag)
            {
                goneImg.Add(pair.Key);
            }
        }
        foreach (UIAtlas.Sprite s in goneImg)
        {
            m_ImgTag.Remove(s);
        }

        List<string> goneAnim = new List<string>();
        foreach (KeyValuePair<string, string> pair in m_AnimTag)
        {
            if (tag == null || pair.Value == tag)
            {
                goneAnim.Add(pair.Key);
            }
        }
        foreach (string resName in goneAnim)
        {
            RemoveAnim(resName);
        }
    }

    void RemoveAnim(string resName)
    {
        UIAtlas atlas;
        if (m_AnimAtlas.TryGetValue(resName, out atlas))
        {
            m_AnimAtlas.Remove(resName);
            m_AnimTag.Remove(resName);
            if (atlas != null)
            {
                Destroy(atlas.gameObject);
            }
        }
    }
    #endregion

    //adds the image; an image of the same name gets the new texture
    bool AddImg(string img, Texture2D tex, string atlasName, string tag)
    {
        if (tex == null)
        {
            Debug.LogWarning("AtlasManager: no texture for image " + img);
            return false;
        }
        UIAtlas atlas;
        if (!m_ImgAtlas.TryGetValue(atlasName, out atlas))
        {
            atlas = NewAtlas(atlasName);
            m_ImgAtlas.Add(atlasName, atlas);
        }
        UIAtlas.Sprite sp = atlas.GetSprite(img);
        if (sp == null)
        {
            sp = new UIAtlas.Sprite();
            sp.name = img;
            atlas.spriteList.Add(sp);
        }
        sp.texture = tex;
        sp.outer = new Rect(0f, 0f, tex.width, tex.height);
        m_ImgTag[sp] = tag;
        return true;
    }

    void SetSprite(UISprite sprite, string img, string atlasName)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.atlas = m_ImgAtlas[atlasName];
        sprite.spriteName = img;
    }

    //atlases live under this object, so they survive scene loads with it
    UIAtlas NewAtlas(string name)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = transform;
        return obj.AddComponent<UIAtlas>();
    }
}
