/*
 * Blinks the object's sprite at random intervals. It starts hidden for 0.5 to 7.5 seconds, then
 * alternates between on for 0.5 to 1.5 seconds and off for 1 to 5 seconds.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	internal class EnemyRayController : MonoBehaviour
	{
		private SpriteRenderer spriteRenderer;

		private bool rayOn;

		private float delay;

		private float lastChange;

		private void Start()
		{
			spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			spriteRenderer.enabled = false;
			delay = 0.5f + Random.value * 5f + Random.value * 2f;
		}

		private void Update()
		{
			if (Time.timeSinceLevelLoad > lastChange + delay)
			{
				rayOn = !rayOn;
				spriteRenderer.enabled = rayOn;
				lastChange = Time.timeSinceLevelLoad;
				// The delay is picked for the state just entered: a short range while on, a longer
				// range while off.
				delay = rayOn ? 0.5f + Random.value : 1f + Random.value * 2f + Random.value * 2f;
			}
		}
	}
}
