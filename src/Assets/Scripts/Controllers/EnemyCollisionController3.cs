/*
 * Turbine enemy that activates on its first trigger entry. It sets Killed, publishes
 * TurbineOnEvent, waits delayT seconds and then spins its "Turbine" child without end. The
 * per-frame angle step grows during the first rotateAccelerationT seconds of the spin and is
 * constant after that. Once the step reaches its constant value, the indicator sprite is shown,
 * and Killed and TurbineOnEvent are set and published one more time. startT is reused, first as
 * the activation time and then as the spin start time.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	internal class EnemyCollisionController3 : CollisionController
	{
		public bool Killed;

		private SpriteRenderer IndicatorOn;

		private GameObject Turbine;

		private float startT;

		private float delayT = 0.8f;

		private float rotateAccelerationT = 1.5f;

		private float rotateAccelerationK = 2.5f;

		/// <summary>
		/// Makes the activation happen once, while the base collision publishing still runs on
		/// every entry.
		/// </summary>
		private bool activated;

		/// <summary>
		/// Guards the second TurbineOnEvent so it is published only once during the endless spin.
		/// </summary>
		private bool publishEvent;

		private void Start()
		{
			int childCount = gameObject.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if (child.name == "Turbine")
				{
					Turbine = child;
				}
				if (child.name == "IndicatorOn")
				{
					IndicatorOn = child.GetComponent<SpriteRenderer>();
				}
			}
		}

		public void OnTriggerEnter2D(Collider2D other)
		{
			base.OnTriggerEnter2D(other);
			if (!activated)
			{
				activated = true;
				Killed = true;
				aggregator.Publish(Event<TurbineOnEvent>.Tag);
				startT = Time.timeSinceLevelLoad;
				StartCoroutine(WaitBeforeSpin());
			}
		}

		private System.Collections.IEnumerator WaitBeforeSpin()
		{
			while (true)
			{
				if (Time.timeSinceLevelLoad > startT + delayT)
				{
					break;
				}
				yield return null;
			}
			// The spin start time replaces the activation time, so the acceleration is measured
			// from here.
			startT = Time.timeSinceLevelLoad;
			StartCoroutine(SpinTurbine());
		}

		private System.Collections.IEnumerator SpinTurbine()
		{
			float angleZ;
			float step;
			while (true)
			{
				angleZ = Turbine.transform.localEulerAngles.z;
				// Step is in degrees per frame, so spin speed depends on frame rate. Example: 1 s
				// into the spin, step is deltaTime plus 2.5; from 1.5 s on, it is deltaTime plus
				// 3.75.
				step = Time.deltaTime * 1f;
				if (Time.timeSinceLevelLoad < startT + rotateAccelerationT)
				{
					step += (Time.timeSinceLevelLoad - startT) * rotateAccelerationK;
				}
				else
				{
					step += rotateAccelerationT * rotateAccelerationK;
					IndicatorOn.enabled = true;
					if (!publishEvent)
					{
						Killed = true;
						aggregator.Publish(Event<TurbineOnEvent>.Tag);
						publishEvent = true;
					}
				}
				Turbine.transform.localEulerAngles = new Vector3(0f, 0f, angleZ + step);
				// The loop never ends by itself; it runs for as long as the coroutine's host keeps
				// running.
				yield return null;
			}
		}
	}
}
