/*
 * Drives one charge object through its life cycle in response to events addressed to a specific
 * GameObject. An on-board charge is shown with its colliders and particles off, and the selected
 * launch charge shakes. On launch, colliders and particles come back on; at low speed it moves to
 * destroy-shaking; on destroy, sparks play and sprites and colliders are hidden. Initialize lazily
 * resolves the animator and particle children, and the handlers that touch the animator depend on
 * it having run first.
 */
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using Vexe.Runtime.Extensions;

namespace Assets.Scripts.Controllers
{
	public class ChargeObjectController : MonoEventBehavior, IEvent, IEvent<Events.InitializeOnBoardCharge, GameObject>, IEvent<Events.ReturnOnBoardCharge, GameObject>, IEvent<Events.InitializeLaunchCharge, GameObject>, IEvent<Events.LaunchCharge, GameObject>, IEvent<Events.LowSpeedCharge, GameObject>, IEvent<Events.DestroyCharge, GameObject>, IEvent<Events.ActivateDustCharge, GameObject>
	{
		private ChargeAnimator chargeAnimator;

		private ParticleSystem DustParticleSystem;

		private ParticleSystem SparkParticleSystem;

		private ParticleSystem ParticleSystem;

		/// <summary>
		/// Makes Initialize run its lookups only once, even when the same charge receives
		/// InitializeLaunchCharge again after being reselected.
		/// </summary>
		private bool initialize;

		public void Initialize()
		{
			if (initialize)
			{
				return;
			}
			chargeAnimator = gameObject.GetComponentChecked<ChargeAnimator>();
			// Children are found by exact name; a missing child leaves its field null, and the
			// handlers skip null particle systems.
			GameObject dust = gameObject.GetChild("Particle System Collider Dust");
			DustParticleSystem = dust != null ? dust.GetComponent<ParticleSystem>() : null;
			GameObject spark = gameObject.GetChild("Particle System Collider Spark");
			SparkParticleSystem = spark != null ? spark.GetComponent<ParticleSystem>() : null;
			GameObject particles = gameObject.GetChild("Particle System");
			ParticleSystem = particles != null ? particles.GetComponent<ParticleSystem>() : null;
			initialize = true;
		}

		public void Handle(Events.InitializeOnBoardCharge tevent, GameObject inGameObject)
		{
			// Every charge gets these events, so this identity check makes sure only the addressed
			// object reacts.
			if (inGameObject == gameObject)
			{
				gameObject.SetActive2DColliders(false);
				gameObject.SetActiveParticleSystem(false);
				gameObject.SetActive(true);
			}
		}

		public void Handle(Events.ReturnOnBoardCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				// chargeAnimator is only assigned by Initialize, so this depends on an earlier
				// InitializeLaunchCharge for this object.
				chargeAnimator.ShakingMode = ChargeAnimator.Mode.ShakingOnBoard;
			}
		}

		public void Handle(Events.InitializeLaunchCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				// Initialization happens here because the first time a charge needs its animator
				// and particle systems is when it becomes the launch charge.
				Initialize();
				chargeAnimator.ShakingMode = ChargeAnimator.Mode.Shaking;
			}
		}

		public void Handle(Events.LaunchCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				chargeAnimator.ShakingMode = ChargeAnimator.Mode.None;
				gameObject.SetActive2DColliders(true);
				gameObject.SetActiveParticleSystem(true);
			}
		}

		public void Handle(Events.LowSpeedCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				chargeAnimator.ShakingMode = ChargeAnimator.Mode.DestroyShaking;
			}
		}

		/// <summary>
		/// The parameter hides the component's own gameObject property. The root must carry a
		/// SpriteRenderer, while children without one are skipped.
		/// </summary>
		private void DisableImageAndColliders(GameObject gameObject)
		{
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
			gameObject.GetChildren().Foreach(delegate(GameObject go)
			{
				if (go.GetComponent<SpriteRenderer>() != null)
				{
					go.GetComponent<SpriteRenderer>().enabled = false;
				}
			});
			gameObject.SetActive2DColliders(false);
		}

		public void Handle(Events.DestroyCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				if (SparkParticleSystem != null)
				{
					SparkParticleSystem.Play();
				}
				if (ParticleSystem != null)
				{
					// Turning emission off stops new particles from spawning, while particles
					// already alive are left to finish.
					ParticleSystem.enableEmission = false;
				}
				DisableImageAndColliders(gameObject);
			}
		}

		public void Handle(Events.ActivateDustCharge tevent, GameObject inGameObject)
		{
			if (inGameObject == gameObject)
			{
				if (SparkParticleSystem != null)
				{
					SparkParticleSystem.Play();
				}
				if (DustParticleSystem != null)
				{
					DustParticleSystem.Play();
				}
			}
		}
	}
}
