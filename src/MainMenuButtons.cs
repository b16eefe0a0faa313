/*
 * When a chapter is chosen, it is stored in the scene change manager, then the level menu opens
 * with a click sound. Escape quits the application.
 */
using System;
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using Zenject;

public class MainMenuButtons : MonoEventBehavior
{
    [Inject]
    private readonly ScenesChangeManager scenesChangeManager;

    public void ButtonChooseChapterClick(string chapterName)
    {
        // Enum.Parse throws for a name that is not a ChapterId member, so nothing after it runs.
        var parsedChapterId = Enum.Parse(typeof(ChapterId), chapterName);

        if (parsedChapterId != null && parsedChapterId is ChapterId)
            scenesChangeManager.SceneSharingInfo.Chapter = (ChapterId)parsedChapterId;

        scenesChangeManager.FromAnywhereToLevelMenu();

        SoundManager.PlayButtonClick();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

}
