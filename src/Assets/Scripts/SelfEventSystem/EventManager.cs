/*
 * Zenject injects the aggregator and every bound IEvent handler. After injection, Initialize
 * subscribes each handler, and the injected list keeps the weakly held handlers alive as long as
 * this manager exists.
 */
using System.Collections.Generic;
using Zenject;

namespace Assets.Scripts.SelfEventSystem
{
    public class EventManager
    {
        [Inject]
        private readonly IEventAggregator _eventAggregator;
        
        [Inject]
        private readonly List<IEvent> _eventHandlers;

        [PostInject]
        public void Initialize()
        {
            foreach(var item in _eventHandlers)
            {
                _eventAggregator.Subscribe(item);
            }
        }
    }
}
