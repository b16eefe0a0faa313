/*
 * Checks two engine rules through a fresh Play game: how GameObjectPool hands out, reverts and
 * takes back walls, and how the event aggregator delivers events to subscribers. Each test builds
 * its own Play, so the static world starts anew.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Events;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests
    {
        [Fact]
        public void LevelPoolGrowsUndoesChangesOnReturnAndDestroysForeignObjects()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var pool = play.Host.Find("Level", true).GetComponent<GameObjectPool>();
            var levelWall = play.Host.Find("Wall", true);

            // Three pooled walls plus the level's own wall make four distinct objects, so the pool
            // neither repeats a wall nor hands out the level's one.
            var walls = Enumerable.Range(0, 3).Select(i => pool.GetObjectFromPool(GameObjectTypes.Wall)).ToList();
            Assert.Equal(4, walls.Append(levelWall).Distinct().Count());
            walls[2].SetActive(true);
            // The wall is the break event's payload; its Body child going inactive shows the wall
            // reacted.
            play.Host.Container.Resolve<IEventAggregator>().Publish(walls[2], GameObjectBreakEvent.Tag);
            Assert.False(walls[2].transform.Find("Body").gameObject.activeSelf);

            var undone = 0;
            // The change runs at once, while the undo action waits until the wall returns to the
            // pool.
            pool.ProcessChangeStateAction(walls[2], () => walls[2].name = "Changed", () => undone++);
            Assert.Equal("Changed", walls[2].name);
            pool.ReturnObjectToPool(walls[2]);
            Assert.Equal(1, undone);
            Assert.False(walls[2].activeSelf);
            // The next Wall request yields the very object just returned, so returned walls are
            // reused.
            Assert.Same(walls[2], pool.GetObjectFromPool(GameObjectTypes.Wall));
            // Returning it twice more leaves undone at 1, so the undo runs once per change.
            pool.ReturnObjectToPool(walls[2]);
            pool.ReturnObjectToPool(walls[2]);
            Assert.Equal(1, undone);

            var stranger = Object.Instantiate(pool.GetPrefab(GameObjectTypes.Wall));
            pool.ReturnObjectToPool(stranger);
            // The wait lets the prefab copy made outside the pool be destroyed, which Unity's ==
            // then reports as null.
            play.Run("wait 0.02");
            Assert.True(stranger == null);
            Assert.False(walls[2] == null);
            Assert.True(levelWall.activeSelf);
        }

        /// <summary>
        /// A handler that, while StartGame is delivered, subscribes another for the same event.
        /// </summary>
        private class Recruiter : IEvent<StartGame>
        {
            public IEventAggregator Aggregator;
            public int Calls;

            public void Handle(StartGame e)
            {
                Calls++;
                // Each delivery subscribes a fresh Recruiter while StartGame is still being
                // delivered.
                Aggregator.Subscribe(new Recruiter { Aggregator = Aggregator });
            }
        }

        [Fact]
        public void CallbacksAreDeliveredUntilUnsubscribedAndHandlersMaySubscribeDuringDelivery()
        {
            var play = new Play();
            var aggregator = play.Host.Container.Resolve<MonoEventAggregator>();
            var calls = 0;
            System.Action<StartGame> callback = e => calls++;
            aggregator.Subscribe(StartGame.Tag, callback);
            aggregator.Publish(StartGame.Tag);
            aggregator.Unsubscribe(StartGame.Tag, callback);
            aggregator.Publish(StartGame.Tag);
            Assert.Equal(1, calls);

            var recruiter = new Recruiter { Aggregator = aggregator };
            aggregator.Subscribe(recruiter);
            // The original recruiter still gets both publishes; only its own count is checked.
            aggregator.Publish(StartGame.Tag);
            aggregator.Publish(StartGame.Tag);
            Assert.Equal(2, recruiter.Calls);
        }
    }
}
