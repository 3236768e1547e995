/*
 * Queues modal pop-up windows and shows them one at a time inside an alert camera object built
 * under the scene's "Camera" object; it also shows short-lived tip windows and plays the
 * scene-change animation. F_ShowAlert appends an entry to m_ShowAlertList, or merges it into a
 * matching entry. When nothing is on screen, Update instantiates the prefab of the head entry.
 * F_SetAlertRetVal and F_AfterSetAlertRetVal then destroy that view, send the result to the
 * callback object and remove the head, which lets Update show the next entry. Tip requests are
 * stored in fields and built on the next Update, and every scene load clears the queue and
 * rebuilds the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlertManager : ViewBase,EventHandler {
    //按钮按下弹出窗口能力属性
    public GameObject Alert_PopPanel;
    //经常使用的弹出提示框
    public GameObject[] Alert_OftenUse;
    //经常使用的弹出提示
    public GameObject[] Tips_OftenUse;

    /// <summary>
    /// Set only by the style overload of F_ShowAlert, even when no prefab exists for that style,
    /// and read back through V_getLastAlertStyle.
    /// </summary>
    EM_AlertStyle m_ShowAlertStyle;

    //点击的结果处理
    EM_AlertRetVal m_ReturnVal;
    //回调函数带回的字符串
    string m_alertRetStr;
    
    /// <summary>
    /// F_ShowPopTipsWindow sets this flag and Update clears it, so when several tips are requested
    /// in one frame only the last one's stored fields get shown.
    /// </summary>
    bool m_IsShowTips = false;
    EM_TipsStyle m_TipsStyleTmp;
    string m_tipsParTmp = string.Empty;
    int m_tipsPosXTmp = 0;
    int m_tipsPosYTmp = 0;
    int m_TipsPosZTmp;

    //场景切换背景动画
    public GameObject Pre_ChangeScenceAnim;
    //场景切换动画播放完毕回调函数对象
    public GameObject ChangeScenceCallObj;

    /// <summary>
    /// True from the moment a queued alert is instantiated until F_AfterSetAlertRetVal runs; Update
    /// shows nothing new while it is true, which keeps alerts one at a time.
    /// </summary>
    bool m_IsShowAlert = false;
    /// <summary>
    /// Makes the named-callback branch of F_SetAlertRetVal send its message only once per shown
    /// alert; F_AfterSetAlertRetVal resets it.
    /// </summary>
    bool m_IsLevelUpOrRace = false;
    GameObject m_ScenceRoot = null;
    GameObject m_AlertCamera = null;
    //需要弹出的通用View是什么，根据EM_AlertStyle枚举类型来收集承载的GameObject，还有角色的预制件已经准备好在加载的预制件里面了。
    GameObject m_alertView;
    GameObject m_TipView;
    //获取界面按钮的底图，用于弹出窗口时变色用
    UISprite m_AlertBtnImg;

    void Start() {
        FindUIRootGameObj();
    }

    void Update() {
        // The alert on screen is m_ShowAlertList[0]; it stays in the list while shown and is
        // removed only after it is answered.
        if (m_ShowAlertList.Count > 0 && !m_IsShowAlert) {
            ShowAlertInUpdate();
        }
        if (m_IsShowTips) {
            m_IsShowTips = false;
            ShowTipsInUpdate();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {

    }

    //监听场景载入完毕事件，重新获取场景父类对象
    void OnLevelWasLoaded(int level)
    {
        // The alert camera built for the previous scene's root is rebuilt under the new scene's
        // root.
        FindUIRootGameObj();
        m_IsShowAlert = false;
        //清空数据
        m_ShowAlertList.Clear();
        // false plays the opening animation on the newly loaded scene.
        F_PlayChangeAnim(false);
    }

    void FindUIRootGameObj()
    {
        // Looked up by name; if no object is called "Camera", no alert camera is built for this
        // scene.
        m_ScenceRoot = GameObject.Find("Camera");
        if (m_ScenceRoot)
            CreatCamera();
        else
            Debug.LogError("没有找到当前场景的根Camera，无法创建弹出框预制件");
    }
    
    void CreatCamera() {
        m_AlertCamera = (GameObject)Instantiate(Alert_PopPanel);
        m_AlertCamera.name = "alertCamera";
        m_AlertCamera.transform.parent = m_ScenceRoot.transform;
        m_AlertCamera.transform.localPosition = new Vector3(0, 0, -200);
        m_AlertCamera.transform.localScale = new Vector3(1, 1, 1);

        //获取到弹出框预制件的按钮底图
        m_AlertBtnImg = m_AlertCamera.GetComponentInChildren<UISprite>();
        if(m_AlertBtnImg == null)
            Debug.LogError("无法获取到弹出窗口的按钮底图对象~");

        // Starts hidden; ShowAlertInUpdate shows it and F_AfterSetAlertRetVal hides it again.
        m_AlertCamera.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回是否显示弹框
    /// </summary>
    public bool F_IsHasAlert() {
        return m_IsShowAlert;
    }

    /// <summary>
    /// 公共显示对话框
    /// </summary>
    public bool F_ShowAlert(EM_AlertStyle style, string alertParameter = "0", GameObject CallBackObj = null, string CallBackFunName = "") {
        m_ShowAlertStyle = style;
        //风格有对应的预制件显示则直接显示它，否则可用重写一个新的函数实现它
        if (Alert_OftenUse[(int)style] != null)
            return F_ShowAlert(Alert_OftenUse[(int)style], alertParameter, CallBackObj, CallBackFunName);

        Debug.LogError("没有预制件的引用，警告框类型为：" + style);
        return false;
    }

   /// <summary>
   /// Returns true both when a new entry is queued and when the request is merged into an existing
   /// one; returns false only for a null prefab.
   /// </summary>
   public bool F_ShowAlert(GameObject PreAlertObj, string alertParameter, GameObject CallBackObj = null, string CallBackFunName = "") {
        if (PreAlertObj != null) {
            if(IsCanAddNewAlert(PreAlertObj,alertParameter,CallBackObj,CallBackFunName)){
                AlertInfo info = new AlertInfo();
                info.AlertObj = PreAlertObj;
                info.AlertCallBack = CallBackObj;
                info.AlertParame = alertParameter;
                info.AlertFun = CallBackFunName;
                m_ShowAlertList.Add(info);
            }
            return true;
        } 

        Debug.LogError("需要显示弹窗对象为空");
        return false;
    }

    /// <summary>
    /// With an empty CallBackFunName the alert closes at once. With a name, the view is destroyed,
    /// but the head entry and the alert camera stay in place, and the callback object gets that
    /// message without arguments; F_AfterSetAlertRetVal must be called later to close the alert.
    /// </summary>
    public void F_SetAlertRetVal(EM_AlertRetVal val, string CallBackFunName = "",string retStr = "") {
        //保存之前的返回值
        m_alertRetStr = retStr;
        //取消底色
        F_SetAlertBackAlpha(0.2f);
        //销毁弹框提示界面
        if (m_alertView != null) {
            Destroy(m_alertView);
            m_alertView = null;
        }
        //存在回调，
        if (CallBackFunName == string.Empty) {
            F_AfterSetAlertRetVal(val);
        } else if (CallBackFunName != string.Empty && m_ShowAlertList.Count > 0 && !m_IsLevelUpOrRace && m_ShowAlertList[0].AlertCallBack != null) {
            m_IsLevelUpOrRace = true;
            m_ShowAlertList[0].AlertCallBack.SendMessage(CallBackFunName, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Delivers val as the argument of the head entry's AlertFun on its callback object and then
    /// removes the head; Update shows the next queued alert on a later frame.
    /// </summary>
    public void F_AfterSetAlertRetVal(EM_AlertRetVal val) {
        m_ReturnVal = val;
        m_AlertCamera.transform.gameObject.SetActive(false);
        //恢复底色
        F_SetAlertBackAlpha(0.8f);
        //为了多次弹出框按顺序，因此回调存在问题的放到这里
        if (m_ShowAlertList.Count > 0) {
            if (m_ShowAlertList[0].AlertCallBack != null) {   //调用回调函数
                m_ShowAlertList[0].AlertCallBack.SendMessage(m_ShowAlertList[0].AlertFun, m_ReturnVal, SendMessageOptions.DontRequireReceiver);
                m_ShowAlertList[0].AlertCallBack = null;
            }
            // Removing the head is what moves the queue forward.
            m_ShowAlertList.RemoveAt(0);
        }
        
        m_IsShowAlert = false;
        m_IsLevelUpOrRace = false;
    }

    /// <summary>
    /// Returns false, and adds nothing, when a queued entry has the same prefab and parameter and
    /// its callback object and function name are each unset or equal to the new ones; that entry
    /// then takes the new callback. E.g. queued (A, "5", null, "") plus a call with (A, "5", obj,
    /// "OnOk") gives one entry (A, "5", obj, "OnOk").
    /// </summary>
    private bool IsCanAddNewAlert(GameObject PreAlertObj,string alertParameter, GameObject CallBackObj, string CallBackFunName) {
        for (int i = 0; i < m_ShowAlertList.Count; i++) {
            if (m_ShowAlertList[i].AlertObj == PreAlertObj && m_ShowAlertList[i].AlertParame == alertParameter) {
                if ((m_ShowAlertList[i].AlertCallBack == null || m_ShowAlertList[i].AlertCallBack == CallBackObj)) {
                    if (m_ShowAlertList[i].AlertFun == string.Empty || m_ShowAlertList[i].AlertFun == CallBackFunName) {
                        m_ShowAlertList[i].AlertCallBack = CallBackObj;
                        m_ShowAlertList[i].AlertFun = CallBackFunName;
                        return false;
                    }
                }
            }
        }
        return true;
    }

    public EM_AlertRetVal V_getLastAlertRetVal {
        get { return m_ReturnVal; }
    }

    public EM_AlertStyle V_getLastAlertStyle {
        get { return m_ShowAlertStyle; }
    }

    /// <summary>
    /// 获取弹框提示操作的结果
    /// </summary>
    public string V_getLastAlertRetString {
        get { return m_alertRetStr; }
    }

    /// <summary>
    /// 设置底色透明度
    /// </summary>
    public void F_SetAlertBackAlpha(float Alpha) {
        // Clamped to [0, 1], e.g. 1.5 becomes 1; only the alpha channel changes.
        if (Alpha > 1) Alpha = 1;
        else if (Alpha < 0.0f) Alpha = 0.0f;

        if (m_AlertBtnImg != null) {
            m_AlertBtnImg.color = new Color(m_AlertBtnImg.color.r, m_AlertBtnImg.color.g, m_AlertBtnImg.color.b, Alpha);
        }
    }

    /// <summary>
    /// 启动弹框提示
    /// </summary>
    void ShowAlertInUpdate() {
        // With a null prefab the entry stays at the head, so Update returns to it on the next
        // frame.
        if (m_ShowAlertList[0].AlertObj != null) {
            m_alertView = (GameObject)Instantiate(m_ShowAlertList[0].AlertObj);
            // A prefab without an AlertHandler view is dropped from the queue below.
            AlertHandler alert = m_alertView.GetComponent<ViewBase>() as AlertHandler;
            if (alert != null) {
                //显示弹框提示的标题、内容
                m_AlertCamera.transform.gameObject.SetActive(true);
                alert.F_ShowAlert(m_ShowAlertList[0].AlertParame);
                //设置宿主对象是最上层对象
                m_alertView.transform.parent = m_AlertCamera.transform;
                m_alertView.transform.localPosition = new Vector3(0, 0, -1);
                m_alertView.transform.localScale = new Vector3(1, 1, 1);
                m_alertView.SetActive(true);
                m_IsShowAlert = true;
            } else {
                Debug.LogWarning("弹出框创建了对象，但是无法拿到调用接口");
                Destroy(m_alertView);
                m_alertView = null;
                m_ShowAlertList.RemoveAt(0);
            }
        } else {
            Debug.LogWarning("弹出框的预制件对象未找到");
        }

    }


    /// <summary>
    /// 公共显示提示框
    /// </summary>
    public void F_ShowPopTipsWindow(EM_TipsStyle style, string alertParameter, int PosX, int PosY, int PosZ = -202) {
        // Only stored here; nothing is instantiated until the next Update.
        m_TipsStyleTmp = style;
        m_tipsParTmp = alertParameter;
        m_tipsPosXTmp = PosX;
        m_tipsPosYTmp = PosY;
        m_TipsPosZTmp = PosZ;

        m_IsShowTips = true;
    }

    /// <summary>
    /// 启动弹框提示
    /// </summary>
    void ShowTipsInUpdate() {
        // Only one tip exists at a time; a new request destroys the previous one.
        if (m_TipView != null) {
            Destroy(m_TipView);
        }
        // The style's enum value indexes Tips_OftenUse.
        m_TipView = (GameObject)Instantiate(Tips_OftenUse[(int)m_TipsStyleTmp]);
        if (m_TipView != null) {
            // Precondition: the prefab's ViewBase component has to be a TipsHandler for this
            // direct cast to succeed.
            TipsHandler tips = (TipsHandler)m_TipView.GetComponent<ViewBase>();
            if (tips != null) {
                //显示弹框提示的标题、内容
                tips.F_ShowTip(m_tipsParTmp);
                //设置宿主对象是最上层对象
                m_TipView.transform.parent = m_ScenceRoot.transform;
                m_TipView.transform.localPosition = new Vector3(m_tipsPosXTmp, m_tipsPosYTmp, m_TipsPosZTmp);
                m_TipView.transform.localScale = new Vector3(1, 1, 1);
                m_TipView.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 场景切换开门关门背景动画
    /// </summary>
    /// <param name="isChange">表示是开门动画:false;或者是关门动画:true</param>
    public void F_PlayChangeAnim(bool isChange){
        // Nothing plays if no scene root was found.
        if (m_ScenceRoot != null) {
            GameObject animObj = (GameObject)Instantiate(Pre_ChangeScenceAnim);
            animObj.name = "ChangeAnim";
            animObj.transform.parent = m_ScenceRoot.transform;
            animObj.transform.localPosition = new Vector3(0, 0, -500);
            animObj.transform.localScale = new Vector3(2000, 2000, 1);

            ChangeScence_pre changeAnim = animObj.GetComponentInChildren<ChangeScence_pre>();
            if (changeAnim != null) {
                changeAnim.CallObj = ChangeScenceCallObj;
                changeAnim.F_ShowAAnim(isChange);
            }
        }
    }

    //该类专门用于存储一个弹出框具体的创建对象还有各项信息，主要功能就是用于添加缓存队列使用
    private class AlertInfo
    {
        public GameObject AlertObj = null;      //需要被显示出来的弹出框对象
        public GameObject AlertCallBack = null; //弹出框带回结果---回调函数的宿主对象
        public string AlertParame = string.Empty;//弹出框带进去的参数
        public string AlertFun = string.Empty;   //回调宿主对象的函数
    }
    //存储要显示的弹出框列表
    List<AlertInfo> m_ShowAlertList = new List<AlertInfo>();
}
