/*
 * Flies an object from its current local position to a target point, fades it out and then
 * destroys it. Init has to run before Start for its target to replace the default of (400, -400),
 * and z stays at -25 throughout.
 */
using UnityEngine;

public class RedFly_pre : MonoBehaviour
{
    public TweenPosition MoveTween;
    public TweenAlpha HideTween;

    float m_GoX = 400;
    float m_GoY = -400;
    float m_GoZ = -25;
    // Use this for initialization
    public void Init(float GoX, float GoY)
    {
        m_GoX = GoX;
        m_GoY = GoY;
    }

    void Start()
    {
        float InitX = gameObject.transform.localPosition.x;
        float InitY = gameObject.transform.localPosition.y;

        MoveTween.from.x = InitX;
        MoveTween.from.y = InitY;
        MoveTween.from.z = m_GoZ;

        MoveTween.to.x = m_GoX;
        MoveTween.to.y = m_GoY;
        MoveTween.to.z = m_GoZ;

        MoveTween.enabled = true;
    }

    void MoveEnd()
    {
        HideTween.enabled = true;
    }

    void HideEnd()
    {
        Destroy(this.gameObject);
    }
}
