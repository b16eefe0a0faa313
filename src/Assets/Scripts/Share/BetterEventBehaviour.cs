/*
 * Keeps a behaviour subscribed to the injected event aggregator once while it is enabled.
 * Subscribe is tried from Awake, OnEnable and the FirstInject method, since any of them may run
 * while the aggregator is still null. The hasSubscription flag stops duplicate subscriptions, and
 * OnDisable clears it so the next enable subscribes again.
 */
using Assets.Scripts.SelfEventSystem;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Scripts.Share
{
    public class BetterEventBehaviour : BetterBehaviour
    {
        [Inject]
        protected readonly IEventAggregator aggregator;

        private bool hasSubscription;

        private bool CanSubscribe()
        {
            // A component that is disabled at Awake does not subscribe then, and waits for
            // OnEnable.
            return aggregator != null && !hasSubscription && enabled;
        }

        private void Subscribe()
        {
            if (CanSubscribe())
            {
                aggregator.Subscribe(this);
                hasSubscription = true;
            }
        }

        protected virtual void Awake()
        {
            Subscribe();
        }

        public virtual void OnEnable()
        {
            Subscribe();
        }

        [FirstInject]
        private void Initialize()
        {
            Subscribe();
        }

        public virtual void OnDisable()
        {
            if (aggregator != null && hasSubscription)
            {
                aggregator.Unsubscribe(this);
                hasSubscription = false;
            }
        }
    }
}
