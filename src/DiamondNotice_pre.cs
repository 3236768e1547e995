/*
 * A notice sprite is loaded from the current room's pack, and the notice removes its parent object
 * in response to events or input. EndDiaMondNOtice with 0 starts a six-second countdown in Update.
 * Any other value, or StartSpin, destroys the parent at once. A click schedules that destruction
 * after six seconds. Every path unregisters the handler first so no further events reach it.
 */
using UnityEngine;

public class DiamondNotice_pre : ViewBase ,EventHandler{
	
	public UISprite NoticeSprite;
	
	private bool m_ifStartDestory = false;
	private float m_DestoryDelayTIme = 6.0f;
	
	
	private void Awake(){
	    safeUseDB();
		
		RegisterEventHandle(EM_GAMEEVENT.EndDiaMondNOtice, this);
		
		RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
		
		Init();
	}
	// Use this for initialization
	void Start () {
	
	 
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {
		 if (EventId == EM_GAMEEVENT.EndDiaMondNOtice) {
		 	// The cast requires Parameter1 to be a boxed int.
		 	if ((int)Parameter1==0)
                { m_ifStartDestory = true; }else
            {
                UnregisterObjEvent(this);
                Destroy(transform.parent.gameObject);
            }
		 
		 }else if (EventId == EM_GAMEEVENT.StartSpin) {
        	
			 UnregisterObjEvent(this);
	         Destroy(transform.parent.gameObject);
         }
	}
	
	private void Init(){
	    
		string ImgName = "Notice";
	    string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
	    Texture2D fullTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(room, ImgName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(NoticeSprite, ImgName, fullTexture, "AllPngWH");
		
		NoticeSprite.MakePixelPerfect();
	}
	
	private void OnClick(){
	    UnregisterObjEvent(this);
	    Destroy(transform.parent.gameObject, 6.0f);	
	}
	
	// Update is called once per frame
	void Update () {
		
		if (m_ifStartDestory) {
			m_DestoryDelayTIme-=Time.deltaTime;
			if (m_DestoryDelayTIme<=0) {
				UnregisterObjEvent(this);
		        Destroy(transform.parent.gameObject);
			}
           }
	
	}
	/// <summary>
	/// Destroys only this object, not the parent, two seconds after a camera first renders it.
	/// </summary>
	private void OnBecameVisible(){
		Destroy(this.gameObject,2.0f);
	}
}
