/*
 * Plays the box-opening sprite animation once F_Init is called. It gets or builds the atlas and
 * starts an AnimHandle that Update advances. After the last-frame callback has fired more than 14
 * times, it stops the animation, hides the sprite and sends OpenShowEnd to the parent.
 */
using UnityEngine;

public class OpenBox_pre : ViewBase {
	public UIAtlas OpenBoxAtlas;
	public UISprite SpecAnimImg;
	public int AnimSpeed = 0;
	private bool m_PlayAnim = false;
	private int m_AnimCount = 0;	
	private AnimHandle m_OpenBoxAnim = new AnimHandle();
	private int m_AnimMaxCount = 14;
	
	public void F_Init(string anim) 
	{
		safeUseDB();
		SpecAnimImg.atlas = InitWildAnimRes(anim, OpenBoxAtlas);
		SpecAnimImg.spriteName = "01";
		SpecAnimImg.MakePixelPerfect();
		m_OpenBoxAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
		m_OpenBoxAnim.F_SetPlayAnimObj(SpecAnimImg);
		// AnimSpeed comes from the inspector, unlike the fixed speed of 7 in BoxAnim_pre.
		m_OpenBoxAnim.AnimPlaySpeed = AnimSpeed;
		m_PlayAnim = true;
		
		SpecAnimImg.enabled = true;
		// A second F_Init during playback keeps the running loop and its count.
		if(!m_OpenBoxAnim.IsPlayingAnim)
		{
			m_AnimCount = 0;
			m_OpenBoxAnim.F_StartPlayAnim(true,true, gameObject,"PlayAnimLastFrame");
		}
	}
	
	// Use this for initialization
	void Start () {
		safeUseDB();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_PlayAnim)
		{
			m_OpenBoxAnim.F_Update();
		}
	}
	
	private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
	{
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
		m_OpenBoxAnim.F_StopPlayAnim();
		transform.parent.SendMessage("OpenShowEnd");
	}
	
	void PlayAnimLastFrame()
	{
		++m_AnimCount;
		if(m_AnimCount > m_AnimMaxCount)
		{
			F_PlayAnimEnd();
		}
	}
}
