/*
 * Enemy that is removed by EnemyKillEvent rather than by touch; trigger entry only does the base
 * collision publishing. On the kill event it sets Killed and publishes TurbineOnEvent. It then
 * hides its sprites, ray, optional ring and circle collider, plays the explosion particles,
 * publishes UFOBreakEvent, and destroys itself delayT seconds after the kill. Start finds the
 * child parts by exact name.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	internal class EnemyCollisionController2 : CollisionController, IEvent, IEvent<Events.EnemyKillEvent>
	{
		public bool Killed;

		private SpriteRenderer baseSprite;

		private SpriteRenderer backSprite;

		private SpriteRenderer shadowSprite;

		private GameObject ring;

		private GameObject ray;

		private ParticleSystem explose;

		private float startT;

		/// <summary>
		/// Seconds between the kill and destroying the object, which leaves time for the explosion
		/// particles to play.
		/// </summary>
		private float delayT = 1f;

		private void Start()
		{
			baseSprite = gameObject.transform.GetComponent<SpriteRenderer>();
			int childCount = gameObject.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				// Only the ring is null-checked in Handle; the other children found here are used
				// without a check.
				if (child.name == "Explosion Particle System")
				{
					explose = child.GetComponent<ParticleSystem>();
				}
				if (child.name == "Back")
				{
					backSprite = child.GetComponent<SpriteRenderer>();
				}
				if (child.name == "Shadow")
				{
					shadowSprite = child.GetComponent<SpriteRenderer>();
				}
				if (child.name == "Ray")
				{
					ray = child;
				}
				if (child.name == "Ring")
				{
					ring = child;
				}
			}
		}

		public void OnTriggerEnter2D(Collider2D other)
		{
			base.OnTriggerEnter2D(other);
		}

		private System.Collections.IEnumerator EnemyDisappear()
		{
			while (true)
			{
				// Polls every frame against the kill time stored in startT, breaking once more
				// than delayT seconds have passed.
				if (Time.timeSinceLevelLoad > startT + delayT)
				{
					break;
				}
				yield return null;
			}
			Object.Destroy(gameObject);
		}

		public void Handle(Events.EnemyKillEvent tevent)
		{
			Killed = true;
			aggregator.Publish(Event<Events.TurbineOnEvent>.Tag);
			shadowSprite.enabled = false;
			baseSprite.enabled = false;
			backSprite.enabled = false;
			ray.SetActive(false);
			if (ring != null)
			{
				ring.SetActive(false);
			}
			// Turning off the collider stops further collision events for the dying enemy.
			gameObject.GetComponent<CircleCollider2D>().enabled = false;
			explose.Play();
			startT = Time.timeSinceLevelLoad;
			StartCoroutine(EnemyDisappear());
			aggregator.Publish(Event<Events.UFOBreakEvent>.Tag);
		}
	}
}
