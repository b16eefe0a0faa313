/*
 * Handling a GameObjectBreakEvent publishes a MirrorBreakSoundEvent, hides the mirror body and
 * shadow, disables any BoxCollider2D and PolygonCollider2D on this object, and plays the
 * particles. All three GameObject fields must be assigned, and ParticleSystem must carry a
 * ParticleSystem component.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    class WallDestroy : MonoEventBehavior, IEvent, IEvent<GameObjectBreakEvent>
    {
        public GameObject MirrorBody;
        public GameObject MirrorShadow;
        public GameObject ParticleSystem;

        public void OnGameObjectDestroy()
        {
            aggregator.Publish<MirrorBreakSoundEvent>(MirrorBreakSoundEvent.Tag);

            MirrorBody.SetActive(false);
            MirrorShadow.SetActive(false);
            if (gameObject.GetComponent<BoxCollider2D>())
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
            if (gameObject.GetComponent<PolygonCollider2D>())
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            ParticleSystem.GetComponent<ParticleSystem>().Play();
        }

        public void Handle(GameObjectBreakEvent tevent)
        {
            OnGameObjectDestroy();
        }
    }

}
