/*
 * Shows up to two error marks for the minigame. Start places both sprites from the game-position
 * data, gives them the same image and hides them. F_checkDateChange later shows one mark once the
 * error count reaches 1, and both at 2 or more.
 */
using UnityEngine;

public class GameErr_pre : ViewBase {
	
	//公用变量
	public UISprite err1;
	public UISprite err2;
	
	Vector2 m_err1;
	Vector2 m_err2;
	
	string m_errImgName="over";
	
	void Start()
	{
		safeUseDB();
		
		m_err1=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.Err1;
		m_err2=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.Err2;
		
		initErrInfo();
	}
	
	void initErrInfo()
	{
		//1
		err1.transform.localPosition=new Vector3(m_err1.x,m_err1.y,err1.transform.localPosition.z);
		err1.spriteName=m_errImgName;
		err1.MakePixelPerfect();
		err1.enabled=false;
		
		//2
		err2.transform.localPosition=new Vector3(m_err2.x,m_err2.y,err2.transform.localPosition.z);
		err2.spriteName=m_errImgName;
		err2.MakePixelPerfect();
		err2.enabled=false;
	}
	
	//检查改变图片
	public void F_checkDateChange()
	{
		if(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetErrNum>0)
		{
			err1.enabled=true;
		}
		
		if(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetErrNum>1)
		{
			err2.enabled=true;
		}
	}
	
}
