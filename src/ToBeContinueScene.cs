using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class ToBeContinueScene : MonoBehaviour
{
    [Inject]
    private readonly ScenesChangeManager scenesChangeManager;

    // Use this for initialization
    public void Start()
    {
        
    }

    public void ButtonHomeClick()
    {
        scenesChangeManager.FromAnywhereToLevelMenu();
    }

    // Update is called once per frame
    public void Update()
    {
        // On Android the back button arrives as Escape, so it quits the app instead of going back
        // a screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
