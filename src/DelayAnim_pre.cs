/*
 * A looping sprite animation for the tellers bar plays two passes and then reports back to its
 * parent bar before destroying itself. DiamondBar_pre instantiates it and calls F_Init at once, so
 * the atlas and sprite are ready before Unity runs Start, which begins playback. Update drives the
 * AnimHandle each frame. PlayAnimLastFrame is named as the handle's callback and counts calls to
 * decide when to restart or finish. EndDelayAnim then calls DiamondBar_pre.EndDelayAnim on the
 * parent.
 */
using UnityEngine;
public class DelayAnim_pre : ViewBase {
	
	public UIAtlas m_DelayAtlas;
	public UISprite DelayImg;
	
	private bool m_PlayAnim = false;
	private AnimHandle m_DelayAnim = new AnimHandle();
	
	private int m_AnimCount = 0;
	private int m_AnimPlayCount = 0;
	
	/// <summary>
	/// Callback calls per pass; after 16 the animation is restarted.
	/// </summary>
	private int m_AnimMaxCount = 16;
	/// <summary>
	/// Passes before finishing: with 16 and 2, the object ends on the 32nd callback.
	/// </summary>
	private int m_AnimPlayMaxCount = 2;
	
	// Use this for initialization
	void Start () {
		SatrtPlayDelayAnim();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_PlayAnim) {
			m_DelayAnim.F_Update();
        }	
	}
	
	public void F_Init(float PosX,float PosY) {
		
		safeUseDB();
		
		DelayImg.atlas = InitWildAnimRes("CollectAnim", m_DelayAtlas);
		DelayImg.spriteName = "01";
        DelayImg.MakePixelPerfect();
		m_DelayAnim.F_AddAnimAtlas(DelayImg.atlas);
		m_DelayAnim.F_SetPlayAnimObj(DelayImg);

         //播放速度
		m_DelayAnim.AnimPlaySpeed = 15;
		
		
		// Offsets the current local position by the given values and fixes z at -5;
		// CreateDelayAnim passes 0 and 0, so there only the depth changes.
		transform.localPosition = new Vector3(transform.localPosition.x-PosX,transform.localPosition.y-PosY,-5);
	}
	
	private void SatrtPlayDelayAnim() {
		 
         m_PlayAnim = true;
         DelayImg.enabled = true;

        

         // Only starts the handle if it is idle, so a second call does not restart a running
         // animation.
         if (!m_DelayAnim.IsPlayingAnim) {
             m_DelayAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");
         }		 
	}

    //初始化动画资源
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        // Reuses an atlas already registered under this name; otherwise it builds one from the
        // current room's texture, using the model atlas as a template.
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
		// Example: the 16th callback restarts the animation and raises the pass count to 1; the
		// 32nd raises it to 2 and ends the effect.
		if (m_AnimCount>=m_AnimMaxCount) {
            RepalyAnim();
			m_AnimPlayCount++;
			if (m_AnimPlayCount>=m_AnimPlayMaxCount) {
				EndDelayAnim();
			}			 
        }  
	}
	
	private void RepalyAnim() {
		m_AnimCount = 0;
		m_DelayAnim.F_StopPlayAnim();
        m_DelayAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayAnimLastFrame");	
	}
	
	public void EndDelayAnim(){
    	m_AnimCount = 0;
		m_AnimPlayCount = 0;
		DelayImg.enabled = false;
	    m_DelayAnim.F_StopPlayAnim();
	    // Needs the parent to carry DiamondBar_pre, which holds because CreateDelayAnim parents
	    // this object to the bar's transform.
	    transform.parent.GetComponent<DiamondBar_pre>().EndDelayAnim();
	    Destroy(gameObject);
	}
	 
}
