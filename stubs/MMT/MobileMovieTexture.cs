// Stand-in for the MMT plug-in's MobileMovieTexture: keeps its Path, plays for PlayLength seconds once enabled, then fires onFinished.
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public delegate void OnFinished(MobileMovieTexture sender);

        public event OnFinished onFinished;

        [SerializeField] string m_path;
        // Stand-in setting: how long a movie plays.
        public float PlayLength = 1f;

        bool m_playing;
        float m_playTime;

        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        // Plays from the start, as the plug-in does when its object is enabled.
        public void Play()
        {
            m_playing = true;
            m_playTime = 0f;
        }

        public void Stop()
        {
            m_playing = false;
        }

        void OnEnable()
        {
            Play();
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (!m_playing) return;
            m_playTime += Time.deltaTime;
            if (m_playTime >= PlayLength)
            {
                m_playing = false;
                if (onFinished != null) onFinished(this);
            }
        }
    }
}
