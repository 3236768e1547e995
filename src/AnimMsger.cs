/*
 * 动画结束传递信息关机件
 */
using UnityEngine;

/// <summary>
/// Forwards an AnimEnd call by SendMessage to method FunName on Obj; nothing happens when Obj is
/// unset.
/// </summary>
public class AnimMsger : MonoBehaviour
{
    /// <summary>
    /// 动画结束后接受信息的对象
    /// </summary>
    public GameObject Obj;
    /// <summary>
    /// 动画结束后调用的方法
    /// </summary>
    public string FunName;

    /// <summary>
    /// 动画结束时被调用
    /// </summary>
    void AnimEnd()
    {
        if (Obj != null)
            Obj.SendMessage(FunName);
    }
}
