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
        private static GameObject Hint(string name, EventAggregator aggregator)
        {
            var hint = new GameObject(name + "Hint");
            var tap = new GameObject(name).AddComponent<HideByTap>();
            tap.HideObjects = new List<GameObject> { hint };
            aggregator.Subscribe(tap);
            return hint;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EventAggregatorTargetedOrFilteredPublishReachesOnlyThatObjectsHandlers(bool filtered)
        {
            var play = new Play();
            var aggregator = new EventAggregator();
            var first = Hint("First", aggregator);
            var second = Hint("Second", aggregator);

            if (filtered)
            {
                aggregator.Publish<TouchPressedEvent, float, float>(go => go.name == "Second", TouchPressedEvent.Tag, 1, 1);
            }
            else
            {
                aggregator.Publish<TouchPressedEvent, float, float>(play.Host.Find("Second", true), TouchPressedEvent.Tag, 1, 1);
            }
            Assert.True(first.activeSelf);
            Assert.False(second.activeSelf);

            aggregator.Publish<TouchPressedEvent, float, float>(TouchPressedEvent.Tag, 1, 1);
            Assert.False(first.activeSelf);
        }

        [Fact]
        public void LevelPoolGrowsUndoesChangesOnReturnAndDestroysForeignObjects()
        {
            var play = new Play();
            play.Open("Basic", 1);
            var pool = play.Host.Find("Level", true).GetComponent<GameObjectPool>();
            var levelWall = play.Host.Find("Wall", true);

            var walls = Enumerable.Range(0, 3).Select(i => pool.GetObjectFromPool(GameObjectTypes.Wall)).ToList();
            Assert.Equal(4, walls.Append(levelWall).Distinct().Count());
            walls[2].SetActive(true);
            play.Host.Container.Resolve<IEventAggregator>().Publish(walls[2], GameObjectBreakEvent.Tag);
            Assert.False(walls[2].transform.Find("Body").gameObject.activeSelf);

            var undone = 0;
            pool.ProcessChangeStateAction(walls[2], () => walls[2].name = "Changed", () => undone++);
            Assert.Equal("Changed", walls[2].name);
            pool.ReturnObjectToPool(walls[2]);
            Assert.Equal(1, undone);
            Assert.False(walls[2].activeSelf);
            Assert.Same(walls[2], pool.GetObjectFromPool(GameObjectTypes.Wall));
            pool.ReturnObjectToPool(walls[2]);
            pool.ReturnObjectToPool(walls[2]);
            Assert.Equal(1, undone);

            var stranger = Object.Instantiate(pool.GetPrefab(GameObjectTypes.Wall));
            pool.ReturnObjectToPool(stranger);
            play.Run("wait 0.02");
            Assert.True(stranger == null);
            Assert.False(walls[2] == null);
            Assert.True(levelWall.activeSelf);
        }
    }
}
