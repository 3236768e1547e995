using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Atlases made at run time from textures: an image atlas per atlas name and image, holding that
/// one image, and frame atlases cut from a sprite sheet by a model atlas, cached by resource name.
/// Every entry keeps a tag, so a group of entries can be freed together.
/// </summary>
public class AtlasManager : ViewBase
{
    //atlas name/image -> image atlas
    Dictionary<string, UIAtlas> m_ImgAtlas = new Dictionary<string, UIAtlas>();
    //atlas name/image -> tag
    Dictionary<string, string> m_ImgTag = new Dictionary<string, string>();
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
        return m_ImgAtlas.ContainsKey(atlasName + "/" + img);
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
        Remove(m_AnimAtlas, m_AnimTag, resName);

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
        RemoveWhere(m_ImgAtlas, m_ImgTag, tag);
        RemoveWhere(m_AnimAtlas, m_AnimTag, tag);
    }

    void RemoveWhere(Dictionary<string, UIAtlas> atlases, Dictionary<string, string> tags, string tag)
    {
        List<string> gone = new List<string>();
        foreach (KeyValuePair<string, string> pair in tags)
        {
            if (tag == null || pair.Value == tag)
            {
                gone.Add(pair.Key);
            }
        }
        foreach (string key in gone)
        {
            Remove(atlases, tags, key);
        }
    }

    void Remove(Dictionary<string, UIAtlas> atlases, Dictionary<string, string> tags, string key)
    {
        UIAtlas atlas;
        if (atlases.TryGetValue(key, out atlas))
        {
            atlases.Remove(key);
            tags.Remove(key);
            if (atlas != null)
            {
                Destroy(atlas.gameObject);
            }
        }
    }
    #endregion

    //adds the image in an atlas of its own; an image of the same name gets the new texture
    bool AddImg(string img, Texture2D tex, string atlasName, string tag)
    {
        if (tex == null)
        {
            Debug.LogWarning("AtlasManager: no texture for image " + img);
            return false;
        }
        string key = atlasName + "/" + img;
        UIAtlas atlas;
        if (!m_ImgAtlas.TryGetValue(key, out atlas))
        {
            atlas = NewAtlas(atlasName);
            atlas.spriteMaterial = new Material(Shader.Find(m_ShaderName));
            UIAtlas.Sprite sp = new UIAtlas.Sprite();
            sp.name = img;
            atlas.spriteList.Add(sp);
            m_ImgAtlas.Add(key, atlas);
        }
        atlas.spriteMaterial.mainTexture = tex;
        atlas.spriteList[0].outer = new Rect(0f, 0f, tex.width, tex.height);
        m_ImgTag[key] = tag;
        return true;
    }

    void SetSprite(UISprite sprite, string img, string atlasName)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.atlas = m_ImgAtlas[atlasName + "/" + img];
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
