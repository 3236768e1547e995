/*
 * Drives one selectable box in the mini game. F_InitBoxInfo sets the box id and the targets for
 * flying effects. Start reads the box type and box data and sets up images, label layout, audio
 * and particle textures. Clicks go to the parent by id until the box is opened, and F_StartOpenBox
 * stores the result and starts the opening tween. F_GameEnd reveals an unpicked box in a dimmed
 * style, and PlayOpenSelectItem shows a score or a bonus image based on the stored value.
 */
using UnityEngine;
using System.Collections;

public class PlayGameClickBox_pre : ViewBase {
	public BoxCollider SelectClickBox;
	public UISprite CovertImg;
	public TweenAlpha CovertTween;
	
	public BoxAnim_pre BoxAnim;
	public OpenBox_pre OpenBoxAnim;
	public TweenAlpha AnimTween;
	
	public UISprite ContentImg;
	public TweenAlpha ContentTween;
	
	public UILabel ScoreNum;
	public TweenAlpha ScoreTween;
	
	public GameObject RedFly;
	public GameObject GreenFly;
	
	public Material AddPicks;
	public Material AddMutil;
	
	private bool m_IsOpen = false;
	private bool m_IsEndOpen = false;
	/// <summary>
	/// A positive value is shown as a score. A value of -1 selects the addMutil images and the
	/// green flyer, and -2 selects the addPicks images and the red flyer.
	/// </summary>
	private int m_boxScore = 0;
	
	private float m_TouchX;
	private float m_TouchY;
	
	private AudioClip m_SelScore;
	
	private Transform m_ParentTrans;
	
	private int m_BoxId;
	private EM_GameBox m_boxType;
	private Hashtable m_boxInfo;
	private Vector2 m_mulPos;
	private Vector2 m_stepPos;
	private string m_showImgName = string.Empty;
	private string m_scoreImgName = string.Empty;
	
	private string m_AddMutli = string.Empty;
	private string m_AddPicks = string.Empty;
	private string m_AddMutliGray = string.Empty;
	private string m_AddPicksGray = string.Empty;
	
	private string openBoxName = "OpenBox";
	// Use this for initialization
	public void F_InitBoxInfo (int boxId, Vector2 mulPos, Vector2 stepPos) {
		// Start does not call safeUseDB itself; this method does. The boxId set here indexes the
		// comma lists in the box data.
		safeUseDB();
		m_BoxId = boxId;
		m_mulPos = mulPos;
		m_stepPos = stepPos;
	}
	
