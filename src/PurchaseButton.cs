using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class PurchaseButton : MonoBehaviour
{
    [Inject]
    private readonly ScenesChangeManager scenesChangeManager;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Public for a UI button; needs scenesChangeManager injected by Zenject first.
    /// </summary>
    public void Click()
    {
        scenesChangeManager.FromAnywhereToPurchase();
    }
}
