/*
 * A selectable shop entry: clicking sends OnSelItem with its index to ParObj, and F_SetCheckIndex
 * shows the check mark only when the given index matches.
 */
using UnityEngine;

public class ShopItem_pre : ViewBase {

    public UISprite CheckImg;   //选中
    public GameObject ParObj;    //父物体
    public int index = 1;         //索引

	void Start () {
        safeUseDB();
	}

    private void ShowItem()
    {
    }

    void OnClickBuy()  //购买按钮
    {
        ParObj.SendMessage("OnSelItem",index);
    }

    public void F_SetCheckIndex(int SelIndex)
    {
        if (index == SelIndex)
        {
            CheckImg.enabled = true;
        }
        else
        {
            CheckImg.enabled = false;
        }
    }
}
