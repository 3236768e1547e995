/*
 * Builds the level-selection screen: it resets the ComingSoon entries in MissionDB, instantiates
 * one MissionGroupPre for each page of six missions side by side under ChildRoot, and then centres
 * on the group last played.
 */
using UnityEngine;

public class SelScenceMgr : ViewBase {
    public GameObject MissionGroupPre;

    public Transform ChildRoot;

    int m_infoWidth = 1280;
    float m_GroupShowMisssionNum = 6f;

    void Start() {
        safeUseDB();
        //清除之前下载的数据防止重复插入
        m_ControlMgr.m_DBMgr.m_MissionDB.ClearComingSoon();
        m_ControlMgr.m_DBMgr.m_MissionDB.AddComingSoon();
        InitAllMissionBox();
    }

    void Update() {

    }

    //初始化所有的布局
    void InitAllMissionBox() {
        //total页数
        float totalGroup = m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum / m_GroupShowMisssionNum;
        // E.g. 14 missions gives 2.33, rounded up to 3 and then raised to 4 because 2.33 ≤ 3; 20
        // missions gives 3.33, which becomes 4 with no extra page.
        int iCount = Mathf.CeilToInt(totalGroup);
        //不足3页时用空白场景补齐一页
        if (totalGroup <= 3) {
            iCount++;
        }
        for (int i = 0; i < iCount; i++) {
            InitScencePanel(i);
        }
        ShowLastGroup();
    }

    //初始化选关卡的界面
    void InitScencePanel(int index) {
        //初始化各个选关卡的UI界面(预制件)
        GameObject scencePanel = null;
        scencePanel = (GameObject)Instantiate(MissionGroupPre);
        //把场景组序号传给该组内部的关卡
        MissionGroup_pre missionGroup = scencePanel.GetComponent<MissionGroup_pre>();
        if (missionGroup != null) {
            missionGroup.F_InitGroup(index);
        } else {
            Debug.LogError("场景分组序号为：" + index);
        }
        scencePanel.name = "MissionGroup_" + index;
        scencePanel.transform.parent = ChildRoot;
        // Pages sit 1280 units apart on x, so page 2 is at x 2560.
        scencePanel.transform.localPosition = new Vector3(m_infoWidth * index, 0, -1);
        scencePanel.transform.localScale = new Vector3(1, 1, 1);
    }

    //显示最后一次玩的项
    void ShowLastGroup() {
        //玩过该关卡则直接显示该关卡
        int index = m_ControlMgr.m_DBMgr.m_MissionDB.V_NowGroupIndex;
        UICenterOnChild uiCenterOnChild = this.ChildRoot.GetComponent<UICenterOnChild>();
        // Index 0 is not jumped to, so the first page keeps the default view.
        if (uiCenterOnChild!=null && index>0) {
            //禁止动画过渡显示主场景上次结束显示场景
            uiCenterOnChild.F_SetShowGroupIndex(index, true);
        }
    }
}
