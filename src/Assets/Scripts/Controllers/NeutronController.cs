using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using Vexe.Runtime.Extensions;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Handles charge events that name a target game object, and acts only when that target is this
    /// object. Low speed switches the animator to destroy shaking. Destroy stops particle emission
    /// and hides sprites and 2D colliders. Activating dust plays the dust particles. Initialize
    /// caches the animator and the two named child particle systems once. Start calls it, and it
    /// can also be called earlier, which matters because the handlers use these fields.
    /// </summary>
    public class NeutronController : MonoEventBehavior, 
        IEvent<LowSpeedCharge, GameObject>,
        IEvent<DestroyCharge, GameObject>,
        IEvent<ActivateDustCharge, GameObject>
    {
        private ChargeAnimator chargeAnimator;
        private ParticleSystem DustParticleSystem;
        private ParticleSystem ParticleSystem;

        /// <summary>
        /// Guards Initialize so repeated calls, from Start and from outside, look up the components
        /// only once.
        /// </summary>
        private bool  initialize = false;   

        public void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            if (!initialize)
            {
                chargeAnimator = gameObject.GetComponentChecked<ChargeAnimator>();
                // A missing child leaves its particle field null. The dust and destroy handlers
                // check for this.
                GameObject dust = gameObject.GetChild("Particle System Collider Dust");
                DustParticleSystem = dust == null ? null : dust.GetComponent<ParticleSystem>();
                GameObject particles = gameObject.GetChild("Particle System");
                ParticleSystem = particles == null ? null : particles.GetComponent<ParticleSystem>();

                initialize = true;
            }
        }

        public void Handle(LowSpeedCharge tevent, GameObject inGameObject)
        {
            if (inGameObject == gameObject)
            {
                // Uses the cached animator without a null check, so Initialize must have run
                // before this event arrives.
                chargeAnimator.ShakingMode = ChargeAnimator.Mode.DestroyShaking;
            }
        }

        /// <summary>
        /// The parameter hides the inherited gameObject. The object's own SpriteRenderer is
        /// required. Child renderers are switched off only where present, and the 2D colliders are
        /// disabled as well.
        /// </summary>
        private void DisableImageAndColliders(GameObject gameObject)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetChildren().Foreach(go =>
            {
                if (go.GetComponent<SpriteRenderer>() != null)
                {
                    go.GetComponent<SpriteRenderer>().enabled = false;
                }
            });
            gameObject.SetActive2DColliders(false);
        }

        public void Handle(DestroyCharge tevent, GameObject inGameObject)
        {
            if (inGameObject == gameObject)
            {
                if (ParticleSystem != null)
                {
                    // Turning off emission stops new particles, while particles already emitted
                    // play out.
                    ParticleSystem.enableEmission = false;
                }               
                DisableImageAndColliders(gameObject);
            }
        }

        public void Handle(ActivateDustCharge tevent, GameObject inGameObject)
        {
            if (inGameObject == gameObject && DustParticleSystem != null)
            {
                DustParticleSystem.Play();
            }
        }
    }
}
