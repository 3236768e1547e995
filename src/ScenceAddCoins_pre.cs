/*
 * Plays a coin animation for a fixed number of loops and then hides it. PlayingCallBack, called by
 * AnimHandle, wraps the frame index at 15 and counts the wraps.
 */
using UnityEngine;

public class ScenceAddCoins_pre : MonoBehaviour {
	public UISprite AnimSprite;
	public UIAtlas AddGoldAtlas;
	
	private int m_countMax;
	private int m_PlayMaxPic=15;
	private int m_AllMaxPic=2;
	private bool m_IsStartPlay;
	
	private AnimHandle m_AddAnim=new AnimHandle();
   
	// Use this for initialization
	void Start () {
		m_AddAnim.F_AddAnimAtlas(AddGoldAtlas);
		m_AddAnim.F_SetPlayAnimObj(AnimSprite);
	}
	
	// Update is called once per frame
	void Update () {
		if(m_IsStartPlay)
		{
			m_AddAnim.F_Update();
		}
	}
	
	private void StopPlay()
	{
		m_IsStartPlay=false;
		m_countMax=0;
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
		if(m_AddAnim.AnimPlayIndex>=m_PlayMaxPic)
		{
			m_AddAnim.AnimPlayIndex=0;
			m_countMax++;
			// The second wrap stops play. StopPlay zeroes the count, so the next F_StartPlay again
			// runs two loops.
			if(m_countMax>=m_AllMaxPic)
				StopPlay();
		}
	}
}
