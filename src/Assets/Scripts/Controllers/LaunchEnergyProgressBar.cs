/*
 * Narrows a UI bar as the launch length grows, using length-changed events from any arrow source.
 * The RectTransform is looked up once, on the first event.
 */
using Assets.Scripts.Controllers.Enums;

using Assets.Scripts.Events;
using Assets.Scripts.Share;
using Assets.Scripts.SelfEventSystem;

using UnityEngine;

namespace Assets.Scripts.Controllers
{
    class LaunchEnergyProgressBar : MonoEventBehavior, IEvent, IEvent<LengthChangedEvent, ArrowSource, float>
    {
        private RectTransform rTransform;

        public void Handle(LengthChangedEvent tevent, ArrowSource source, float length)
        {
            if (this.rTransform == null)
            {
                rTransform = this.gameObject.GetComponent<RectTransform>();
            }
            // Example: length 50 gives 768 - 415 = 353. The width reaches 0 at about length 92.5
            // and is clamped there.
            float x = 768 - length * 8.3f;
            if (x < 0)
            {
                x = 0;
            }
            // The cast truncates the width, and the height is kept.
            rTransform.sizeDelta = new Vector2((int)(x), rTransform.sizeDelta.y);
        }
    }
}
