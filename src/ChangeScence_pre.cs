/*
 * Fades a full-screen sprite in or out and then acts on the result. F_ShowAAnim picks the
 * direction, and Update moves an elapsed-time counter between 0 and Duration each frame.
 * ChangeAlpha turns that counter into the sprite's alpha. A finished fade-in sends
 * OnChangeAnimPlayEnd to CallObj, and a finished fade-out destroys this object.
 */
using UnityEngine;

public class ChangeScence_pre : ViewBase
{
    public UISprite BackImg;
    public GameObject CallObj;             //回调动画播放完毕的对象
    public float Duration = 0.8f;          //持续时间

    private string m_FunName = "OnChangeAnimPlayEnd";        //调用的函数名
    float m_AllTime;                //总共走过的时间
    bool m_isChange;                //是不是进入场景变黑

    public void F_ShowAAnim(bool isChange)
    {
        m_isChange = isChange;
        if (m_isChange)
        {
            BackImg.color = new Color(1f, 1f, 1f, 0f);
            m_AllTime = 0;
        }
        else
        {
            BackImg.color = new Color(1f, 1f, 1f, 1f);
            m_AllTime = Duration;
        }
        BackImg.enabled = true;

    }
    // Update is called once per frame
    void Update()
    {
        if (m_isChange)
        {
            if (m_AllTime < Duration)
            {
                m_AllTime += Time.deltaTime;
            }
        }
        else
        {
            if (m_AllTime > 0)
            {
                m_AllTime -= Time.deltaTime;
            }
        }
        ChangeAlpha();
    }

    void ChangeAlpha()
    {
        // With Duration 0.8, a counter of 0.2 gives alpha 0.25; a fade-out only ends once the
        // counter drops below 0, not when it equals 0.
        float alpha = m_AllTime / Duration;
        BackImg.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        if (m_AllTime < 0 || m_AllTime >= Duration)
        {
            if (m_isChange)
            {
                
                if (CallObj != null)
                {
                    CallObj.SendMessage(m_FunName);
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
            
        }
    }
}
