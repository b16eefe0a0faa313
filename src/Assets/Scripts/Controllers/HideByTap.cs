/*
 * On each touch press or touch move, it deactivates every object in HideObjects.
 */
using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class HideByTap : MonoEventBehavior, IEvent, IEvent<TouchPressedEvent, float, float>, IEvent<TouchMoveEvent, float, float>
    {
        public List<GameObject> HideObjects;

        /// <summary>
        /// Press and move do the same thing. Deactivating an object that is already inactive
        /// changes nothing, so repeated touches are harmless.
        /// </summary>
        public void Handle(TouchPressedEvent tevent, float x, float y)
        {
            foreach (var hideObject in HideObjects)
            {
                hideObject.SetActive(false);
            }
        }

        public void Handle(TouchMoveEvent tevent, float x, float y)
        {
            foreach (var hideObject in HideObjects)
            {
                hideObject.SetActive(false);
            }
        }
    }
}
