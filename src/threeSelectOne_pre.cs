/*
 * Keeps a root object and a prefab reference, and its Start only calls safeUseDB.
 */
using UnityEngine;

public class threeSelectOne_pre : ViewBase {
	public  GameObject SelectRoot;
	public	GameObject Pre_SelectShowNum;

	// Use this for initialization
	void Start () {
		safeUseDB();
	}
	
	private void CreateSelectBtn()
	{
	}
	
	
}
