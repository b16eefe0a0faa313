/*
 * On trigger entry, it runs the base collision publishing and then plays a two-stage disappearance
 * on a child named "Glow". The glow fades in, the base sprite is hidden, the glow fades out, and
 * the object is destroyed. The two chained coroutines share glowAlpha.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	internal class EnemyCollisionController : CollisionController
	{
		private SpriteRenderer baseSprite;

		private SpriteRenderer glow;

		private float glowAlpha;

		private void Start()
		{
			baseSprite = gameObject.transform.GetComponent<SpriteRenderer>();
			int childCount = gameObject.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if (child.name == "Glow")
				{
					glow = child.GetComponent<SpriteRenderer>();
				}
			}
		}

		public void OnTriggerEnter2D(Collider2D other)
		{
			base.OnTriggerEnter2D(other);
			// The glow is shown at the current alpha before the fade-in coroutine takes over its
			// color.
			glow.color = new Color(0f, 0f, 0f, glowAlpha);
			glow.enabled = true;
			StartCoroutine(EnemyDisappear());
		}

		private System.Collections.IEnumerator EnemyDisappear()
		{
			while (true)
			{
				// Alpha rises by 10 per second; at 60 frames per second each frame adds about
				// 0.17, so alpha passes 0.9 in about six frames.
				glowAlpha += Time.deltaTime * 10f;
				glow.color = new Color(1f, 1f, 1f, glowAlpha);
				if (glowAlpha > 0.9f)
				{
					break;
				}
				yield return null;
			}
			baseSprite.enabled = false;
			// The second stage starts only after the base sprite is hidden.
			StartCoroutine(EnemyDisappear2());
		}

		private System.Collections.IEnumerator EnemyDisappear2()
		{
			while (true)
			{
				// Alpha falls by 3 per second, so going from about 0.9 to below 0.1 takes roughly
				// a quarter of a second.
				glowAlpha -= Time.deltaTime * 3f;
				glow.color = new Color(1f, 1f, 1f, glowAlpha);
				if (glowAlpha < 0.1f)
				{
					break;
				}
				yield return null;
			}
			Object.Destroy(gameObject);
		}
	}
}
