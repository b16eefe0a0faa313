/*
 * On start, multiplies the anchored x by (1024 × width ÷ height) ÷ 768; e.g. a square screen
 * scales x by 1024/768.
 */
using Assets.Scripts.Share;
using UnityEngine;

public class WinToolbarButtonPosition : MonoEventBehavior {

    // Use this for initialization
	void Start ()
	{
	    var calcWidthIdealScreen = 1024*Screen.width/(Screen.height*1.0f);
        var rect = gameObject.GetComponent<RectTransform>();
	    var koef = rect.anchoredPosition.x*calcWidthIdealScreen/768;
	    rect.anchoredPosition = new Vector2(koef, rect.anchoredPosition.y);
	}
}
