/*
 * On click, asks the injected scene manager to go from the win menu to the next level.
 */
using Assets.Scripts.Managers;
using UnityEngine;
using Zenject;

public class GoToScene : MonoBehaviour
{
    [Inject]
    private ScenesChangeManager scenesChangeManager;

    public void OnClick()
    {
        scenesChangeManager.FromWinMenuToGameNextLevel();
    }
}
