/*
 * Maps each event id to a list of EventHandler objects; SendEvent calls HandleEventMsg on every
 * handler registered for the id. The object survives scene loads, but the registry is emptied on
 * every load, so handlers must register again in the new scene. The same object can't be
 * registered twice for one id.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {
    //存储事件处理的列表为key两成的结构，key为事件ID，item为列表，用于存放对应ID的回调函数
    Dictionary<int, List<EventHandler>> m_EventList = new Dictionary<int, List<EventHandler>>();

    void Start() {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnLevelWasLoaded(int level) {
        CleanAllHandle();
    }

    //客户端的界面(或服务器)向需要注册事件监听功能的对象注册监听事件的方法
    public bool RegisterEvent(EM_GAMEEVENT eventId, EventHandler obj) {
        #region 事件合法性检查
        if (obj == null) {
            Debug.Log("Register obj is null");
            return false;
        }
        #endregion

        #region  执行插入操作
        int iEventId = (int)eventId;
        if (m_EventList.ContainsKey(iEventId)) {
            // Registering the same object twice for one id fails with false and leaves the list
            // unchanged.
            if (FindSameObj(iEventId, obj) == -1) {
                m_EventList[iEventId].Add(obj);
            }
            else {
                Debug.Log("插入已经拥有的事件,event id = " + iEventId);
                return false;
            }
        }
        else {
            m_EventList.Add(iEventId, new List<EventHandler>());
            m_EventList[iEventId].Add(obj);
        }
        return true;
        #endregion
    }

    //反注册
    public bool UnregisterEvent(EM_GAMEEVENT eventId, EventHandler obj) {
        #region 事件合法性检查
        if (obj == null) {
            return false;
        }
        #endregion

        #region  反注册
        int iEventId = (int)eventId;
        if (m_EventList.ContainsKey(iEventId)) {
            int index = FindSameObj(iEventId, obj);
            if (index == -1) {
                return false;
            }
            // Only that id's list shrinks; an emptied list stays in the dictionary.
            m_EventList[iEventId].RemoveAt(index);
            return true;
        }
        return false;
        #endregion
    }

    /// <summary>
    /// 解除指定对象对所有传递事件的监听
    /// </summary>
    public bool UnregisterObjForAllEvent(EventHandler obj) {
        // Returns true even when obj was not registered anywhere.
        if (obj == null) return false;

        //事件处理对象队列：key为事件ID；value为处理该事件的列表
        foreach (KeyValuePair<int, List<EventHandler>> ite in m_EventList)
        {
            //key为事件ID ，value为指定处理该事件的类列表
            //遍历处理该事件的处理类列表 
            for (int i = 0; i < ite.Value.Count; i++)
            {
                if (ite.Value[i] == obj)
                {
                    ite.Value.Remove(ite.Value[i]);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 公共发送事件
    /// </summary>
    public void SendEvent(EM_GAMEEVENT eventId, object Parameter1 = null, object Parameter2 = null) {
        int iEventId = (int)eventId;
        if (m_EventList.ContainsKey(iEventId)) {
            // Handlers run in the order they registered. A copy is walked, so one that unregisters
            // while handling does not make the next one miss the event; one removed meanwhile is skipped.
            List<EventHandler> handlers = m_EventList[iEventId];
            foreach (EventHandler handler in handlers.ToArray()) {
                if (handlers.Contains(handler)) {
                    handler.HandleEventMsg(eventId, Parameter1, Parameter2);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan by reference that returns the index or -1; callers check that evId is a key
    /// first.
    /// </summary>
    int FindSameObj(int evId, EventHandler obj) {
        for (int i = 0; i < m_EventList[evId].Count; i++) {
            if (m_EventList[evId][i] == obj) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 清除所有的监听对象
    /// </summary>
    void CleanAllHandle() {
        // Lists are emptied before the dictionary itself is cleared.
        foreach (KeyValuePair<int, List<EventHandler>> ite in m_EventList) {
            ite.Value.Clear();
        }
        m_EventList.Clear();
    }
}
