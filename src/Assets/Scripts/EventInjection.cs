using Assets.Scripts.SelfEventSystem;
using Zenject;

namespace Assets.Scripts {
    public class EventInjection : IOnInjection

    {
        protected readonly IEventAggregator IEventAggregator;

        public EventInjection(IEventAggregator iEventAggregator)
        {
            IEventAggregator = iEventAggregator;
         }

        public void OnInjection(object injectable)
        {
            // Each object passed in is subscribed to the aggregator, with no filtering by type.
            IEventAggregator.Subscribe(injectable);
        }
    }
}
