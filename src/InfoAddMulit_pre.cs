/*
 * Shows the multiplier value in two labels and animates it at game end. Start styles AddMulit from
 * the game data, copies its look and position onto StayScoreLab, and records the start position.
 * F_Init and F_ChangeToValue set both texts. F_EndGameStartAddMutil tweens from the recorded
 * position to a target and keeps the callback, which MoveEnd invokes after hiding the label and
 * showing the change image.
 */
using UnityEngine;
using System.Collections;

public class InfoAddMulit_pre : ViewBase {
	public UILabel AddMulit;
	public UILabel StayScoreLab;
	private Vector2 m_addMulitPos;
	private Hashtable m_gameInfo;
	public TweenPosition MoveTween;
	public TweenRotation RotationTween;
	public UISprite ChangeImg;
	public UISpriteAnimation ChangeAnim;

	private NetManager.RequestCallbackStringTable m_moveEndCallBack;
	private string m_ChangeRes = "OpenBox";
	private string m_LastInfo = string.Empty;
	
	// Use this for initialization
	void Start () {
		safeUseDB();

		m_gameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.GameData;
		if(m_gameInfo.ContainsKey("MutilLabColor"))
		{
			// MutilLabColor is "r,g,b" in the 0–255 range. For example, "255,128,0" gives (1,
			// 0.502, 0), and fewer than three values throws.
			string[] valStr = m_gameInfo["MutilLabColor"].ToString().Split(',');
			float rate_r = float.Parse(valStr[0])/255;
			float rate_g = float.Parse(valStr[1])/255;
			float rate_b = float.Parse(valStr[2])/255;
			AddMulit.color = new Color(rate_r, rate_g, rate_b);
		}
		if(m_gameInfo.ContainsKey("MutilLabSize"))
		{
			string[] valStr = m_gameInfo["MutilLabSize"].ToString().Split(',');
			float size_x = float.Parse(valStr[0], System.Globalization.CultureInfo.InvariantCulture);
			float size_y = float.Parse(valStr[1], System.Globalization.CultureInfo.InvariantCulture);
			AddMulit.transform.localScale = new Vector3(size_x, size_y, 1);
		}
		
		initPlayAnim();
		
		StayScoreLab.color = AddMulit.color;
		StayScoreLab.transform.localScale = AddMulit.transform.localScale;
		StayScoreLab.transform.localPosition = AddMulit.transform.localPosition;
		
		// F_EndGameStartAddMutil tweens from this value, so calling it before Start moves the
		// label from (0,0).
		m_addMulitPos = new Vector2(AddMulit.transform.localPosition.x, AddMulit.transform.localPosition.y);
	}
	
	public void F_Init(string lastInfo)
	{
		m_LastInfo = lastInfo;
		ShowInfo();
	}
	
	public void F_ChangeToValue(string num)
	{
		m_LastInfo = num;
		ShowInfo();
	}
	
	private void ShowInfo()
	{
		AddMulit.text = m_LastInfo;
		StayScoreLab.text = m_LastInfo;
	}
	
	public void F_EndGameStartAddMutil(Vector2 moveTo, NetManager.RequestCallbackStringTable callback)
	{
		MoveTween.from.x = m_addMulitPos.x;
		MoveTween.from.y = m_addMulitPos.y;
		// Both ends of the tween use this object's own z, so only x and y change.
		MoveTween.from.z = transform.localPosition.z;
		MoveTween.to.x = moveTo.x;
		MoveTween.to.y = moveTo.y;
		MoveTween.to.z = transform.localPosition.z;
		
		MoveTween.enabled = true;
		RotationTween.enabled = true;
		StayScoreLab.enabled = true;
		
		m_moveEndCallBack = callback;
	}
	
	void MoveEnd()
	{
		AddMulit.enabled = false;
		MoveTween.enabled = false;
		RotationTween.enabled = false;
		playChangeAnim();
		if(m_moveEndCallBack != null)
		{
			// The callback always receives an empty string.
			m_moveEndCallBack(string.Empty);
		}
	}
	
	private void initPlayAnim()
	{
		string slotId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		// Loads the OpenBox texture from the current mission's resource pack into ChangeImg. It
		// then places the image at the configured score position at z -1.
		Texture2D png = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotId, m_ChangeRes);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, png);
		Vector2 pos = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.scor;
		ChangeImg.transform.localPosition = new Vector3(pos.x, pos.y, -1);
	}
	
	private void playChangeAnim()
	{
		ChangeImg.enabled = true;
		ChangeAnim.enabled =  true;
	}
}
