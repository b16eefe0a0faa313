/*
 * Publishes a DisableEvent carrying this game object each time the component is disabled, before
 * the base OnDisable runs.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;

namespace Assets.Scripts.Controllers
{
    public class OnDisableController : MonoEventBehavior
    {
        public override void OnDisable()
        {
            aggregator.Publish<DisableEvent, UnityEngine.GameObject>(Event<DisableEvent, UnityEngine.GameObject>.Tag, gameObject);

            base.OnDisable();
        }
    }
}
