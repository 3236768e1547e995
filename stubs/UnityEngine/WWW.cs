// Stand-in for the Unity engine's WWW and WWWForm: real HTTP (form POST when given a form) and file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring(7);
                while (path.StartsWith("//")) path = path.Substring(1);
                try { m_Bytes = File.ReadAllBytes(path); }
                catch (Exception e) { m_Error = e.Message; }
                m_Done = true;
                return;
            }
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                m_Error = "<url> malformed";
                m_Done = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage res = form == null ? await s_Client.GetAsync(url) : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields));
                    m_Bytes = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (Exception e)
                {
                    m_Error = e.Message;
                }
                m_Done = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(m_Bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Done && m_Error == null) m_Bundle = AssetBundle.FromBytes(m_Bytes);
                return m_Bundle;
            }
        }

        public AudioClip GetAudioClip(bool threeD) { return new AudioClip(m_Bytes); }
    }
}
