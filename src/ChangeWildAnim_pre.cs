/*
 * Destroys its own GameObject as soon as PlayAnimEnd is called.
 */
using UnityEngine;

/// <summary>
/// 使用说明：替换wild播放动画,dla动画结束的时候
/// </summary>


public class ChangeWildAnim_pre : MonoBehaviour
{
    void PlayAnimEnd()
    {
        Destroy(this.gameObject);
    }
}
