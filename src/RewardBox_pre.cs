/*
 * Shows one highlighted symbol cell of a winning slot line: a coloured box frame, the symbol
 * sprite and, for bonus, scatter, wild or long symbols, a frame animation over the cell. One of
 * the two init methods resolves the cell's slot index, places the three sprites from reward config
 * and decides which animation applies; F_SetBoxShow or F_PlaySpecAnim then starts it. Four
 * AnimHandle instances are advanced from Update only while m_PlayAnim is set. Each started handle
 * is given PlayAnimLastFrame by name, and that method counts calls until m_AnimMaxCount is passed,
 * then ends playback and raises EndPlayIconAnim. Each init call overwrites the state held in the
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardBox_pre : ViewBase
{
    public UISprite boxImg;
    public UISprite IconImg;
    public UISprite SpecAnimImg;

    public TweenAlpha boxAnim;

    public UIAtlas SpecWildAtlas;

    public UIAtlas SpecBounsAtlas;

    public UIAtlas SpecScatterAtlas;

    public UIAtlas LongIconAtlas;



    private int m_IconIndex;//对应ruleconfig
    private int m_WinLineId;
    private int m_IconInSlotIndex;
    private int m_RowNum;
    private Vector3 m_IconPos;
    /// <summary>
    /// Entries of the winning line's comma-separated rule string; only F_InitBox fills it.
    /// </summary>
    private string[] m_LineIconIndex;
    /// <summary>
    /// True while a special animation runs; gates Update and stops F_SetBoxShow from toggling the
    /// icon sprite.
    /// </summary>
    private bool m_PlayAnim;
    /// <summary>
    /// Set by CheckNeedAnim when the cell has an animation and cleared once it ends, so
    /// F_SetBoxShow starts playback only until the count is reached.
    /// </summary>
    private bool m_NeedShowAnim;

    private bool m_ShowBonus;
    private bool m_ShowScatter;
    private bool m_ShowWild;
    private bool m_ShowLongIcon;

    /// <summary>
    /// Number of PlayAnimLastFrame calls since the current animation started.
    /// </summary>
    private int m_AnimCount;
    private AnimHandle m_WildAnim = new AnimHandle();
    private AnimHandle m_BounsAnim = new AnimHandle();
    private AnimHandle m_ScatterAnim = new AnimHandle();
    private AnimHandle m_LongIconAnim = new AnimHandle();

    /// <summary>
    /// Threshold for m_AnimCount: 27 for bonus, scatter and wild, 39 for long symbols. Playback
    /// ends on the call that makes the count exceed it, that is the 28th or the 40th.
    /// </summary>
    private int m_AnimMaxCount = 27;

    // Use this for initialization
    void Start()
    {
        safeUseDB();
    }

    // Update is called once per frame
    void Update()
    {
        // All four handles are advanced together; this flag alone decides whether any of them runs
        // this frame.
        if (m_PlayAnim)
        {
            m_WildAnim.F_Update();
            m_BounsAnim.F_Update();
            m_ScatterAnim.F_Update();
            m_LongIconAnim.F_Update();
        }
    }

    /// <summary>
    /// Sets up the box for a normal payline, where IconBoxIndex is the position along the line, not
    /// a slot index. For example, a rule string "1,4,7,10,13" with IconBoxIndex 2 gives slot index
    /// 7, which is row 2 (7 / 3) for the long-symbol check.
    /// </summary>
    public void F_InitBox(int lineId, int IconBoxIndex)
    {
        safeUseDB();
        m_IconIndex = IconBoxIndex;
        m_WinLineId = lineId;
        SetBoxImg();
        m_LineIconIndex = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(m_WinLineId).Split(',');

        // int.Parse throws on a non-numeric entry, and the indexer throws if IconBoxIndex is past
        // the line's length.
        m_IconInSlotIndex = int.Parse(m_LineIconIndex[m_IconIndex]);

        // The returned sprite name is also parsed below as the numeric EM_SoltsIconInfo id, so it
        // must be a number.
        string IconSprIndex = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = IconSprIndex;
        IconImg.MakePixelPerfect();

        // Order matters: CheckNeedAnim's long-symbol branch reads m_RowNum, and GetRewardBoxRowNum
        // clears the play flags that CheckNeedAnim then sets again.
        SetNorAnimPlayPos();
        GetRewardBoxRowNum();
        CheckNeedAnim((EM_SoltsIconInfo)int.Parse(IconSprIndex));

    }

    /// <summary>
    /// Same as F_InitBox, but BoxIndex is already a slot index, so no rule lookup is done and
    /// m_LineIconIndex keeps its previous value.
    /// </summary>
    public void F_InitBoxSpec(int LineId, int BoxIndex)
    {
        safeUseDB();
        m_WinLineId = LineId;
        m_IconInSlotIndex = BoxIndex;
        SetBoxImg();

        string IconSprIndex = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = IconSprIndex;
        IconImg.MakePixelPerfect();

        SetNorAnimPlayPos();
        GetRewardBoxRowNum();
        CheckNeedAnim((EM_SoltsIconInfo)int.Parse(IconSprIndex));
    }


    /// <summary>
    /// Box, animation and icon share the x,y from reward config and differ only in z (-3, -2, -1).
    /// </summary>
    private void SetNorAnimPlayPos()
    {
        m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_IconInSlotIndex);
        boxImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -3f);
        IconImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -1f);
        SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -2f);

    }

    private void GetRewardBoxRowNum()
    {
        m_PlayAnim = false;
        m_NeedShowAnim = false;

        // Three slots per row: slots 0-2 are row 0, slots 3-5 are row 1, and so on.
        m_RowNum = m_IconInSlotIndex / 3;

    }

    public void F_SetBoxShow(bool isShow)
    {
        boxImg.enabled = isShow;

        // The icon sprite is left alone while an animation replaces it, or when the slot is in the
        // wild-change or standing-wild list.
        if (!m_PlayAnim && !IsIconChangeWild() && !IsIconStandWild())
        {

            IconImg.enabled = isShow;
        }

        if (isShow)
        {
            if (m_NeedShowAnim)
            {
                PlayWildAnim();
                PlayLongAnim();
            }

        }
        else
        {

            // Hiding stops and rewinds the box alpha tween and forces alpha back to 1, so the next
            // show starts fully opaque.
            boxAnim.enabled = false;
            boxAnim.Reset();
            boxImg.color = new Color(boxImg.color.r, boxImg.color.g, boxImg.color.b, 1f);

        }
    }

    /// <summary>
    /// F_CloseThisBox and F_ActiveThisBox both only hide the box and icon sprites; F_SetBoxShow
    /// turns them back on.
    /// </summary>
    public void F_CloseThisBox()
    {
        InitBoxChildState();
    }

    public void F_ActiveThisBox()
    {
        InitBoxChildState();
    }

    /// <summary>
    /// Sets the bonus or scatter flag without clearing the other one, then starts playback at once.
    /// </summary>
    public void F_PlaySpecAnim(bool isBouns)
    {
        if (isBouns)
        {
            m_ShowBonus = true;
        }
        else
        {
            m_ShowScatter = true;
        }

        PlaySpecAnim();
    }

    private void InitBoxChildState()
    {
        boxImg.enabled = false;
        IconImg.enabled = false;
    }

    private void InitAnimAtlas()
    {
    }

    /// <summary>
    /// Clears every type flag, then chooses the animation from the symbol id. Bonus, scatter and
    /// wild each load their own resource into SpecAnimImg, using frame "01" and speed 7. Any other
    /// symbol is animated only when CheckPlayLongIconAnim accepts the cell.
    /// </summary>
    private void CheckNeedAnim(EM_SoltsIconInfo specIconId)
    {
        m_NeedShowAnim = true;
        m_ShowBonus = false;
        m_ShowScatter = false;
        m_ShowWild = false;
        m_ShowLongIcon = false;
        switch (specIconId)
        {
            case EM_SoltsIconInfo.icon_bonus:

                // All three special types use SpecWildAtlas as the model atlas; only the resource
                // name differs.
                SpecAnimImg.atlas = InitWildAnimRes("BonusAnim", SpecWildAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_BounsAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_BounsAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_BounsAnim.AnimPlaySpeed = 7;

                m_ShowBonus = true;
                m_AnimMaxCount = 27;
                break;
            case EM_SoltsIconInfo.icon_scattee:
                SpecAnimImg.atlas = InitWildAnimRes("ScatterAnim", SpecWildAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_ScatterAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_ScatterAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_ScatterAnim.AnimPlaySpeed = 7;
                m_ShowScatter = true;
                m_AnimMaxCount = 27;
                break;
            case EM_SoltsIconInfo.icon_wild:
                SpecAnimImg.atlas = InitWildAnimRes("WildAnim", SpecWildAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_WildAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_WildAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_WildAnim.AnimPlaySpeed = 7;
                m_ShowWild = true;
                m_AnimMaxCount = 27;
                break;
            default:
                if (CheckPlayLongIconAnim())
                {
                    m_ShowLongIcon = true;
                    SetLongIconAnim();
                    m_AnimMaxCount = 39;
                }
                else
                {
                    // With no animation, m_NeedShowAnim stays false and F_SetBoxShow starts
                    // nothing.
                    m_NeedShowAnim = false;
                    m_ShowBonus = false;
                    m_ShowScatter = false;
                    m_ShowWild = false;
                    m_ShowLongIcon = false;
                }


                break;
        }


    }


    /// <summary>
    /// Runs only when this box holds a wild. The start event is sent only if the handle was not
    /// already playing, so showing the box again does not restart it.
    /// </summary>
    private void PlayWildAnim()
    {
        if (m_ShowWild)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            if (!m_WildAnim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_WildAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    /// <summary>
    /// Reuses an atlas already held under resName. Otherwise it loads the texture of that name from
    /// the current mission's resource pack and builds an animation atlas from it, with modelAtlas
    /// as the template.
    /// </summary>
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (atlas == null)
        {
            string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(name, resName);
            atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, resName, modelAtlas, "line");
        }
        return atlas;
    }

    /// <summary>
    /// Bonus is checked first. When both flags are set, for example m_ShowBonus from CheckNeedAnim
    /// and m_ShowScatter from F_PlaySpecAnim(false), the bonus animation plays. m_AnimCount is
    /// reset even when the handle is already running.
    /// </summary>
    private void PlaySpecAnim()
    {
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        IconImg.enabled = false;
        m_AnimCount = 0;
        if (m_ShowBonus)
        {
            if (!m_BounsAnim.IsPlayingAnim)
            {
                m_BounsAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else if(m_ShowScatter)
        {
            if (!m_ScatterAnim.IsPlayingAnim)
            {
                m_ScatterAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }


    }

    /// <summary>
    /// Works like PlayWildAnim for long symbols, but sends no StartPlayIconAnim event.
    /// </summary>
    private void PlayLongAnim()
    {
        if (m_ShowLongIcon)
        {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            if (!m_LongIconAnim.IsPlayingAnim)
            {
                m_AnimCount = 0;
                m_LongIconAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
            }

        }
    }


    /// <summary>
    /// Stops all four handles, whichever one ran, and hides the animation sprite; the icon sprite
    /// is not re-enabled here.
    /// </summary>
    public void F_PlayAnimEnd()
    {
        m_PlayAnim = false;
        SpecAnimImg.enabled = false;
        
        m_WildAnim.F_StopPlayAnim();
        m_BounsAnim.F_StopPlayAnim();
        m_ScatterAnim.F_StopPlayAnim();
        m_LongIconAnim.F_StopPlayAnim();
    }

    /// <summary>
    /// Each call adds one to the count. Once the count passes m_AnimMaxCount, it sends
    /// EndPlayIconAnim with the slot index, clears m_NeedShowAnim so a later show does not replay
    /// the animation, and stops playback.
    /// </summary>
    void PlayAnimLastFrame()
    {
        m_AnimCount++;
        if (m_AnimCount > m_AnimMaxCount)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, m_IconInSlotIndex);
            m_NeedShowAnim = false;
            F_PlayAnimEnd();
        }
    }

    /// <summary>
    /// Loads the long-symbol animation at speed 10 and moves it vertically. It starts from the y of
    /// the row's first slot (m_RowNum * 3) and adds 184 per step of topIndex - 1. For example, a
    /// first-slot y of 100 with topIndex 2 gives 284, and topIndex 0 gives -84. When topIndex is
    /// below 0 nothing changes.
    /// </summary>
    private void SetLongIconAnim()
    {
        int topIndex = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
        if (topIndex > -1)
        {
            string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LongIconAniName;
            SpecAnimImg.atlas = InitWildAnimRes(resName, LongIconAtlas);
            SpecAnimImg.spriteName = "01";
            SpecAnimImg.MakePixelPerfect();
            m_LongIconAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
            m_LongIconAnim.F_SetPlayAnimObj(SpecAnimImg);
            m_LongIconAnim.AnimPlaySpeed = 10;
            Vector3 firstPos=m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_RowNum*3);

            float heightCount = firstPos.y + 184 * (topIndex - 1);
            SpecAnimImg.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, heightCount, -2); 
        }

    }

    /// <summary>
    /// Accepts the cell only when the game has the LongIcon style, the row holds a big symbol, and
    /// the cell's position in its row lies in the three positions ending at the big symbol's start
    /// index. For example, a start index of 2 gives the window (-1, 2], which covers positions 0 to
    /// 2. A start index of 4 gives (1, 4], so position 1 is rejected.
    /// </summary>
    private bool CheckPlayLongIconAnim()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.LongIcon)
            && m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconByRow(m_RowNum) != -1)
        {
            int posIndex = m_IconInSlotIndex % 3;
            int rowStartIndex = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
            int topIndex = rowStartIndex - 3;
            if (rowStartIndex >= posIndex && posIndex > topIndex)
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Scans the wild-change slot list, but only when that game style exists.
    /// </summary>
    private bool IsIconChangeWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            List<int> indexList = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
            for (int i = 0; i < indexList.Count; i++)
            {
                if (indexList[i] == m_IconInSlotIndex)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Does the same scan over the standing-wild list.
    /// </summary>
    private bool IsIconStandWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.standWild))
        {
            List<int> indexList = m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildIconIndex;
            for (int i = 0; i < indexList.Count; i++)
            {
                if (indexList[i] == m_IconInSlotIndex)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 改变图片颜色
    /// </summary>
    private void SetBoxImg()
    {
        string imgHead = "RuleLine/box";
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(boxImg, imgHead, "AllPngWH", string.Empty);
        boxImg.transform.localScale = new Vector3(165, 165, 1);

        if (m_WinLineId != 0)
        {
            boxImg.color = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetLineColorById(m_WinLineId);
        }
        else
        {
            boxImg.color = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetLineColorById(1);
        }
    }

}
