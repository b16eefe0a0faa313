using UnityEngine;

public class SplashScene : MonoBehaviour
{
    private bool exit;

	// Update is called once per frame
	void Update () {
	    // The flag keeps the load from being requested again on later frames.
	    if (exit)
	    {
	        return;
	    }

	    if (Time.timeSinceLevelLoad > 3f)
	    {
	        exit = true;
	        Application.LoadLevel("MainMenuScene");
        }
	}
}
