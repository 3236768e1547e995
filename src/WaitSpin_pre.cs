/*
 * Loops a sprite-frame animation from an atlas. Start configures the AnimHandle, Update advances
 * it only between F_StartPlay and F_StopPlay, and PlayingCallBack, named to F_StartPlayAnim as the
 * callback, rewinds the frame index to repeat the later frames.
 */
using UnityEngine;

public class WaitSpin_pre : MonoBehaviour
{
    public UISprite AnimSprite;
    public UIAtlas AddGoldAtlas;

    private int m_countMax;
    private bool m_IsStartPlay=false;
    private int m_PlayMaxPic = 14;
    private int m_playSpeed = 6;
    private int m_AllMaxPic = 2;
    //飘分动画
    private AnimHandle m_AddAnim = new AnimHandle();
    void Start()
    {
        m_AddAnim.F_AddAnimAtlas(AddGoldAtlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = m_playSpeed;
    }
    void Update()
    {
        if (m_IsStartPlay)
        {
            m_AddAnim.F_Update();
        }
    }
    #region///飘分动画播放///
    public void F_StopPlay()
    {
        // Acts only while the handle reports that it is playing; it resets the frame index and the
        // wrap counter, so the next start begins at frame 0.
        if (m_AddAnim.IsPlayingAnim)
        {
            m_IsStartPlay = false;
            m_AddAnim.AnimPlayIndex = 0;
            AnimSprite.enabled = false;
            m_AddAnim.F_StopPlayAnim();
            m_countMax = 0;
        }
    }
    public void F_StartPlay()
    {
        if (!m_AddAnim.IsPlayingAnim)
        {
            m_AddAnim.F_StartPlayAnim(true, true, gameObject, "PlayingCallBack");
            AnimSprite.enabled = true;
            m_IsStartPlay = true;
        }
    }
    /// <summary>
    /// When the index has reached 14, it jumps back to 10. On the second such wrap (m_AllMaxPic is
    /// 2), it goes back to 0 and the counter restarts, so frames 10 to 14 play twice before the
    /// sequence starts over.
    /// </summary>
    private void PlayingCallBack()
    {
        if (m_AddAnim.AnimPlayIndex >= m_PlayMaxPic)
        {
            m_AddAnim.AnimPlayIndex = 10;
            m_countMax++;
            if (m_countMax >= m_AllMaxPic)
            {
                m_countMax = 0;
                m_AddAnim.AnimPlayIndex = 0;
            }
        }
    }
    #endregion//
}
