/*
 * A single flying point sprite. F_Init loads its image from the room pack and sets the tween's
 * start and end. The next Update enables the tween, and TweenFinished destroys the object when
 * invoked.
 */
using UnityEngine;

public class DiamondPoint_pre : ViewBase {
	public UISprite DiamondPoint;
	public TweenPosition DiaPointAnim;

	private bool m_IfStartMove = false; 
	// Use this for initialization
	void Start () {
	    safeUseDB();
	}
	
	// Update is called once per frame
	void Update () {
		// Enabling is deferred to the first Update after F_Init, and the flag is cleared so it
		// happens only once.
		if (m_IfStartMove)
        {
            m_IfStartMove = false;
            DiaPointAnim.enabled = true;
        }
	}
	
	public void F_Init(float fromX, float fromY, float toX, float toY)
    {

        safeUseDB();
        //获取图片设置
        string ImgName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondPointName;
        string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D fullTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(room, ImgName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondPoint, ImgName, fullTexture, "AllPngWH");
        DiamondPoint.MakePixelPerfect();

        // The start is the world position minus the given offset, and the end is the target as
        // given; both sit at z -20.
        DiaPointAnim.from = new Vector3(transform.position.x - fromX, transform.position.y - fromY, -20);
        DiaPointAnim.to = new Vector3(toX, toY, -20);
        m_IfStartMove = true;
    }

    //播放完毕，删除Obj
    private void TweenFinished()
    {
        Destroy(gameObject);
    }
}
