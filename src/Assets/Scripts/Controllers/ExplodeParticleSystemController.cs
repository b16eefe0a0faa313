/*
 * On an explode event, it hides the object's sprite and 2D colliders through the pool's
 * state-change hook. It then plays the child "Explode Particle System" and, once the burst has
 * died out, stops it and runs the destroy action it was given. Start must find that particle
 * system, or it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Share;
using UnityEngine;
using Assets.Scripts.SelfEventSystem;

namespace Assets.Scripts.Controllers
{
    internal class ExplodeParticleSystemController : MonoEventBehavior, IEvent,
        IEvent<GameObjectExplodeEvent, IGameObjectPool<GameObjectTypes>, Action>
    {
        private ParticleSystem TraceParticleSystem;

        void Start()
        {
            var trace = transform.FindChild("Explode Particle System").gameObject;
            TraceParticleSystem = trace == null ? null : trace.GetComponent<ParticleSystem>();

            if (TraceParticleSystem == null)
            {
                throw new Exception("Particle System missing");
            }
        }

        public void Handle(GameObjectExplodeEvent tevent, IGameObjectPool<GameObjectTypes> pool, Action destroyAction)
        {
            var spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

            // The pool gets a hide action and a matching restore action. When each runs is up to
            // the pool.
            pool.ProcessChangeStateAction(gameObject, () =>
            {
                spriteRenderer.enabled = false;
                gameObject.SetActive2DColliders(false);
            }, () =>
            {
                spriteRenderer.enabled = true;
                gameObject.SetActive2DColliders(true);
            });

            TraceParticleSystem.Play();
            // duration + startLifetime covers the last particle emitted at the end of the run
            // until it dies. For 1 s and 0.5 s, the wait is 1.5 s.
            StartCoroutine(DestroyObject(TraceParticleSystem.duration + TraceParticleSystem.startLifetime, destroyAction));
        }

        private IEnumerator DestroyObject(float delayTime, Action destroyAction)
        {
            yield return new WaitForSeconds(delayTime);
            // true stops child particle systems as well, before the destroy action runs.
            TraceParticleSystem.Stop(true);
            destroyAction();
        }
    }
}
