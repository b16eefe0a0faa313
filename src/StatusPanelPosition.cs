using UnityEngine;

public class StatusPanelPosition : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // The screen width scaled to a height of 1024. A 1920x1080 screen gives 1820.4, so diff is
        // (768 - 1820.4) / 2 = -526.2.
        var calcWidthIdealScreen = 1024*Screen.width/(Screen.height*1.0f);
        var diff =  (768 - calcWidthIdealScreen)/2;
        var rect = gameObject.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(diff, rect.anchoredPosition.y);
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
