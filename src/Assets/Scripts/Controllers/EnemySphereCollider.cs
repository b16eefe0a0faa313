/*
 * Reacts to any 2D trigger contact by hiding its own object and then publishing a collision-enter
 * event through the shared aggregator.
 */
using UnityEngine;

using Assets.Scripts.Events;
using Assets.Scripts.Share;
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Controllers
{
    class EnemySphereCollider : MonoEventBehavior
    {
        public void OnTriggerEnter2D(Collider2D other)
        {
			// The object is deactivated before publishing, so subscribers already see it inactive.
			this.gameObject.SetActive(false);
            aggregator.Publish<CollisionEnterEvent, GameObject, GameObject>(
                Event<CollisionEnterEvent, GameObject, GameObject>.Tag,
				this.gameObject, other.gameObject
            );
        }
    }
}
