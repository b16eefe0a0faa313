/*
 * On a GameObjectBreakEvent, publishes the mirror-break sound event and hides the mirror body and
 * its shadow, if one is set. It also disables whichever BoxCollider2D or PolygonCollider2D this
 * object has and plays the break particles. The game object itself stays active, so the particle
 * effect can run.
 */
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    class MirrorDestroy : MonoEventBehavior, IEvent<GameObjectBreakEvent>
    {
        public GameObject MirrorBody;
        public GameObject MirrorShadow;
        public GameObject ParticleSystem;

        /// <summary>
        /// MirrorBody and ParticleSystem must be assigned, and ParticleSystem must carry a
        /// ParticleSystem component. MirrorShadow may be left empty.
        /// </summary>
        public void OnMirrorDestroy()
        {
            aggregator.Publish<MirrorBreakSoundEvent>(Event<MirrorBreakSoundEvent>.Tag);

            MirrorBody.SetActive(false);
            if (MirrorShadow != null)
            {
                MirrorShadow.SetActive(false);
            }

            if (gameObject.GetComponent<BoxCollider2D>())
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            if (gameObject.GetComponent<PolygonCollider2D>())
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            }

            ParticleSystem.GetComponent<ParticleSystem>().Play();
        }

        public void Handle(GameObjectBreakEvent tevent)
        {
            OnMirrorDestroy();
        }
    }
}
