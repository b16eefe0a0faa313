/*
 * Turns physics contacts into aggregator events. For trigger and collision entry it publishes
 * CollisionEnterEvent, and for trigger exit CollisionExitEvent, each carrying this object and the
 * other one. While a trigger overlaps, it also swaps in collisionSprite and restores the sprite
 * cached in Start on exit.
 */
using Assets.Scripts.Events;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public class CollisionController : MonoEventBehavior
	{
		public Sprite collisionSprite;

		private Sprite defaultSprite;

		private SpriteRenderer renderer;

		public void Start()
		{
			renderer = gameObject.GetComponent<SpriteRenderer>();
			if (renderer != null)
			{
				defaultSprite = renderer.sprite;
			}
		}

		public void OnTriggerEnter2D(Collider2D other)
		{
			// Enter events are published only while the component is enabled, but exit events are
			// published regardless.
			if (other != null && enabled)
			{
				aggregator.Publish(CollisionEnterEvent.Tag, gameObject, other.gameObject);
			}
			// The sprite swap does not depend on enabled, and it needs the renderer that Start
			// found.
			if (collisionSprite != null)
			{
				renderer.sprite = collisionSprite;
			}
		}

		public void OnTriggerExit2D(Collider2D other)
		{
			if (other != null)
			{
				aggregator.Publish(CollisionExitEvent.Tag, gameObject, other.gameObject);
			}
			if (collisionSprite != null)
			{
				renderer.sprite = defaultSprite;
			}
		}

		public void OnCollisionEnter2D(Collision2D col)
		{
			if (col != null)
			{
				if (enabled)
				{
					aggregator.Publish(CollisionEnterEvent.Tag, gameObject, col.gameObject);
				}
			}
		}
	}
}
