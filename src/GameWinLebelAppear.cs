/*
 * Shows the label object and its shadow when a level-complete slide-end event is handled. Nothing
 * here hides them again.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;

public class GameWinLebelAppear : MonoEventBehavior, IEvent, IEvent<LevelCompleteSlideEndEvent>
{
    public GameObject LabelObject;
    public GameObject ShadowObject;

    public void Handle(LevelCompleteSlideEndEvent tevent)
    {
        LabelObject.SetActive(true);
        ShadowObject.SetActive(true);
    }    
}
