/*
 * Shows the win highlight on one slot cell: a looping border, the static symbol, and at most one
 * special frame animation picked from the symbol type. F_InitBox or F_InitBoxSpec resolves the
 * slot index, places the sprites and runs CheckNeedAnim, which loads atlases into the AnimHandles
 * and sets the show flags. The public F_ methods then start or stop playback, and Update advances
 * the handles while their play flags are set. Shared lists in the slots data record which slot
 * indices have started. Border callbacks restart the border in a loop, while a special animation
 * stops everything and sends EndPlayIconAnim.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardBoxNew_pre : ViewBase {
    public UISprite BoxAnimImg;
    public UISprite IconImg;
    public UISprite SpecAnimImg;
    public UIAtlas BoxAtlas;
    /// <summary>
    /// Fallback texture for the border, used by InitWildAnimRes only when no boxAnim atlas is
    /// cached or found in the mission's resources.
    /// </summary>
    public Texture2D BoxPic;

    /// <summary>
    /// Fades the static symbol. F_SetBoxShow(false) resets it and forces alpha back to 1, so the
    /// next show starts opaque.
    /// </summary>
    public TweenAlpha IconAnim;

    public UIAtlas SpecWildAtlas;
    public UIAtlas SpecBounsAtlas;
    public UIAtlas SpecScatterAtlas;

    //long anim
    public UIAtlas LongIconAtlas;

    //存储的ICON的index
    private int m_IconIndex;
    //赢钱Line的ID;
    private int m_WinLineId;
    //该icon在整个slot中的图标Index
    private int m_IconInSlotIndex;
    /// <summary>
    /// Row of the cell, equal to the slot index divided by 3; the long-symbol checks look up big
    /// symbols by this row.
    /// </summary>
    private int m_RowNum;
    //图标所处的位置
    private Vector3 m_IconPos;
    //存储win规则中的图标Index
    private string[] m_LineIconIndex;

    //动画控制
    private bool m_PlayAnim;
    private bool m_PlayBoxAnim;
    /// <summary>
    /// Set by CheckNeedAnim when the symbol has a special animation. F_SetBoxShow(true) only starts
    /// special animations while it is true, and the end of one clears it.
    /// </summary>
    private bool m_NeedShowAnim;

    private bool m_showBox;
    private bool m_ShowBonus;
    private bool m_ShowIcon_8;
    private bool m_ShowIcon_9;
    private bool m_ShowScatter;
    private bool m_ShowWild;
    private bool m_ShowLongIcon;

    /// <summary>
    /// Callbacks counted since the border last started, compared against m_BoxAnimMaxCount.
    /// </summary>
    private int m_BoxAnimCount;
    private int m_AnimCount;

    //动画播放控制
    private AnimHandle m_BoxAnim = new AnimHandle();
    private AnimHandle m_WildAnim = new AnimHandle();
    private AnimHandle m_BounsAnim = new AnimHandle();
    private AnimHandle m_Icon_8_Anim = new AnimHandle();
    private AnimHandle m_Icon_9_Anim = new AnimHandle();
    private AnimHandle m_ScatterAnim = new AnimHandle();
    private AnimHandle m_LongIconAnim = new AnimHandle();

    /// <summary>
    /// The border restarts after this many callbacks; CheckNeedAnim sets it back to 15.
    /// </summary>
    private int m_BoxAnimMaxCount = 15;
    /// <summary>
    /// A special animation ends after this many frames (its handle calls back on each); long
    /// symbols use 39, the others 27.
    /// </summary>
    private int m_AnimMaxCount = 27;	  //默认只有一种Icon有动画 

    void Start() {
        safeUseDB();
    }

    /// <summary>
    /// All special handles advance together under m_PlayAnim. The border has its own flag, so it
    /// can run or stop independently of them.
    /// </summary>
    void Update() {
        if (m_PlayAnim) {
            m_WildAnim.F_Update();
            m_BounsAnim.F_Update();
            m_Icon_8_Anim.F_Update();
            m_Icon_9_Anim.F_Update();
            m_ScatterAnim.F_Update();

            m_LongIconAnim.F_Update();
        }

        if (m_PlayBoxAnim) {
            m_BoxAnim.F_Update();
        }
    }

    #region  普通图标Init
    /// <summary>
    /// Takes a position within the rule of win line lineId. The rule string is split on commas, and
    /// entry IconBoxIndex gives the slot index; e.g. rule "1,4,7" with IconBoxIndex 2 gives slot 7,
    /// row 2. The icon id serves as the sprite name and, parsed as an integer, as the symbol type,
    /// so a non-numeric id or an index past the rule's entries throws. Position and row must be set
    /// before CheckNeedAnim, because its long-symbol branch reads both.
    /// </summary>
    public void F_InitBox(int lineId, int IconBoxIndex) {
        safeUseDB();
        m_IconIndex = IconBoxIndex;
        m_WinLineId = lineId;
        m_LineIconIndex = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(m_WinLineId).Split(',');
        m_IconInSlotIndex = int.Parse(m_LineIconIndex[m_IconIndex]);
        string iconId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = iconId;
        IconImg.MakePixelPerfect();
        SetNorAnimPlayPos();
        GetRewardBoxRowNum();
        CheckNeedAnim((EM_SoltsIconInfo)int.Parse(iconId));
    }
    #endregion

    #region block图标Init
    /// <summary>
    /// Block variant: the caller passes the slot index directly instead of a position on a win
    /// line, and the remaining steps match F_InitBox.
    /// </summary>
    public void F_InitBoxSpec(int LineId, int BoxIndex) {
        safeUseDB();
        m_WinLineId = LineId;
        m_IconInSlotIndex = BoxIndex;
        string iconId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(m_IconInSlotIndex);
        IconImg.spriteName = iconId;
        IconImg.MakePixelPerfect();
        SetNorAnimPlayPos();
        GetRewardBoxRowNum();
        CheckNeedAnim((EM_SoltsIconInfo)int.Parse(iconId));
    }
    #endregion

    #region 设置动画播放位置
    /// <summary>
    /// All three sprites share the cell's x and y and differ only in z: border -3, special
    /// animation -2, static symbol 7.
    /// </summary>
    private void SetNorAnimPlayPos() {
        m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_IconInSlotIndex);
        BoxAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -3);
        IconImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -3 + 10);
        SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -3 + 1);
    }
    #endregion

    #region  获取行数
    /// <summary>
    /// Clears the play flags before CheckNeedAnim decides what to show. Slot 7, for example, is row
    /// 2.
    /// </summary>
    private void GetRewardBoxRowNum() {
        m_PlayAnim = false;
        m_PlayBoxAnim = false;
        m_NeedShowAnim = false;
        m_RowNum = m_IconInSlotIndex / 3;
    }
    #endregion

    #region 设置动画
    public void F_SetOnlyBoxShow(bool isShow) {
        // V_RewardBoxAnim lives on the shared slots data, so only the first call for a slot index
        // acts. Later calls for that index return without changing anything, even when they come
        // from another box on the same cell.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Contains(m_IconInSlotIndex)) {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Add(m_IconInSlotIndex);
            if (isShow) {
                PlayBoxAnim();
            }
            else {
                BoxAnimImg.enabled = false;
                m_BoxAnim.F_StopPlayAnim();
            }
        }
    }

    /// <summary>
    /// Claims the slot index in V_RewardIconAnim, the same list F_SetBoxShow(true) uses, so
    /// whichever of the two runs first for an index is the only one that starts anything. The flag
    /// set here adds to any flag CheckNeedAnim set, and PlaySpecAnim prefers bonus over scatter
    /// when both are set.
    /// </summary>
    public void F_PlaySpecAnim(bool isBouns) {
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(m_IconInSlotIndex)) {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(m_IconInSlotIndex);
            if (isBouns) {
                m_ShowBonus = true;
            }
            else {
                m_ShowScatter = true;
            }
            PlaySpecAnim();
        }
    }

    /// <summary>
    /// Showing is guarded by V_RewardIconAnim and so acts once per slot index. Hiding has no guard
    /// and sends EndPlayIconAnim every time.
    /// </summary>
    public void F_SetBoxShow(bool isShow) {
        if (isShow) {
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(m_IconInSlotIndex)) {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(m_IconInSlotIndex);
                IconImg.enabled = true;
                IconAnim.enabled = true;
                // Each Play method checks its own flag, and CheckNeedAnim sets at most one of
                // them, so at most one animation starts. Bonus and scatter are never started here,
                // only through F_PlaySpecAnim.
                if (m_NeedShowAnim) {
                    PlayIconHightAnim();
                    PlayWildAnim();
                    PlayLongAnim();
                }
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, m_IconInSlotIndex);

            IconImg.enabled = false;
            IconAnim.enabled = false;
            // Resetting the tween and restoring alpha 1 keeps the symbol from coming back half
            // faded.
            IconAnim.Reset();
            IconImg.color = new Color(IconImg.color.r, IconImg.color.g, IconImg.color.b, 1);
        }
    }

    public void F_CloseThisBox() {
        F_SetBoxShow(false);
    }

    public void F_ActiveThisBox() {
        InitBoxChildState();
    }
    /// <summary>
    /// Only the static symbol is hidden; the border and special sprites keep their current state.
    /// </summary>
    private void InitBoxChildState() {
        IconImg.enabled = false;
    }

    #endregion

    #region 设置动画播放次数
    /// <summary>
    /// Runs once per init. It clears every show flag, always prepares the border, and then prepares
    /// at most one special animation from the symbol type. m_NeedShowAnim ends false when no
    /// special animation applies. For icon_8 or icon_9, it stays true with no show flag set when a
    /// high-symbol setting exists but no atlas is found.
    /// </summary>
    private void CheckNeedAnim(EM_SoltsIconInfo specIconId) {
        m_NeedShowAnim = true;
        m_ShowBonus = false;
        m_ShowScatter = false;
        m_ShowIcon_8 = false;
        m_ShowIcon_9 = false;
        m_ShowWild = false;
        m_ShowLongIcon = false;
        m_showBox = false;

        //显示图标外框
        UIAtlas boxAnimAtlas = InitWildAnimRes("boxAnim", BoxAtlas, true);
        // The border atlas is looked up as boxAnim, with BoxPic as fallback. If both yield null,
        // the sprite keeps the atlas it already has.
        if (boxAnimAtlas != null) {
            BoxAnimImg.atlas = boxAnimAtlas;
        }
        BoxAnimImg.spriteName = "01";
        BoxAnimImg.MakePixelPerfect();
        m_BoxAnim.F_AddAnimAtlas(BoxAnimImg.atlas);
        m_BoxAnim.F_SetPlayAnimObj(BoxAnimImg);
        m_BoxAnim.AnimPlaySpeed = 10;
        m_showBox = true;
        m_BoxAnimMaxCount = 15;
        switch (specIconId) {
            //设置BonusIcon动画
            case EM_SoltsIconInfo.icon_bonus:
                SpecAnimImg.atlas = InitWildAnimRes("BonusAnim", SpecBounsAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_BounsAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_BounsAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_BounsAnim.AnimPlaySpeed = 7;
                m_ShowBonus = true;
                m_AnimMaxCount = 27;
                break;
            //设置scatterIcon动画
            case EM_SoltsIconInfo.icon_scattee:
                SpecAnimImg.atlas = InitWildAnimRes("ScatterAnim", SpecScatterAtlas);
                SpecAnimImg.spriteName = "01";
                SpecAnimImg.MakePixelPerfect();
                m_ScatterAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
                m_ScatterAnim.F_SetPlayAnimObj(SpecAnimImg);
                m_ScatterAnim.AnimPlaySpeed = 7;
                m_ShowScatter = true;
                m_AnimMaxCount = 27;
                break;
            //设置展示高级图标_8动画
            case EM_SoltsIconInfo.icon_8:
                // High symbols animate only when V_HighIcon is non-empty and an atlas of that name
                // exists; icon_9 follows the same rule.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_HighIcon != string.Empty) {
                    SpecAnimImg.atlas = InitWildAnimRes("icon_8_Anim", SpecWildAtlas);

                    // Needed because InitWildAnimRes may return null here: non-border resources
                    // have no fallback texture.
                    if (SpecAnimImg.atlas != null) {
                        SpecAnimImg.spriteName = "01";
                        SpecAnimImg.MakePixelPerfect();
                        m_Icon_8_Anim.F_AddAnimAtlas(SpecAnimImg.atlas);
                        m_Icon_8_Anim.F_SetPlayAnimObj(SpecAnimImg);
                        m_Icon_8_Anim.AnimPlaySpeed = 7;
                        m_ShowIcon_8 = true;
                        m_AnimMaxCount = 27;
                    }

                }
                else {
                    m_NeedShowAnim = false;
                    m_ShowIcon_8 = false;
                }
                break;
            //设置展示高级图标_9动画
            case EM_SoltsIconInfo.icon_9:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_HighIcon != string.Empty) {
                    SpecAnimImg.atlas = InitWildAnimRes("icon_9_Anim", SpecWildAtlas);
                    if (SpecAnimImg.atlas != null) {
                        SpecAnimImg.spriteName = "01";
                        SpecAnimImg.MakePixelPerfect();
                        m_Icon_9_Anim.F_AddAnimAtlas(SpecAnimImg.atlas);
                        m_Icon_9_Anim.F_SetPlayAnimObj(SpecAnimImg);
                        m_Icon_9_Anim.AnimPlaySpeed = 7;
                        m_ShowIcon_9 = true;
                        m_AnimMaxCount = 27;
                    }

                }
                else {
                    m_NeedShowAnim = false;
                    m_ShowIcon_9 = false;
                }
                break;
            //设置WildIcon动画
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
            // A symbol without its own case animates only as part of a long symbol; otherwise
            // every show flag is cleared.
            default://检验是不是多图标TIcon
			if (CheckPlayLongIconAnim()) {
                    m_ShowLongIcon = true;
                    SetLongIconAnim();
                    m_AnimMaxCount = 39;
                }
                else {
                    m_NeedShowAnim = false;
                    m_ShowBonus = false;
                    m_ShowScatter = false;
                    m_ShowIcon_8 = false;
                    m_ShowIcon_9 = false;
                    m_ShowWild = false;
                    m_ShowLongIcon = false;
                }
                break;
        }
    }
    #endregion

    #region 播放动画


    /// <summary>
    /// Starts the border only if it is not already running; the count restarts with it, and each
    /// callback goes to PlayBoxAnimLastFrame on this GameObject.
    /// </summary>
    private void PlayBoxAnim() {
        if (m_showBox) {
            m_PlayBoxAnim = true;
            BoxAnimImg.enabled = true;
            if (!m_BoxAnim.IsPlayingAnim) {
                m_BoxAnimCount = 0;
                m_BoxAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayBoxAnimLastFrame");
            }
        }
    }

    /// <summary>
    /// Wild replaces the static symbol with the special sprite. A start event is sent only on a
    /// fresh start, in addition to the one F_SetBoxShow sends.
    /// </summary>
    private void PlayWildAnim() {
        if (m_ShowWild) {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            if (!m_WildAnim.IsPlayingAnim) {
                m_AnimCount = 0;
                m_WildAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    /// <summary>
    /// icon_8 takes precedence over icon_9. Both hide the symbol and its tween and share the
    /// PlayAnimLastFrame counter.
    /// </summary>
    private void PlayIconHightAnim() {
        if (m_ShowIcon_8) {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            IconAnim.enabled = false;
            if (!m_Icon_8_Anim.IsPlayingAnim) {
                m_AnimCount = 0;
                m_Icon_8_Anim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else if (m_ShowIcon_9) {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = false;
            IconAnim.enabled = false;
            if (!m_Icon_9_Anim.IsPlayingAnim) {
                m_AnimCount = 0;
                m_Icon_9_Anim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    /// <summary>
    /// Returns the cached atlas for resName, or else builds one from the current mission's texture
    /// of that name with modelAtlas as the template. With ifBox set, BoxPic is the last resort.
    /// Without ifBox the result can be null when nothing is found.
    /// </summary>
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas, bool ifBox = false) {
        UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (atlas == null) {
            string gameName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(gameName, resName);
            if (tex != null) {
                atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, resName, modelAtlas, "line");
            }
        }
        if (atlas == null && ifBox) {
            atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(BoxPic, resName, modelAtlas, "line");
        }
        return atlas;
    }

    /// <summary>
    /// Unlike the other Play methods, this one resets the frame count even if the handle is already
    /// playing. The start event is sent only on a fresh start.
    /// </summary>
    private void PlaySpecAnim() {
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        IconImg.enabled = false;
        IconAnim.enabled = false;
        m_AnimCount = 0;
        if (m_ShowBonus) {
            if (!m_BounsAnim.IsPlayingAnim) {
                m_BounsAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
        else if (m_ShowScatter) {
            if (!m_ScatterAnim.IsPlayingAnim) {
                m_ScatterAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartPlayIconAnim, m_IconInSlotIndex);
            }
        }
    }

    /// <summary>
    /// The long-symbol animation keeps IconImg visible beneath it and disables only the tween. It
    /// sends no start event itself; the only one comes from F_SetBoxShow.
    /// </summary>
    private void PlayLongAnim() {
        if (m_ShowLongIcon) {
            m_PlayAnim = true;
            SpecAnimImg.enabled = true;
            IconImg.enabled = true;
            IconAnim.enabled = false;

            if (!m_LongIconAnim.IsPlayingAnim) {
                m_AnimCount = 0;
                m_LongIconAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
            }
        }
    }

    /// <summary>
    /// Stops only the border; special animations keep running.
    /// </summary>
    public void F_PlayBoxAnimEnd() {
        m_PlayBoxAnim = false;
        BoxAnimImg.enabled = false;
        m_BoxAnim.F_StopPlayAnim();
    }

    /// <summary>
    /// Stops every handle and hides the border and special sprites. IconImg keeps whatever state
    /// the Play method left, which is hidden after a wild, high, bonus or scatter animation.
    /// </summary>
    public void F_PlayAnimEnd() {
        m_PlayAnim = false;
        m_PlayBoxAnim = false;
        BoxAnimImg.enabled = false;
        SpecAnimImg.enabled = false;
        m_BoxAnim.F_StopPlayAnim();
        m_WildAnim.F_StopPlayAnim();
        m_BounsAnim.F_StopPlayAnim();
        m_Icon_8_Anim.F_StopPlayAnim();
        m_Icon_9_Anim.F_StopPlayAnim();
        m_ScatterAnim.F_StopPlayAnim();
        m_LongIconAnim.F_StopPlayAnim();
    }

    /// <summary>
    /// 播放一次特殊图标动画
    /// </summary>
    private void PlayAnimLastFrame() {
        // Called on each frame of a special animation; after more than m_AnimMaxCount frames the end
        // is sent and every animation stops.
        m_AnimCount++;

        // With the default limit of 27, callbacks 1 to 27 continue and the 28th ends; with 39 for
        // long symbols, the 40th ends.
        if (m_AnimCount > m_AnimMaxCount) {
            //动画播放结束，发送监听
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, m_IconInSlotIndex);

            // Clearing m_NeedShowAnim stops a later F_SetBoxShow(true) from restarting the special
            // animation until an init runs CheckNeedAnim again.
            m_NeedShowAnim = false;
            F_PlayAnimEnd();
        }
    }


    /// <summary>
    /// At the 15th callback the border restarts, so it loops until F_PlayBoxAnimEnd or
    /// F_PlayAnimEnd stops it.
    /// </summary>
    private void PlayBoxAnimLastFrame() {
        m_BoxAnimCount++;
        if (m_BoxAnimCount >= m_BoxAnimMaxCount) {
            RestartBoxAnim();
        }
    }

    /// <summary>
    /// 重新开始新的图标动画
    /// </summary>
    private void RestartBoxAnim() {
        // Zeroing the count means the next loop again ends at the m_BoxAnimMaxCount-th callback.
        m_BoxAnimCount = 0;

        m_BoxAnim.F_StopPlayAnim();

        m_BoxAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayBoxAnimLastFrame");
    }

    private void SetLongIconAnim() {
        // The row's big-symbol start position decides the vertical placement. With -1 nothing is
        // set up, and the sprite keeps its atlas and the position from SetNorAnimPlayPos.
        int iconTypeStart = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
        if (iconTypeStart > -1) {
            string longIconName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LongIconAniName;

            SpecAnimImg.atlas = InitWildAnimRes(longIconName, LongIconAtlas);

            SpecAnimImg.spriteName = "01";
            SpecAnimImg.MakePixelPerfect();
            m_LongIconAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
            m_LongIconAnim.F_SetPlayAnimObj(SpecAnimImg);
            m_LongIconAnim.AnimPlaySpeed = 10;

            // Placement starts from the y of the row's first cell, slot row*3, and adds 184 per
            // step; e.g. start 3 gives y+368 and start 1 gives the row's own y. The cell's own x
            // is kept.
            Vector3 tIconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_RowNum * 3);
            float Y = tIconPos.y + 184 * (iconTypeStart - 1);
            SpecAnimImg.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, Y, -3 + 1);
        }
    }
    #endregion

    #region 判断逻辑
    /// <summary>
    /// True only under the LongIcon style, when the row holds a big symbol and the cell's place in
    /// its row, slot % 3, satisfies start-3 &lt; order &lt;= start. E.g. slot 7 is row 2, order 1:
    /// with start 2 the range is 0..2 and it matches; with start 4 the range is 2..4 and it does
    /// not.
    /// </summary>
    private bool CheckPlayLongIconAnim() {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.LongIcon)) {
            int bigIconCoumn = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconByRow(m_RowNum);
            if (bigIconCoumn != -1) {
                int tIconOrder = m_IconInSlotIndex % 3;
                int tIconStart = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
                int lowerBound = tIconStart - 3;
                if (tIconStart >= tIconOrder && tIconOrder > lowerBound) {
                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// 判断该图标是否有被替换图标
    /// </summary>
    /// <returns>The icon change wild.</returns>
    private bool IsIconChangeWild() {
        // Scans V_ChangeWildIndex for this cell's slot index, and only under the WildChange style.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange)) {
            List<int> ChangeWildIndex = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
            for (int i = 0; i < ChangeWildIndex.Count; i++) {
                if (ChangeWildIndex[i] == m_IconInSlotIndex) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Does the same lookup in V_StandWildIconIndex, and only under the standWild style.
    /// </summary>
    private bool IsIconStandWild() {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.standWild)) {
            List<int> StandWildIconIndex = m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildIconIndex;
            for (int i = 0; i < StandWildIconIndex.Count; i++) {
                if (StandWildIconIndex[i] == m_IconInSlotIndex) { return true; }
            }
        }
        return false;
    }
    #endregion

}
