/*
 * An icon animation plays once at a reel position and then hands control back to the collection
 * bar. DiamondBar_pre instantiates it and calls F_Init immediately, so the atlas is set before
 * Start begins playback. Update drives the AnimHandle each frame. PlayAnimLastFrame, named as the
 * handle's callback, counts calls up to 27. F_PlayAnimEnd then calls DiamondBar_pre.EndIcon16_Anim
 * on the parent and destroys the object.
 */
using UnityEngine;

public class Icon_16Anim_pre : ViewBase {
	
	public UIAtlas m_Icon_16Atlas;
    public UISprite Icon_16Img;
	
	private bool m_PlayAnim = false;
	private int m_AnimCount = 0;
	private AnimHandle m_Icon_16Anim = new AnimHandle();
	/// <summary>
	/// Callback calls before the animation ends; there is a single pass, unlike DelayAnim_pre.
	/// </summary>
	private int m_AnimMaxCount = 27;
	
	// Use this for initialization
	void Start () {
		SatrtPlayIcon_16Anim();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_PlayAnim) {
			m_Icon_16Anim.F_Update();
        }	
	}
	
	public void F_Init(float PosX,float PosY) {
		
		safeUseDB();
		
		Icon_16Img.atlas = InitWildAnimRes("icon_16_Anim", m_Icon_16Atlas);
		Icon_16Img.spriteName = "01";
        Icon_16Img.MakePixelPerfect();
		m_Icon_16Anim.F_AddAnimAtlas(Icon_16Img.atlas);
		m_Icon_16Anim.F_SetPlayAnimObj(Icon_16Img);

         //播放速度
		m_Icon_16Anim.AnimPlaySpeed = 15;
		
		
		// Takes the world position minus the given offset, the bar's local position, and assigns
		// it as the local position at z -20.
		transform.localPosition = new Vector3(transform.position.x-PosX,transform.position.y-PosY,-20);
	}
	
	private void SatrtPlayIcon_16Anim() {
		 
         m_PlayAnim = true;
         Icon_16Img.enabled = true;

        

         if (!m_Icon_16Anim.IsPlayingAnim) {
             m_Icon_16Anim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
         }		 
	}

    //初始化动画资源
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // A cached atlas is reused; otherwise one is built from the room texture using the model
        // atlas as a template.
        UIAtlas atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);

        if (atlas == null)
        {
            string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D fullTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(room, resName);

            atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(fullTexture, resName, modelAtlas, "line");
        }
        
        return atlas;
    }

	
	private void PlayAnimLastFrame() {
	    m_AnimCount++;
		if (m_AnimCount>=m_AnimMaxCount) {
            F_PlayAnimEnd();
        }  
	}
	
	
	
	public void F_PlayAnimEnd(){
    	m_AnimCount = 0;
		Icon_16Img.enabled = false;
	    m_Icon_16Anim.F_StopPlayAnim();
	    // Needs the parent to carry DiamondBar_pre, which holds because CreateIcon_16Point parents
	    // this object to the bar.
	    transform.parent.GetComponent<DiamondBar_pre>().EndIcon16_Anim();
	    Destroy(gameObject);
	}
	 
}
