/*
 * Spins its object around the Z axis at 320 degrees per second, clockwise as seen in Unity, and
 * leaves both alert callbacks empty.
 */
using UnityEngine;

public class LoadingAnim_pre : ViewBase,AlertHandler
{
    private float m_NowRondY;
    private int m_PlaySpeed = -320;
    
    void Update()
    {
        m_NowRondY += m_PlaySpeed * Time.deltaTime;
        this.transform.localEulerAngles = new Vector3(0, 0, m_NowRondY);
    }

    #region AlertHandler 成员

    public void F_ShowAlert(string Parameter)
    {
        
    }

    public void F_ClosedAlert()
    {
        
    }

    #endregion
}
