/*
 * Loops a box's idle sprite animation. F_Init gets or builds an atlas for the named animation,
 * scales the object and hands the sprite to an AnimHandle at speed 7. Start begins playback,
 * Update advances the handle while m_PlayAnim is set, and F_PlayAnimEnd stops the handle and hides
 * the sprite.
 */
using UnityEngine;

public class BoxAnim_pre : ViewBase {
	public UIAtlas BoxAtlas;
	public UISprite SpecAnimImg;
	
	private bool m_PlayAnim = false;
	private int m_AnimCount = 0;	
	private AnimHandle m_BoxAnim = new AnimHandle();
	/// <summary>
	/// PlayAnimLastFrame restarts playback when the count first exceeds this value, which happens
	/// on the 15th callback.
	/// </summary>
	private int m_AnimMaxCount = 14;
	
	public void F_Init(string anim, Vector2 zoom) 
	{
		safeUseDB();
		transform.localScale = new Vector3(zoom.x, zoom.y, 1);
		SpecAnimImg.atlas = InitWildAnimRes(anim, BoxAtlas);
		SpecAnimImg.spriteName = "01";
		SpecAnimImg.MakePixelPerfect();
		m_BoxAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
		m_BoxAnim.F_SetPlayAnimObj(SpecAnimImg);
		m_BoxAnim.AnimPlaySpeed = 7;
	}
	
	// Use this for initialization
	void Start () {
		safeUseDB();
		m_PlayAnim = true;
		
		SpecAnimImg.enabled = true;
		if(!m_BoxAnim.IsPlayingAnim)
		{
			m_AnimCount = 0;
			// The callback is named by a string, so renaming PlayAnimLastFrame breaks it without
			// any compile error.
			m_BoxAnim.F_StartPlayAnim(true,true, gameObject,"PlayAnimLastFrame");
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(m_PlayAnim)
		{
			m_BoxAnim.F_Update();
		}
	}
	
	private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
	{
		// An atlas already registered under resName is reused. Otherwise one is built from the
		// current mission's texture of that name, with modelAtlas passed along.
		UIAtlas atlasCache = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
		if(atlasCache == null)
		{
			string slotId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
			UnityEngine.Texture2D png = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId,resName);
			atlasCache = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(png, resName, modelAtlas, "line") ;
		}
		return atlasCache;
			
	}
	
	public void F_PlayAnimEnd()
	{
		m_PlayAnim = false;
		SpecAnimImg.enabled = false;
		m_BoxAnim.F_StopPlayAnim();
	}
	
	void PlayAnimLastFrame()
	{
		++m_AnimCount;
		if(m_AnimCount > m_AnimMaxCount)
		{
			RestartFram();
		}
	}
	
	void RestartFram()
	{
		m_AnimCount = 0;
		m_BoxAnim.F_StopPlayAnim();
		m_BoxAnim.F_StartPlayAnim(true,true, gameObject,"PlayAnimLastFrame");
	}
}