	// Use this for initialization
	void Start () {
		m_ParentTrans = gameObject.transform.parent;
		m_boxType = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.BoxType;
		m_boxInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.BoxData;
		SetImg();
		InitAudioRes();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void SetImg()
	{
		switch (m_boxType) {
			case EM_GameBox.boxOpenStateWaitAnim:
				// waitAnim is a comma list indexed by box id, so "a,b,c" with id 1 gives "b".
				// Other box types leave BoxAnim uninitialised.
				string[] animInfo = m_boxInfo["waitAnim"].ToString().Split(',');
				string[] animZoom = m_boxInfo["waitAnimZoom"].ToString().Split(',');
				Vector2 StartZoom = new Vector2(float.Parse(animZoom[0]), float.Parse(animZoom[1]));
				BoxAnim.F_Init(animInfo[m_BoxId], StartZoom);
				break;
		}
		
		string[] ScoreLabPos = m_boxInfo["UpLabPos"].ToString().Split(',');
		string[] ScoreLabSize = m_boxInfo["UpLabSize"].ToString().Split(',');
		string[] clickBoxSize = m_boxInfo["CovertImgSize"].ToString().Split(',');
		// The click collider takes the CovertImgSize width and height, with depth 1.
		SelectClickBox.size =  new Vector3(float.Parse(clickBoxSize[0]), float.Parse(clickBoxSize[1]), 1);
		ScoreNum.transform.localPosition = new Vector3(float.Parse(ScoreLabPos[0]), float.Parse(ScoreLabPos[1]), -3);
		ScoreNum.transform.localScale = new Vector3(float.Parse(ScoreLabSize[0]), float.Parse(ScoreLabSize[1]), 1);
		string[] imgArr = m_boxInfo["ContentImgList"].ToString().Split(',');
		m_scoreImgName = imgArr[m_BoxId];
		m_AddMutli = m_boxInfo["addMutil"].ToString();
		m_AddPicks = m_boxInfo["addPicks"].ToString();
		m_AddMutliGray = m_boxInfo["addMutilGray"].ToString();
		m_AddPicksGray = m_boxInfo["addPicksGray"].ToString();
	}
	
	private void InitAudioRes()
	{
		string slotId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		m_SelScore = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(slotId, "MiniGameHitScore");
		ChangeParSysRes();
	}
	
	void OnClick()
	{
		// An opened box no longer reports clicks, and the parent receives the id through
		// SendMessage.
		if(!m_IsOpen)
		{
			transform.parent.SendMessage ("ClickBoxReturnValue", m_BoxId);
		}
		
	}
	
	public void F_GameEnd(int result)
	{
		m_IsEndOpen = true;
		m_boxScore  = result;
		PlayOpenSelectItem();
	}
	
	
	private void OpenBoxAnimStart()
	{
		OpenBoxAnim.F_Init(openBoxName);
		OpenBoxEnd();
	}
	
	private void OpenBoxEnd()
	{
		PlayOpenSelectItem();
	}
	
	private void PlayAudio()
	{
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore,
                                       false);
		}
	}
	
	public void F_StartOpenBox(int boxScore)
	{
		// Setting this flag first stops any further OnClick reports.
		m_IsOpen = true;
		m_boxScore = boxScore;
		AnimTween.enabled = true;
	}
	
	public bool V_IsOpen
	{
		get{return m_IsOpen;}
	}
	
	private void SetScoreLab()
	{
		string[] rgbStr = m_boxInfo["ScoreColor"].ToString().Split(',');
		float rate_r = float.Parse(rgbStr[0])/255;
		float rate_g = float.Parse(rgbStr[1])/255;
		float rate_b = float.Parse(rgbStr[2])/255;
		ScoreNum.color = new Color(rate_r, rate_g, rate_b);
	}
	
	private void PlayOpenSelectItem()
	{
		string slotId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if(m_boxScore > 0)
		{
			SetScoreLab();
			ScoreNum.text = m_boxScore.ToString("n0");
			m_showImgName = m_scoreImgName;
		}
		else
		{
			// For 0 or any value other than -1 and -2, no cover name is chosen. m_showImgName then
			// keeps its earlier value, which is empty before the first reveal.
			if(m_boxScore == -1)
			{ 
				if(m_IsEndOpen)
				{ 
					m_showImgName = m_AddMutliGray;
				}
				else
				{
					m_showImgName = m_AddMutli;
				}
			}
			else if(m_boxScore == -2)
			{ 
				if(m_IsEndOpen)
				{ 
					m_showImgName = m_AddPicksGray;
				}
				else
				{
					m_showImgName = m_AddPicks;
				} 
			}
			ScoreNum.enabled = false;
			// Flyers are sent only for the player's own pick, not for boxes revealed at game end.
			if(!m_IsEndOpen)
			{
				CreatFlyAnim();
			}
			if(m_showImgName != string.Empty)
			{
				Texture2D CovertImg_Texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, m_showImgName);
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CovertImg, m_showImgName, CovertImg_Texture, "AllPngWH");
			}
			
			CovertImg.MakePixelPerfect();
			CovertTween.enabled = true;
			// After the cover, the content image is also loaded from the box's score image.
			m_showImgName = m_scoreImgName;
		}
		
		if(m_showImgName != string.Empty)
		{
			Texture2D ContentImgTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, m_showImgName);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ContentImg, m_showImgName, ContentImgTexture, "AllPngWH");
		}
		
		ContentImg.MakePixelPerfect();
		ScoreTween.enabled = true;
		ContentTween.enabled = true;
		
		string[] rgbStr = m_boxInfo["NotSelColor"].ToString().Split(',');
		Color notSelColor = new Color(float.Parse(rgbStr[0])/255, float.Parse(rgbStr[1])/255, float.Parse(rgbStr[2])/255);
		// Stops the idle box animation in every case.
		BoxAnim.F_PlayAnimEnd();
		// Boxes revealed at game end are tinted with NotSelColor. A picked box hides ContentImg
		// and plays the hit sound.
		if(m_IsEndOpen)
		{
			ContentImg.color = notSelColor;
			ScoreNum.color = notSelColor;
		}
		else
		{
			ContentImg.enabled = false;
			PlayAudio();
		}
	}
	
	void OpenShowEnd()
	{
		// Only a picked box tells the parent that the opening has finished.
		if(!m_IsEndOpen)
		{ 
			transform.parent.SendMessage("BoxOpenRealy");
		}
	}
	
	private void CreatFlyAnim()
	{
		if(m_boxScore == -1)
		{
			CreatFlyObj(GreenFly, m_mulPos);
		}
		else if(m_boxScore == -2)
		{
			CreatFlyObj(RedFly, m_stepPos);
		}
	}
	
	private void CreatFlyObj(GameObject obj, Vector2 GoPos)
	{
		// Flyers start at this box's position at z -25 and are parented to the box's parent, so
		// both share one coordinate space.
		Vector3 startPos = new Vector3(transform.localPosition.x, transform.localPosition.y, -25);
		GameObject flyObj = (GameObject)Instantiate(obj);
		flyObj.name = "Fly";
		flyObj.transform.parent = m_ParentTrans;
		flyObj.transform.localPosition = startPos;
		flyObj.transform.localScale = new Vector3(1, 1, 1);
		// A prefab without RedFly_pre is placed but never given a target.
		RedFly_pre flyScr = flyObj.GetComponent<RedFly_pre>();
		if(flyScr != null)
		{
			flyScr.Init(GoPos.x, GoPos.y);
		}
	}
	
	private void ChangeParSysRes()
	{
		string slotId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D parTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, "MiniGame");
		string resName = m_boxInfo["Picks"].ToString();
		// An empty Picks name or a missing texture leaves the material's texture as it was.
		if(AddPicks != null && resName != string.Empty)
		{
			parTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, resName);
			if(parTexture != null)
			{
				// Materials are shared assets, so this swap affects every renderer that uses
				// AddPicks.
				AddPicks.mainTexture = parTexture;
			}
		}
		
		resName = m_boxInfo["Mutil"].ToString();
		if(AddMutil != null && resName != string.Empty)
		{
			parTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, resName);
			if(parTexture != null)
			{
				AddMutil.mainTexture = parTexture;
			}
		}
	}
}
