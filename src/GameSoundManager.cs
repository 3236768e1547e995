/*
 * Plays one looping background track and any number of sound effects, each through an AudioSource
 * added to this object. A track change is requested with F_PlayNewBGMusic and applied on the next
 * Update by playBGMusic, where the enum value indexes BackGroundMusic and -1 stops playback. Each
 * distinct effect clip keeps its own AudioSource, which is reused when that clip plays again.
 * Every scene load stops and destroys all effect sources.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏声音控制
/// </summary>
public class GameSoundManager : ViewBase {
    //背景音乐列表(自动适应类型枚举)
    public AudioClip[] BackGroundMusic;

    //该对象不受场景切换影响
    AudioSource m_BackGroundObj = null;
    EM_BGMusic m_playingType = EM_BGMusic.None;
    float m_BackSoundVol = 1.0f;
    float m_effectSoundVol = 1.0f;
    EM_BGMusic m_ChangeType = EM_BGMusic.None;
    void Start() {
        safeUseDB();
        InitSoundSource();
        m_playingType = EM_BGMusic.None;
        m_ChangeType = EM_BGMusic.None;
    }

    //场景加载完毕事件
    void OnLevelWasLoaded(int level) {
        F_StopAllNewAudioClip(true);
    }

    //初始化声音播放
    void InitSoundSource() {
        m_BackGroundObj = (AudioSource)gameObject.AddComponent("AudioSource");
        m_BackGroundObj.volume = m_BackSoundVol; 
        m_BackGroundObj.loop = true;
    }

    public bool F_PlayNewBGMusic(EM_BGMusic musicType) {
        // Asking for the track already playing returns false and changes nothing.
        if (m_playingType == musicType)
            return false;

        m_ChangeType = musicType;
        return true;
    }

    void Update() {
        if (m_ChangeType != EM_BGMusic.None) {
            playBGMusic();
        }
    }

    bool playBGMusic() {
        if (m_BackGroundObj != null) {
            int musicIndex = (int)m_ChangeType;
            // An index that is out of range and not -1 leaves playback untouched but is still
            // recorded as the playing type.
            if (musicIndex >= 0 && musicIndex < BackGroundMusic.Length) {
                // Volume is applied only when a track changes; setting V_BGSoundVolume does not
                // affect the current track.
                m_BackGroundObj.volume = m_BackSoundVol;
                m_BackGroundObj.clip = BackGroundMusic[musicIndex];
                m_BackGroundObj.loop = true;
                m_BackGroundObj.Play();
            } else if (musicIndex == -1) {
                m_BackGroundObj.Stop();
            }
            //更新播放状态
            m_playingType = m_ChangeType;
            m_ChangeType = EM_BGMusic.None;
            return true;
        }
        Debug.LogError("背景音乐");
        return false;
    }

    //获取本地音频文件(ogg文件)
    public AudioClip F_GetLocalOggAudioClicp(string pathAndName) {
        string fullPath = string.Empty;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            fullPath = pathAndName;
        }else{
            fullPath = "file:///" + pathAndName;
        }

        Debug.LogWarning("当前本地ogg音乐路径为："+fullPath);
        WWW www = new WWW(fullPath);
        // Busy-waits on the calling thread until the load finishes.
        while (!www.isDone)
        {
        }
        return www.GetAudioClip(false);
    }

    //获取Resources内部的音频文件
    public AudioClip F_GetResAudioClip(string AudioName) {
        return Resources.Load(AudioName) as AudioClip;
    }

    //媒体管理器在界面管理的一个很重要部分就是特效声音文件播放管理
    List<AudioSource> m_TempAudioSource = new List<AudioSource>();
    /// <summary>
    /// 开启一个新的音乐播放,返回该播放器的对象
    /// </summary>
    public AudioSource F_PlayNewAudioClip(AudioClip clip, bool IsLoop = false) {
        if (clip != null)
        {
            //存在一样的clip播放, 则重新播放
            for (int i = 0; i < m_TempAudioSource.Count; i++)
            {
                //已经存在该声音
                if (m_TempAudioSource[i].clip == clip)
                {
                    m_TempAudioSource[i].clip = clip;
                    m_TempAudioSource[i].volume = m_effectSoundVol;
                    m_TempAudioSource[i].loop = IsLoop;
                    m_TempAudioSource[i].Play();
                    return m_TempAudioSource[i];
                }
            }

            AudioSource player = (AudioSource)gameObject.AddComponent("AudioSource");
            player.volume = m_effectSoundVol;
            player.loop = IsLoop;
            player.clip = clip;
            player.Play();
            m_TempAudioSource.Add(player);
            return player;
        }

        Debug.LogError("要求播放音源为空！");
        return null;
    }

    //主动将播放器清除
    public void F_StopAllNewAudioClip(bool NeedClean = true) {
        // Walks backwards; with NeedClean false the sources are only stopped and stay in the list
        // for reuse.
        for (int i = m_TempAudioSource.Count - 1; i >= 0; i--) { 
            if (m_TempAudioSource[i].isPlaying) {
                m_TempAudioSource[i].Stop();
            }
            if (NeedClean) {
                Destroy(m_TempAudioSource[i]);
            }
        }

        if (NeedClean) { 
            m_TempAudioSource.Clear();
        }
    }
    
    //获取或者设置背景声音播放大小
    public float V_BGSoundVolume {
        get { return m_BackSoundVol; }
        set { m_BackSoundVol = value; }
    }

    /// <summary>
    /// The new effect volume applies from the next F_PlayNewAudioClip call onward.
    /// </summary>
    public float V_EffSoundVolume {
        get { return m_effectSoundVol; }
        set { m_effectSoundVol = value; }
    }

    /// <summary>
    /// 外部查询某个音频是否正在播放
    /// </summary>
    public bool F_IsPlayingSoundEff(AudioClip clip) {
        if (clip != null) {
            for (int i = 0; i < m_TempAudioSource.Count; i++) {
                if (m_TempAudioSource[i].isPlaying && m_TempAudioSource[i].clip == clip) {
                    return true;
                }
            }
        }
        return false;
    }
}
