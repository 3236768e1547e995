// Stand-in for the Unity engine's assets and built-in components: text, textures, materials, audio,
// animation, colliders, camera, asset bundles (zip files), and the Android bridge (compile only).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    internal static class Asset
    {
        // Types a file by its extension, as the engine's importer would.
        internal static Object FromBytes(string name, string ext, byte[] data)
        {
            Object o;
            switch (ext.ToLowerInvariant())
            {
                case ".png": case ".jpg": Texture2D t = new Texture2D(2, 2); t.LoadImage(data); o = t; break;
                case ".wav": case ".mp3": case ".ogg": o = new AudioClip(data); break;
                default: o = new TextAsset(System.Text.Encoding.UTF8.GetString(data)); break;
            }
            o.name = name;
            return o;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public enum TextureFormat { ETC2_RGBA8 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_Data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Keeps the image; a PNG's header gives its size.
        public bool LoadImage(byte[] data)
        {
            m_Data = data;
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                // Only a PNG header is read for the size, so a JPG keeps the 2 by 2 size it was
                // made with, unlike in Unity.
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return data != null;
        }

        /// <summary>
        /// Unity encodes the pixels as PNG, but this stub gives back the loaded bytes unchanged, so
        /// a JPG comes back as JPG data.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Data ?? new byte[0]; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it does not know, but this stub makes a shader for
        /// any name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(byte[] data)
        {
            // A WAV header gives the length; a blank clip lasts no time.
            if (data != null && data.Length >= 44 && data[0] == 'R' && data[8] == 'W')
            {
                int rate = BitConverter.ToInt32(data, 28);
                // Only a WAV header is read here, so an MP3 or OGG clip has length zero, unlike in
                // Unity.
                if (rate > 0) length = (data.Length - 44) / (float)rate;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        float m_Left;
        bool m_Playing;
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = true;
            m_Left = clip != null ? clip.length : 0f;
        }

        public void Stop() { m_Playing = false; }

        void Update()
        {
            if (!m_Playing || loop) return;
            m_Left -= Time.deltaTime;
            if (m_Left <= 0) m_Playing = false;
        }
    }

    // Plays one clip; the scene setup gives its length and the event it sends at the end.
    public class Animation : Behaviour
    {
        public float clipLength;
        public string endEventFunction;
        float m_Left;
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            m_Left = clipLength;
            return true;
        }

        void Update()
        {
            if (!isPlaying) return;
            m_Left -= Time.deltaTime;
            if (m_Left > 0) return;
            isPlaying = false;
            if (!string.IsNullOrEmpty(endEventFunction)) gameObject.SendMessage(endEventFunction, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Animator : Behaviour { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1f;

        /// <summary>
        /// Unity's main camera is the first enabled one tagged MainCamera, but this stub takes the
        /// first active camera it finds, with no tag check.
        /// </summary>
        public static Camera main { get { return EngineLoop.AllObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy); } }

        // Maps world units (the screen's centre at the origin) to pixels.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Unlike Unity, this ignores the camera's position, rect and orthographicSize, and
            // adds only half the fixed screen size.
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
        }
    }

    // A machine pack: a zip whose entries are found by name without extension.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>();

        internal static AssetBundle FromBytes(byte[] data)
        {
            try
            {
                AssetBundle b = new AssetBundle();
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.Name == "") continue;
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(ms);
                        b.m_Entries[Path.GetFileNameWithoutExtension(e.Name)] = new KeyValuePair<string, byte[]>(Path.GetExtension(e.Name), ms.ToArray());
                    }
                }
                return b;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public Object Load(string name)
        {
            KeyValuePair<string, byte[]> e;
            return m_Entries.TryGetValue(name, out e) ? Asset.FromBytes(name, e.Key, e.Value) : null;
        }

        /// <summary>
        /// The argument is ignored, and only the stored entries are cleared.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Entries.Clear(); }
    }

    // Android's Java bridge exists for the compiler only: the platform here is never Android.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android only"); }
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
