/*
 * Passes each object given to OnInjection to Subscribe on the event aggregator supplied at
 * construction.
 */
using Assets.Scripts.SelfEventSystem;
using Zenject;

namespace Assets.Scripts {
    public class EventInjection : IOnInjection

    {
        protected readonly IEventAggregator aggregator;

        public EventInjection(IEventAggregator aggregator)
        {
            this.aggregator = aggregator;
         }

        public void OnInjection(object injectable)
        {
            aggregator.Subscribe(injectable);
        }
    }
}
