/*
 * Shows obj_img while the widget is held down and hides it on release, writing enabled only when
 * it changes.
 */
using UnityEngine;

public class Btn_HoveImg : MonoBehaviour {

    public UISprite obj_img;

    void OnPress(bool isPressed)
    {
        bool showBtm = false;
        if (isPressed)
        {
            showBtm = true;
        }

        if (obj_img != null && obj_img.enabled != showBtm)
        {
            obj_img.enabled = showBtm;
        }
    }
}
