/*
 * Scales a moving object's trail particles by its speed and stops them when an explode event
 * reaches it. Start caches the child particle system, the body and the trail's starting emission
 * rate and particle cap. Update derives both values from those baselines each frame, and Handle
 * stops emission.
 */
using Assets.Scripts.Events;
using Assets.Scripts.Interfaces;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class ParticleSystemController : MonoEventBehavior,
                                            IEvent<GameObjectExplodeEvent, IGameObjectPool<GameObjectTypes>, System.Action>
    {
        private ParticleSystem TraceParticleSystem;
        private Rigidbody2D RBody;
        private int initMaxParticles;
        private float initEmissionRate;

        float maxSpeed = 20;
        float minSpeed = 5;

        void Start()
        {
            var child = transform.FindChild("Particle System");
            TraceParticleSystem = child == null ? null : child.GetComponent<ParticleSystem>();
            RBody = gameObject.GetComponent<Rigidbody2D>();

            if (TraceParticleSystem != null)
            {
                initEmissionRate = TraceParticleSystem.emissionRate;
                initMaxParticles = TraceParticleSystem.maxParticles;
            }
        }

        private void Update()
        {
            if (TraceParticleSystem != null)
            {
                if (RBody.velocity.magnitude != 0)
                {
                    // This is the speed divided by itself clamped to 5..20, so it is 1 inside that
                    // range, below 1 under it and above 1 over it.
                    var magn = RBody.velocity.magnitude / (Mathf.Clamp(RBody.velocity.magnitude, minSpeed, maxSpeed));
                    TraceParticleSystem.emissionRate = initEmissionRate/2 + (initEmissionRate/2 * magn);
                    // With a baseline rate of 10 and a cap of 100, speed 2 gives a ratio of 0.4, a
                    // rate of 5 + 2 = 7 and a cap of 50 + 125 = 175, while speed 40 gives 15 and
                    // 75.
                    TraceParticleSystem.maxParticles = initMaxParticles/2 + (int)(initMaxParticles/2 / magn);
                }
            }
        }

        #region IEvent implementations

        public void Handle(GameObjectExplodeEvent tevent, IGameObjectPool<GameObjectTypes> pool, System.Action destroyAction)
        {
            if (TraceParticleSystem != null)
                TraceParticleSystem.Stop();
        }

        #endregion
    }
}
