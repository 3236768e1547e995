/*
 * Plays a frame-by-frame sprite animation on one UISprite, advancing frames from Unity's per-frame
 * time. Each atlas added with F_AddAnimAtlas contributes its sprite names, sorted, and the atlases
 * together form one global frame sequence. countNowUseAtlas maps the global frame index to an
 * atlas and a position inside it. Callers set the sprite with F_SetPlayAnimObj, add atlases, call
 * F_StartPlayAnim, then call F_Update every frame; an optional target gets a SendMessage on each
 * frame step. The class also holds helpers that hide buttons and change sprite scale, position and
 * colour.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 序列帧动画播放控制
/// </summary>
public class AnimHandle
{
    UISprite m_PlaySprite;
    /// <summary>
    /// 动画帧速率
    /// </summary>
    int m_FPS = 20;
    /// <summary>
    /// 当前动画帧序号
    /// </summary>
    int m_AnimPlayIndex;

    /// <summary>
    /// Position inside the current atlas's sorted name list. countNowUseAtlas writes it as a side
    /// effect, and callers read it right after that call.
    /// </summary>
    int m_localAtlasIndex;

    /// <summary>
    /// Total frame count across all added atlases, summed from their sprite counts.
    /// </summary>
    int m_allAnimCount;
    /// <summary>
    /// 计时器
    /// </summary>
    float m_Delta;
    /// <summary>
    /// Seconds per frame. The AnimPlaySpeed setter keeps it equal to 1 / m_FPS.
    /// </summary>
    float m_AnimTime;
    /// <summary>
    /// 动画是否在播放
    /// </summary>
    bool m_isPlaying;

    bool m_isLoop;
    /// <summary>
    /// 可播放图集
    /// </summary>
    List<UIAtlas> m_allAtlas = new List<UIAtlas>();
    /// <summary>
    /// Key is the atlas's position in m_allAtlas, added as 0, 1, 2 and so on; the value is that
    /// atlas's sprite names in sorted order.
    /// </summary>
    Dictionary<int, List<string>> m_AnimPlayImg = new Dictionary<int, List<string>>();
    /// <summary>
    /// 每帧切换时回调的目标
    /// </summary>
    GameObject m_tagObj;

    /// <summary>
    /// Method name sent to m_tagObj with SendMessage on every frame step.
    /// </summary>
    string m_funName = string.Empty;

    public AnimHandle()
    {
        // Goes through the setter so m_AnimTime becomes 0.05 s; the field initializer alone would
        // leave m_AnimTime at 0.
        AnimPlaySpeed = 20;
    }
    /// <summary>
    /// 动画播放速度，值越大越快
    /// </summary>
    public int AnimPlaySpeed
    {
        get
        {
            return m_FPS;
        }
        set
        {
            m_FPS = value;
            // For example, 20 gives 0.05 s per frame. A value of 0 makes this positive infinity in
            // float arithmetic, so F_Update never advances a frame.
            m_AnimTime = 1f / m_FPS;
        }
    }

    /// <summary>
    /// 当前动画帧
    /// </summary>
    public int AnimPlayIndex
    {
        get
        {
            return m_AnimPlayIndex;
        }
        set
        {
            // Values above the total frame count wrap to 0. A value equal to the count is kept,
            // and countNowUseAtlas treats it as the end of the sequence.
            if (value > m_allAnimCount)
            {
                m_AnimPlayIndex = 0;
            }
            else
            {
                m_AnimPlayIndex = value;
            }
        }
    }

    /// <summary>
    /// 外部判断动画是否播放完成
    /// </summary>
    public bool IsPlayingAnim
    {
        get
        {
            return m_isPlaying;
        }
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    public void F_Update()
    {
        if (m_isPlaying)
        {
            m_Delta += Time.deltaTime;
            if (m_Delta >= m_AnimTime)
            {
                m_AnimPlayIndex++;
                // Subtracting keeps the leftover time for the next frame. At most one frame
                // advances per call, even when the elapsed time covers several frames.
                m_Delta -= m_AnimTime;
                // This call may reset the index to 0 when looping, or call F_StopPlayAnim at the
                // end, which clears m_isPlaying before the check below.
                int AtlasIndex = countNowUseAtlas();
                // A non-looping animation that just stopped stays on its last frame.
                if (m_isPlaying && m_allAtlas.Count > AtlasIndex)
                {
                    m_PlaySprite.atlas = m_allAtlas[AtlasIndex];
                    m_PlaySprite.spriteName = m_AnimPlayImg[AtlasIndex][m_localAtlasIndex];
                }
            
                // The callback fires on every frame step, including the step that just stopped the
                // animation.
                if (m_tagObj != null)
                {
                    m_tagObj.SendMessage(m_funName);
                }
            }
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    /// <param name="playFromHead">是否从头播放</param>
    /// <param name="isLoop">动画是否循环播放</param>
    public void F_StartPlayAnim(bool playFromHead = true, bool isLoop = false, GameObject callObj = null, string callFun = "")
    {
        m_isLoop = isLoop;
        // Passing false resumes from the current index.
        if (playFromHead)
            m_AnimPlayIndex = 0;
        // The callback target is replaced only when one is given; otherwise the previous target
        // and method name stay in effect.
        if (callObj != null)
        {
            m_tagObj = callObj;
            m_funName = callFun;
        }
        m_isPlaying = true;
        m_Delta = 0;
        // Shows the starting frame immediately instead of waiting for the first frame time to
        // pass.
        if (m_allAtlas.Count > 0 && m_PlaySprite != null)
        {
            int AtlasIndex = countNowUseAtlas();
            m_PlaySprite.atlas = m_allAtlas[AtlasIndex];
            m_PlaySprite.spriteName = m_AnimPlayImg[AtlasIndex][m_localAtlasIndex];
        }
    }
    /// <summary>
    /// 停止播放
    /// </summary>
    public void F_StopPlayAnim()
    {
        m_isPlaying = false;
        m_Delta = 0;
    }

    /// <summary>
    /// 添加动画图集(调用结果不影响功能运作，不需判断结果)
    /// </summary>
    /// <param name="AnimAtlas"></param>
    /// <returns>添加成功</returns>
    public bool F_AddAnimAtlas(UIAtlas AnimAtlas)
    {
        if (AnimAtlas != null )
        {
            List<UIAtlas.Sprite> Sprites = AnimAtlas.spriteList;
            // The new key equals the list count before the add, which keeps m_allAtlas positions
            // and dictionary keys aligned.
            int atlasIndex = m_allAtlas.Count;
            m_allAtlas.Add(AnimAtlas);
            m_AnimPlayImg.Add(atlasIndex, new List<string>());
            for (int i = 0; i < Sprites.Count; i++)
            {
                UIAtlas.Sprite sprite = Sprites[i];
                m_AnimPlayImg[atlasIndex].Add(sprite.name);
            }
            // Uses the default string comparer, so frame order follows sprite names; for example
            // "f10" sorts before "f2".
            m_AnimPlayImg[atlasIndex].Sort();

            m_allAnimCount += Sprites.Count;
            return true;
        }
        return false;
    }

    public void F_SetPlayAnimObj(UISprite obj)
    {
        m_PlaySprite = obj;
    }

    int countNowUseAtlas()
    {
        // Subtracts each atlas's size until the remaining index fits. Example: atlases of 3 and 5
        // frames with index 4 give 4-3=1 in the second atlas, so this returns key 1 with
        // m_localAtlasIndex 1.
        if (m_AnimPlayIndex < m_allAnimCount)
        {
            int allCount = m_AnimPlayIndex;

            foreach (KeyValuePair<int , List<string>> pair in m_AnimPlayImg)
            {
                if (pair.Value.Count > allCount)
                {
                    m_localAtlasIndex = allCount;
                    return pair.Key;
                }
                else
                {
                    allCount -= pair.Value.Count;
                }
            }
        }
        else if (m_isLoop)
        {
            m_AnimPlayIndex = 0;
        }
        else
        {
            F_StopPlayAnim();
        }
        // This fallback of atlas 0, frame 0 also covers the case of no atlases at all.
        m_localAtlasIndex = 0;
        return 0;
    }

    /// <summary>
    /// 操作按钮及按钮内子对象通用的来开关显示和交互
    /// </summary>
    /// <param name="BtnObj"></param>
    /// <param name="isShow"></param>
    public void F_ControlBtnHide(GameObject BtnObj, bool isShow)
    {
        if (BtnObj != null)
        {
            // BtnObj itself must carry a BoxCollider.
            BtnObj.GetComponent<BoxCollider>().enabled = isShow;
            // GetComponentsInChildren also returns components on BtnObj itself, and by default
            // only on active objects.
            UISprite[] objSprs = BtnObj.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < objSprs.Length; i++)
            {
                objSprs[i].enabled = isShow;
            }
            UILabel[] objLbls = BtnObj.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < objLbls.Length; i++)
            {
                objLbls[i].enabled = isShow;
            }
        }
    }
    /// <summary>
    /// 修改Sprite图形，比如放大，缩小，透明[WinImg]
    /// </summary>
    /// <param name="ImgSpr">需要变化的目标对象</param>
    /// <param name="scanfXPoint">宽度缩放比(10%~200%)</param>
    /// <param name="scanfYPoint">高度缩放比(10%~200%)</param>
    /// <param name="AlphaPoint">透明比</param>
    public void F_SetImgShake(UISprite ImgSpr, float scanfXPoint, float scanfYPoint, float AlphaPoint)
    {
        // Clamps alpha into the range 0..1.
        if (AlphaPoint > 1)
            AlphaPoint = 1;
        if (AlphaPoint < 0)
            AlphaPoint = 0;
        ImgSpr.color = new Color(ImgSpr.color.r, ImgSpr.color.g, ImgSpr.color.b, AlphaPoint);
        // Multiplies the current scale, so repeated calls compound. For example, two calls with
        // 0.5 leave the scale at 0.25.
        float sizeX = ImgSpr.transform.localScale.x * scanfXPoint;
        float sizeY = ImgSpr.transform.localScale.y * scanfYPoint;
        ImgSpr.transform.localScale = new Vector3(sizeX, sizeY, ImgSpr.transform.localScale.z);
    }

    /// <summary>
    /// 重设大小与位置
    /// </summary>
    /// <param name="nImgSpr"></param>
    /// <param name="nPosX"></param>
    /// <param name="nPosY"></param>
    /// <param name="nScanfXPoint"></param>
    /// <param name="nScanfYPoint"></param>
    /// <param name="nR">0~1</param>
    /// <param name="nG">0~1</param>
    /// <param name="nB">0~1</param>
    /// <param name="nA">0~1</param>
    public void F_SetImgMove(UISprite nImgSpr,float nPosX,float nPosY ,float nPosZ, float nScanfXPoint = -1, float nScanfYPoint = -1,float nR =-1,float nG= -1,float nB=-1,float nA=-1)
    {
        if (nImgSpr != null)
        {
            nImgSpr.transform.localPosition = new Vector3(nPosX, nPosY, nPosZ);
            float scanfX;
            // The default -1 means "keep the current value". Any value above -1, including 0 or
            // -0.5, is applied as given.
            if (nScanfXPoint > -1)
            {
                scanfX = nScanfXPoint;
            }
            else
            {
                scanfX = nImgSpr.transform.localScale.x;
            }
            float scanfY;
            if (nScanfYPoint > -1)
            {
                scanfY = nScanfYPoint;
            }
            else
            {
                scanfY = nImgSpr.transform.localScale.y;
            }
            nImgSpr.transform.localScale = new Vector3(scanfX, scanfY, nImgSpr.transform.localScale.z);

            float nRed;
            // Each colour channel uses the same -1 rule as scale: the default keeps the sprite's
            // current channel value.
            if (nR > -1)
                 nRed = nR;
            else
                nRed =nImgSpr.color .r;
            float nGreen;
            if (nG > -1)
                nGreen = nG;
            else
                nGreen = nImgSpr.color.g;
            float nBlue;
            if (nB > -1)
                nBlue = nB;
            else
                nBlue = nImgSpr.color.b;
            float nAlpha;
            if (nA > -1)
                nAlpha = nA;
            else
                nAlpha = nImgSpr.color.a;
            nImgSpr.color = new Color(nRed,nGreen,nBlue,nAlpha);
        }
    }    

    public void F_ReSet()
    {
        // Does nothing while playing. Speed, loop flag and the target sprite are never cleared
        // here.
        if (!m_isPlaying)
        {
            m_Delta = 0;
            m_AnimPlayImg.Clear();
            m_allAnimCount = 0;
            m_AnimPlayIndex = 0;
            m_allAtlas.Clear();
            m_localAtlasIndex = 0;
            m_tagObj = null;
            m_funName = string.Empty;
        }
    }
}
