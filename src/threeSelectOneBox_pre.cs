/*
 * Holds a selection sprite, a number sprite and a collider for one box; calls to its two public
 * methods have no effect, as their bodies are empty.
 */
using UnityEngine;

public class threeSelectOneBox_pre : MonoBehaviour {
	public UISprite SelectPic;
	public UISprite NumPic;
	public BoxCollider SelectBox;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void F_WaitServerRecv()
	{
	}
	
	
	public void F_ShowResult(bool isSelect, string SelNum)
	{
	}
}
