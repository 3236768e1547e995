using UnityEngine;

/// <summary>
/// Quits as soon as this view starts; on platforms where Application.Quit does nothing, the view
/// just stays open.
/// </summary>
public class QuitView : ViewBase {
	// Use this for initialization
	void Start () {
        safeUseDB();
        Application.Quit();
	}
}
