/*
 * Builds the end-of-minigame result window once, in Start. It places the window, button, info
 * image and total-score label using positions from the redouble game-position data. It then sizes
 * the button's collider to the button image after that image is made pixel-perfect. If the data
 * names an end light, the light sprite is loaded from the current mission's resource pack and
 * Update spins it every frame. A bonus sound plays when sound effects are on.
 */
using UnityEngine;

public class EndWin_pre : ViewBase {
	
	//公用变量
	public BoxCollider EndBtn;
	public AudioClip BonusSound;
	public UISprite ImgEndBtn;
	public UISprite ImgEndWin;
	public UILabel LabAllScore;
	public UISprite EndLight;
	
	Vector2 m_winPos;
	Vector2 m_endBtn;
	Vector2 m_ImgEndWin;
	Vector2 m_allScorePos;
	Vector3 m_BtnImgSize;
	
	bool m_IfEndLight=false;
	
	void Start()
	{
		safeUseDB() ;
		SetImgSizeAndPos();
		// SetBtnSize must follow SetImgSizeAndPos, because m_BtnImgSize is only filled there from
		// the pixel-perfect button scale; called earlier, the collider would get a zero size.
		SetBtnSize();
		if(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.EndLight!=string.Empty)
		{
			InitLight();
		}
			
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BonusSound,false) ;
		}
	}
	
	void Update()
	{
		if(m_IfEndLight)
		{
			// Turns about its own centre on the z axis at 20 degrees per second, so a 0.05 s frame
			// turns it 1 degree.
			EndLight.transform.RotateAround(EndLight.transform.position, Vector3.forward, 20 * Time.deltaTime);
		}
	}
	
	void InitLight()
	{
		EndLight.gameObject.SetActive(true);
		m_IfEndLight=true;
		string ActName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D tex=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ActName,m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.EndLight);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(EndLight,m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.EndLight,tex,"AllPngWH",string.Empty);
		EndLight.transform.localScale=new Vector3(820,820,0);
	}
	
	void SetBtnSize()
	{
		EndBtn.size=m_BtnImgSize;
	}
	
	void SetImgSizeAndPos()
	{
		m_winPos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.endWinPos;
		m_endBtn=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.endBtnPos;
		m_ImgEndWin=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.endInfoPos;
		m_allScorePos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.endScorePos;
		
		//win
		this.transform.localPosition=new Vector3(m_winPos.x , m_winPos.y , this.transform.localPosition.z);
		
		//btn
		EndBtn.transform.localPosition=new Vector3(m_endBtn.x , m_endBtn.y , EndBtn.transform.localPosition.z);
		ImgEndBtn.spriteName="endBtn";
		ImgEndBtn.MakePixelPerfect();
		m_BtnImgSize=ImgEndBtn.transform.localScale;
		
		//ImgEndWin
		 ImgEndWin.transform.localPosition=new Vector3(m_ImgEndWin.x , m_ImgEndWin.y , ImgEndWin.transform.localPosition.z);
		ImgEndWin.spriteName="endWin";
		ImgEndWin.MakePixelPerfect();
		
		LabAllScore.transform.localPosition=new Vector3(m_allScorePos.x , m_allScorePos.y , LabAllScore.transform.localPosition.z);
		LabAllScore.text=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward.ToString("n0");
	}
	
}
