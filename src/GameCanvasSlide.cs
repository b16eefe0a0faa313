/*
 * Slides this canvas upward when a level is won, speeding up over time. On reaching its target
 * height, it publishes LevelCompleteSlideEndEvent. The plain win event aims for Y 57, and both
 * rate-scene variants aim for Y 73.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using System.Collections;
using UnityEngine;
using Zenject;

public class GameCanvasSlide : MonoEventBehavior, IEvent, IEvent<SlideWinEvent>, IEvent<SlideWinEventWithRateScene>, IEvent<SlideWinEventWithCongratulationsAndRateScene>
{
    [Inject]
    private readonly Assets.Scripts.Interfaces.IGenericGameObjectCache<GameObjectTypes> gameObjectCache;

    private float startSlide;
    float aimPosition2scene = 73;
    float aimPosition = 57;

    public void Handle(SlideWinEvent tevent)
    {
        startSlide = UnityEngine.Time.timeSinceLevelLoad;
        StartCoroutine(Slide());
    }

    public void Handle(SlideWinEventWithRateScene tevent)
    {
        startSlide = UnityEngine.Time.timeSinceLevelLoad;
        // This overwrites aimPosition for good, so later plain SlideWinEvents on this instance
        // also stop at 73.
        aimPosition = aimPosition2scene;
        StartCoroutine(Slide());
    }

    public void Handle(SlideWinEventWithCongratulationsAndRateScene tevent)
    {
        startSlide = UnityEngine.Time.timeSinceLevelLoad;
        aimPosition = aimPosition2scene;
        StartCoroutine(Slide());
    }

    private IEnumerator Slide()
    {
        while (true)
        {
            // The speed is 5 units per second plus 10 for each second since the slide began. After
            // 1 s it moves at 15 units per second.
            var newY = transform.position.y + UnityEngine.Time.deltaTime * (5 + (UnityEngine.Time.timeSinceLevelLoad - startSlide)*10);
            if (newY > aimPosition)
            {
                newY = aimPosition;
            }

            transform.position = new Vector2(transform.position.x, newY);
            // The clamp above assigns aimPosition exactly, so this equality check succeeds on the
            // frame the target is reached.
            if (newY == aimPosition)
            {
                aggregator.Publish(Assets.Scripts.SelfEventSystem.Event<LevelCompleteSlideEndEvent>.Tag);

                break;
            }
            yield return null;
        }
    }

}
