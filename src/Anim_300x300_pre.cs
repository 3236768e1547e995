/*
 * Plays a looping sprite animation through an AnimHandle. Start hands it the atlas, the target
 * sprite and the speed. F_StartPlay starts it and shows the sprite, and Update advances it only
 * while m_IsStartPlay is set.
 */
using UnityEngine;

public class Anim_300x300_pre : MonoBehaviour {
	public UISprite AnimSprite;
	
	public UIAtlas AddGoldAtlas;
	
	private bool m_IsStartPlay;
	private int m_PlayMaxPic=14;
	private int m_playSpeed=10;
	
	private AnimHandle m_AddAnim=new AnimHandle();
	
	// Use this for initialization
	void Start ()
	{
		m_AddAnim.F_AddAnimAtlas(AddGoldAtlas);
		m_AddAnim.F_SetPlayAnimObj(AnimSprite);
		m_AddAnim.AnimPlaySpeed=m_playSpeed;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_IsStartPlay)
		{
			m_AddAnim.F_Update();
		}
	}
	
	private void StopPlay()
	{
		m_IsStartPlay=false;
		AnimSprite.enabled=false;
		m_AddAnim.F_StopPlayAnim();
	}
	
	
	
	public void F_StartPlay()
	{
		if(!m_AddAnim.IsPlayingAnim)
		{
			m_AddAnim.F_StartPlayAnim(true,true,gameObject,"PlayingCallBack");
			
			AnimSprite.enabled=true;
			m_IsStartPlay=true;
		}
	}
	
	private void PlayingCallBack()
	{
		// AnimHandle calls this by name on each step. Wrapping to frame 0 at index 14 makes the
		// loop run until stopped.
		if(m_AddAnim.AnimPlayIndex>=m_PlayMaxPic)
		{
			m_AddAnim.AnimPlayIndex=0;
		}
	}
}
