using UnityEngine;
using UnityEngine.UI;



public class FPSScript : MonoBehaviour
{   
    private float lastShowTime;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Refresh the label at most once every half second.
        if (Time.timeSinceLevelLoad - lastShowTime >= 0.5) {
            // Truncates one frame's rate, so a 0.016 s frame shows 62.
            gameObject.GetComponent<Text>().text = "FPS: " + ((int)(1f / Time.deltaTime)).ToString();
            lastShowTime = Time.timeSinceLevelLoad;
        }
        
	}
}
