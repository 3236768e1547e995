// Stand-in for NGUI's panels (UIPanel, UIDraggablePanel, UIDragPanelContents) and UICenterOnChild with the project's paging additions.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    public UIScrollBar verticalScrollBar;
    // Called when a drag of the panel's contents ends.
    public OnDragFinished onDragFinished;
}

public class UIDragPanelContents : MonoBehaviour
{
}

// Keeps one child in the middle: this transform moves so that the child sits at its parent's origin.
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    GameObject mCenteredObject;
    int mCenteredIndex;
    bool mMoving;
    Vector3 mTarget;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    // Centres the child at index; at once when noAnimation, else it springs there.
    public void F_SetShowGroupIndex(int index, bool noAnimation)
    {
        if (transform.childCount == 0) return;
        mCenteredIndex = Mathf.Clamp(index, 0, transform.childCount - 1);
        Transform child = transform.GetChild(mCenteredIndex);
        mCenteredObject = child.gameObject;
        Vector3 pos = transform.localPosition;
        mTarget = new Vector3(-child.localPosition.x, -child.localPosition.y, pos.z);
        mMoving = !noAnimation;
        if (noAnimation) transform.localPosition = mTarget;
    }

    // Sent by a page's "next" button.
    void ChangeNextGroup()
    {
        F_SetShowGroupIndex(mCenteredIndex + 1, false);
    }

    // Sent by a page's "previous" button.
    void ChangeUpGroup()
    {
        F_SetShowGroupIndex(mCenteredIndex - 1, false);
    }

    void Update()
    {
        if (!mMoving) return;
        Vector3 pos = transform.localPosition;
        float t = Mathf.Min(1f, springStrength * Time.deltaTime);
        pos = new Vector3(Mathf.Lerp(pos.x, mTarget.x, t), Mathf.Lerp(pos.y, mTarget.y, t), pos.z);
        if (Mathf.Abs(pos.x - mTarget.x) < 0.5f && Mathf.Abs(pos.y - mTarget.y) < 0.5f)
        {
            pos = mTarget;
            mMoving = false;
        }
        transform.localPosition = pos;
    }
}
