/*
 * Runs a match-the-same mini game. Boxes are built from RedoubleDB's current game data, and each
 * pick asks RedoubleDB for a score and shows the image assigned to that score, so equal scores
 * look alike. A pick locks input for one second; then, if the score had appeared before, every box
 * holding it flashes and a match sound plays. When the pick count passes V_StopGameStepNum, all
 * boxes get F_GameEnd and one second later miniGameEnd is raised. Two optional light sprites swing
 * back and forth the whole time.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeleceSameMgr : ViewBase {
    public GameObject SelSameBoxPre;
    
    public AudioClip m_MatchTwo;
    public AudioClip m_MatchSec;
    public UISprite LightLeft;
    public UISprite LightRight;

    private int m_ShowItemNum;
    private int m_OpenTime;
    private bool m_isCanEndGame;
    private RedoubleDB.SelectLimtMiniGame m_GameInfo;
    private float m_waitCount;
    private float m_LeftLightSpeed;
    private float m_RightLightSpeed;
    private bool m_ifLight;
    /// <summary>
    /// Maps a score to an image name. It is filled lazily by GetScoreImgName, and each new score
    /// takes an image out of ContentImgList.
    /// </summary>
    private Dictionary<int, string> m_scoreImg = new Dictionary<int, string>();
    private bool m_isCanSelOther = true;
    private float m_waitMax = 1.0f;
    private List<SelectSameItem_pre> m_canSelBox = new List<SelectSameItem_pre>();
    /// <summary>
    /// -1 means the last pick showed a score not seen before; otherwise it holds the repeated score
    /// to flash.
    /// </summary>
    private int m_NeedFlashSameScore = -1;

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        
        m_GameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos;
        if (m_GameInfo != null)
        {
            m_ShowItemNum = m_GameInfo.ContentInfo.Count;
            GetCanShowBox();
            //闪光笔动画
            if (m_GameInfo.LightLeft != string.Empty)
            {
                InitLight();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_isCanSelOther)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_waitCount = 0;
                m_isCanSelOther = true;
                // For example, with V_StopGameStepNum 3, picks 1 to 3 can flash and play
                // m_MatchTwo, while the fourth sets m_OpenTime to 4 and takes the end branch,
                // which plays m_MatchSec instead.
                m_OpenTime++;
                //是否闪现相同的值
                if (m_NeedFlashSameScore != -1) {
                    for (int a = 0; a < m_canSelBox.Count;a++ )
                    {
                        m_canSelBox[a].F_SameScoreFlash(m_NeedFlashSameScore);
                    }
                    if (m_OpenTime <= m_ControlMgr.m_DBMgr.m_RedoubleDB.V_StopGameStepNum)
                        PlaySelectSameEff(false);
                }
                
                if (m_OpenTime > m_ControlMgr.m_DBMgr.m_RedoubleDB.V_StopGameStepNum)
                {
                    m_isCanEndGame = true;
                    // The end sound plays whether or not this last pick matched.
                    PlaySelectSameEff(true);
                    for (int a = 0; a < m_canSelBox.Count;a++)
                    {
                        m_canSelBox[a].F_GameEnd();
                    }
                }
            }
        }

        if (m_isCanEndGame)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_waitCount = 0;
                // Cleared after the event, so the boxes it opens still take the end branch of
                // askOpenOther.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
                m_isCanEndGame = false;
            }
        }
        if (m_ifLight) {
            //两光笔旋转
            if (LightLeft.transform.localEulerAngles.z > 50 && LightLeft.transform.localEulerAngles.z < 180) { m_LeftLightSpeed = -m_LeftLightSpeed; }
            if (LightLeft.transform.localEulerAngles.z < 330 && LightLeft.transform.localEulerAngles.z > 180) { m_LeftLightSpeed = -m_LeftLightSpeed; }
            LightLeft.transform.RotateAround(LightLeft.transform.position, Vector3.forward, m_LeftLightSpeed * Time.deltaTime);

            // Same for the right light, between 310 (-50) and 30.
            if (LightRight.transform.localEulerAngles.z > 30 && LightRight.transform.localEulerAngles.z < 180) { m_RightLightSpeed = -m_RightLightSpeed; }
            if (LightRight.transform.localEulerAngles.z < 310 && LightRight.transform.localEulerAngles.z > 180) { m_RightLightSpeed = -m_RightLightSpeed; }
            LightRight.transform.RotateAround(LightRight.transform.position, Vector3.forward, m_RightLightSpeed * Time.deltaTime);
        }
    }

    private void InitLight() {
        LightLeft.gameObject.SetActive(true);
        LightRight.gameObject.SetActive(true);
        m_ifLight = true;
        string packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D tempTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, m_GameInfo.LightLeft);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(LightLeft, m_GameInfo.LightLeft, tempTexture, "AllPngWH", string.Empty);
        LightLeft.MakePixelPerfect();
        
        tempTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, m_GameInfo.LightRight);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(LightRight, m_GameInfo.LightRight, tempTexture, "AllPngWH", string.Empty);
        LightRight.MakePixelPerfect();

        // Degrees per second, chosen once between 10 and 15.
        m_LeftLightSpeed = Random.Range(10f, 15f);
        m_RightLightSpeed = Random.Range(10f, 15f);
    }

    private void GetCanShowBox()
    {
        for (int a = 0; a < m_ShowItemNum; a++)
        {
            CreateBox(a);
        }
    }

    private string GetCoverImgName(int i)
    {
       return m_GameInfo.CovertImgList[i];
    }

    private string GetScoreImgName(int score)
    {
        // A repeated score reuses its image and marks that score for flashing after the wait.
        if (m_scoreImg.ContainsKey(score))
        {
            m_NeedFlashSameScore = score;
            return m_scoreImg[score];
        }
        else
        {
            // Random.Range(int, int) excludes the upper bound, giving 0 to 99; with 5 images left,
            // 47 % 5 picks index 2. ContentImgList must still hold an image for each new score,
            // since % 0 throws DivideByZeroException.
            int rand = Random.Range(0, 100);
            rand = rand % m_GameInfo.ContentImgList.Count;
            m_scoreImg.Add(score, m_GameInfo.ContentImgList[rand]);
            // Removing the image keeps two different scores from sharing one.
            m_GameInfo.ContentImgList.RemoveAt(rand);
            m_NeedFlashSameScore = -1;
            return m_scoreImg[score];
        }
    
    }

    private void CreateBox(int index)
    {
        Vector2 info = m_GameInfo.ContentInfo[index];
        GameObject obj = (GameObject)Instantiate(SelSameBoxPre);
        obj.name = "selSame_" + index;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(info.x, info.y, -index);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        SelectSameItem_pre script = obj.GetComponent<SelectSameItem_pre>();
        if (script != null)
        {
            script.F_InitSameBox(GetCoverImgName(index), m_GameInfo.CovertImgSize.x, m_GameInfo.CovertImgSize.y, index);
            m_canSelBox.Add(script);
        }
        else
        {
            Debug.LogError("创建小游戏可点击btn时无法找到指定脚本！");
        }
    }

    /// <summary>
    /// Index must be a valid position in m_canSelBox.
    /// </summary>
    void askOpenOther(int Index)
    {
        if (!m_isCanEndGame)
        {
            if (m_isCanSelOther)
            {
                int score = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetShowScore();
                m_isCanSelOther = false;
                m_canSelBox[Index].F_OpenItem(score, GetScoreImgName(score));            
            }
        }
        else
        {
            // In the end phase, picks are neither throttled nor counted: m_isCanSelOther stays
            // true, so m_OpenTime doesn't grow.
            int score = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetShowScore();            
                m_canSelBox[Index].F_OpenItem(score, GetScoreImgName(score));
        }
    }

    private void PlaySelectSameEff(bool isTreeSame) {
        // Sounds play only when V_Effect is not 0.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            if (isTreeSame)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MatchSec, false);
            }
            else
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MatchTwo, false);
            }
        }
    }
}
