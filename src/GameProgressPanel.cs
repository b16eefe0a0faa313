/*
 * Fills a progress bar in proportion to killed enemies each time TurbineOnEvent arrives. The
 * handler counts active Enemy, EnemySphere and EnemyRing objects and sets a target width. It then
 * restarts a coroutine that grows the bar toward that width. WinEvent is published when every
 * counted enemy is killed, and again by the coroutine when the bar ends within 10 units of full.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class GameProgressPanel : MonoEventBehavior, IEvent, IEvent<TurbineOnEvent>
{
    [Inject]
    private readonly Assets.Scripts.Interfaces.IGenericGameObjectCache<GameObjectTypes> gameObjectCache;

    private float aimProgress;
    private float currentProgress;
    private IEnumerator progressInc;
    private float _maxProgressSize;
    private RectTransform _rectTransform;

    void Start()
    {
        _rectTransform = gameObject.GetComponent<RectTransform>();
        currentProgress = 0;
        _rectTransform.sizeDelta = new Vector2(currentProgress, _rectTransform.sizeDelta.y);

        // The width of a screen scaled to 1024 units tall, minus a 190 margin. For 1920 × 1080,
        // that is 1024 × 1.778 ≈ 1820, giving a maximum of about 1630.
        var calcWidthIdealScreen = 1024 * Screen.width / (Screen.height*1f);
        _maxProgressSize = calcWidthIdealScreen - 190;
    }

    public void Handle(TurbineOnEvent tevent)
    {
        // Only active objects count, and each one must carry EnemyCollisionController2, which
        // supplies Killed.
        var allObjecs = gameObjectCache.GetManyGameObjects(GameObjectTypes.Enemy).Where(g => g.activeSelf).ToList();
        var allSphere = gameObjectCache.GetManyGameObjects(GameObjectTypes.EnemySphere).Where(g => g.activeSelf).ToList();
        allObjecs.AddRange(allSphere);
        var allRings = gameObjectCache.GetManyGameObjects(GameObjectTypes.EnemyRing).Where(g => g.activeSelf).ToList();
        allObjecs.AddRange(allRings);

        int countAll = allObjecs.Count();
        int countKilled = allObjecs.Count(e => e.GetComponent<Assets.Scripts.Controllers.EnemyCollisionController2>().Killed);
        // The float size is multiplied first so the division stays in float. 3 killed out of 10
        // gives 30% of the width; with no enemy left to count, the bar is full.
        aimProgress = countAll == 0 ? _maxProgressSize : _maxProgressSize * countKilled / countAll;

        // This is also true when nothing was counted, since 0 equals 0.
        if (countAll == countKilled)
        {
            aggregator.Publish(Assets.Scripts.SelfEventSystem.Event<WinEvent>.Tag);
        }
        // Stopping the previous run keeps two coroutines from writing the bar width at once.
        if (progressInc != null)
        {
            StopCoroutine(progressInc);
        }
        progressInc = ProgressIncrease();
        StartCoroutine(progressInc);
    }

    private IEnumerator ProgressIncrease()
    {
        while (true)
        {
            // The bar grows at 100 units per second. If the target is below the current width, the
            // next check snaps the bar down to it at once.
            if (currentProgress <= aimProgress)
            {
                currentProgress += Time.deltaTime * 100;
            }
            if (currentProgress > aimProgress)
            {
                currentProgress = aimProgress;
            }
            _rectTransform.sizeDelta = new Vector2(currentProgress, _rectTransform.sizeDelta.y);
            if (currentProgress == aimProgress)
            {
                // Fires when the final width is within 10 units of the maximum, so a full bar
                // publishes WinEvent here as well.
                if (currentProgress > _maxProgressSize - 10)
                {
                    aggregator.Publish(Assets.Scripts.SelfEventSystem.Event<WinEvent>.Tag);
                }
                break;
            }
            yield return null;
        }
    }

}
