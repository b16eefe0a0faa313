/*
 * Plays levels through the Play harness and checks how their elements behave over simulated time:
 * walls and mirrors breaking, a stone exploding and being reset, a mirror container splitting,
 * charges shaking, launching and fading, elements moving or keeping still per level, and timed
 * visual effects. Each test opens a level by chapter and number, advances time with wait commands,
 * sends messages or clicks, then reads transforms, renderers, colliders and particle systems of
 * objects found by name.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ElementTests
    {
        /// <summary>
        /// If the child or its ParticleSystem is missing, the call chain throws and the test fails
        /// rather than getting false.
        /// </summary>
        private static bool Playing(GameObject go, string child)
        {
            return go.transform.Find(child).GetComponent<ParticleSystem>().isPlaying;
        }

        [Fact]
        public void WallsAndMirrorsBreakAndExplodedStoneComesBackThroughPool()
        {
            var play = new Play();
            play.Open("Classic", 13);
            play.Run("wait 0.1", "send GameObjectBreakEvent to Wall", "send GameObjectBreakEvent to PinkMirror");

            foreach (var name in new[] { "Wall", "PinkMirror" })
            {
                var broken = play.Host.Find(name, true);
                Assert.False(broken.transform.Find("Body").gameObject.activeSelf);
                Assert.False(broken.transform.Find("Shadow").gameObject.activeSelf);
                Assert.False(broken.GetComponent<Collider2D>().enabled);
                Assert.True(Playing(broken, "Particle System"));
            }

            var stone = play.Host.Find("SotyStone", true);
            // At 1.4 s after the explosion the stone is still active but hidden and without
            // collision while its explosion plays; by 1.6 s it is switched off with renderer and
            // collider restored and particles stopped, ready for reuse.
            play.Run("send GameObjectExplodeEvent to SotyStone", "wait 1.4");
            Assert.True(stone.activeSelf);
            Assert.False(stone.GetComponent<SpriteRenderer>().enabled);
            Assert.False(stone.GetComponent<Collider2D>().enabled);
            Assert.True(Playing(stone, "Explode Particle System"));

            play.Run("wait 0.2");
            Assert.False(stone.activeSelf);
            Assert.True(stone.GetComponent<SpriteRenderer>().enabled);
            Assert.True(stone.GetComponent<Collider2D>().enabled);
            Assert.False(Playing(stone, "Explode Particle System"));
        }

        [Fact]
        public void MirrorContainerSplitsIntoItsMirrorCountAndKeepsItsAngle()
        {
            var play = new Play();
            play.Open("Advance", 1);
            play.Run("wait 0.1");

            var container = play.Host.Find("MirrorContainer", true);
            var pieces = container.transform.Cast<Transform>().ToList();
            Assert.Equal(4, pieces.Count);
            Assert.All(pieces, p => Assert.Equal("MirrorPiece", p.name));
            Assert.All(pieces, p => Assert.Equal(0.25f, p.localScale.x));
            // Four pieces a quarter wide, 0.16 apart and centred on the container, give ±0.08 and
            // ±0.24; rounding to two places absorbs float error.
            Assert.Equal(new[] { -0.24f, -0.08f, 0.08f, 0.24f }, pieces.Select(p => (float)System.Math.Round(p.localPosition.x, 2)));
            Assert.False(container.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(90, container.transform.eulerAngles.z, 3);
        }

        [Fact]
        public void ChargeShakesAfterStartGameThenLaunchesFadesAndRaisesDust()
        {
            var play = new Play();
            play.Open("Basic", 1);
            // Single throws unless exactly one active root ElectronCharge sits at x 0, so the
            // level's layout fixes which charge is watched.
            var charge = Engine.Roots.Single(r => r.name == "ElectronCharge" && r.activeSelf && r.transform.position.x == 0);

            // Still at scale 3 after 2 s but changed by 3.5 s, so the shaking starts between the
            // two waits; the launch click then sets the scale back to 3.
            play.Run("wait 2");
            Assert.Equal(3, charge.transform.localScale.x);
            play.Run("wait 1.5");
            Assert.NotEqual(3, charge.transform.localScale.x);

            play.Run("click LaunchButton");
            Assert.Equal(3, charge.transform.localScale.x);
            Assert.True(charge.GetComponent<Collider2D>().enabled);
            Assert.True(charge.transform.Find("Particle System").gameObject.activeSelf);

            // The charge is addressed by its 1-based place among active ElectronCharge roots; the
            // second one, for example, gives ElectronCharge#2.
            var name = "ElectronCharge#" + (Engine.Roots.Where(r => r.name == "ElectronCharge" && r.activeSelf).ToList().IndexOf(charge) + 1);
            play.Run("send DestroyCharge " + name, "send ActivateDustCharge " + name);
            Assert.False(charge.GetComponent<SpriteRenderer>().enabled);
            Assert.False(charge.GetComponent<Collider2D>().enabled);
            Assert.False(charge.transform.Find("Particle System").GetComponent<ParticleSystem>().enableEmission);
            Assert.True(Playing(charge, "Particle System Collider Spark"));
            Assert.True(Playing(charge, "Particle System Collider Dust"));

            play = new Play();
            play.Open("Classic", 11);
            play.Run("wait 3.1");
            var neutron = play.Host.Find("Neutron", true);
            var scale = neutron.transform.localScale.x;
            // The neutron must shrink within 0.1 s of LowSpeedCharge, measured against its scale
            // after 3.1 s of play.
            play.Run("send LowSpeedCharge Neutron", "wait 0.1");
            Assert.True(neutron.transform.localScale.x < scale);
            play.Run("send DestroyCharge Neutron");
            Assert.False(neutron.GetComponent<SpriteRenderer>().enabled);
        }

        /// <summary>
        /// One string of world position, rotation and local scale for the object and every
        /// descendant, inactive ones included, so a change in any part alters it.
        /// </summary>
        private static string Pose(GameObject go)
        {
            return string.Join(" ", go.GetComponentsInChildren<Transform>(true)
                .Select(t => t.position + "/" + t.eulerAngles + "/" + t.localScale));
        }

        /// <summary>
        /// Each row gives a level, an element in it and whether it should move between 4 s and 4.5
        /// s; the same kind of element can be still in one level and moving in another, as Wall in
        /// Basic 1 and Classic 8.
        /// </summary>
        [Theory]
        [InlineData("Basic", 1, "Enemy", true)]
        [InlineData("Basic", 1, "Wall", false)]
        [InlineData("Classic", 8, "Wall", true)]
        [InlineData("Classic", 8, "WallBox", true)]
        [InlineData("Advance", 6, "Mirror", true)]
        [InlineData("Advance", 11, "Mirror", false)]
        [InlineData("Classic", 14, "PinkMirror", true)]
        [InlineData("Classic", 13, "PinkMirror", false)]
        [InlineData("Advance", 4, "UFOSphere", true)]
        [InlineData("Advance", 12, "UFOSphere", false)]
        [InlineData("Advance", 11, "EnemyRing", true)]
        [InlineData("Advance", 12, "Lightning", true)]
        public void ElementsMoveOverTimeAsTheirLevelSays(string chapter, int number, string name, bool moves)
        {
            var play = new Play();
            play.Open(chapter, number);
            play.Run("wait 4");
            var element = play.Host.Find(name, true);
            var before = Pose(element);

            play.Run("wait 0.5");

            Assert.Equal(moves, before != Pose(element));
        }

        [Fact]
        public void CirclingEnemyStaysWithinItsShift()
        {
            var play = new Play();
            play.Open("Advance", 11);
            var ring = play.Host.Find("EnemyRing", true);
            // Set before any time passes, so the ring circles from the start whatever its level
            // says; after 0.5 s it must be between 0.1 and 1.5 from where it began.
            ring.GetComponent<EnemyUpMovingAndDestroy>().cyclicMove = true;
            var start = ring.transform.position;

            play.Run("wait 0.5");

            Assert.InRange(Vector3.Distance(start, ring.transform.position), 0.1f, 1.5f);
        }

        [Fact]
        public void EffectsRunOverTime()
        {
            var play = new Play();
            // No level is opened, so this runs in the scene the harness starts in, where
            // PurchaseButton must pulse between scales 1 and 1.15.
            play.Run("wait 3.2");
            var pulse = play.Host.Find("PurchaseButton", true).transform;
            var scale = pulse.localScale.x;
            play.Run("wait 0.1");
            Assert.NotEqual(scale, pulse.localScale.x);
            Assert.InRange(pulse.localScale.x, 1, 1.15f);

            play = new Play();
            play.Open("Advance", 11);
            var ring = play.Host.Find("EnemyRing", true);
            var ray = ring.transform.Find("Ray").GetComponent<SpriteRenderer>();
            var accelerator = play.Host.Find("SpeedAccelerator", true);
            var shown = new System.Collections.Generic.HashSet<bool>();
            var alphas = new System.Collections.Generic.HashSet<float>();
            // 45 samples 0.2 s apart cover 9 s: the ray must be seen both on and off, the
            // accelerator's alpha must take more than ten values, and by the end the ring is
            // exploding with its scale at most 0.5.
            for (var i = 0; i < 45; i++)
            {
                play.Run("wait 0.2");
                shown.Add(ray.enabled);
                alphas.Add(accelerator.transform.Find("Sprites1").GetComponent<SpriteRenderer>().color.a);
            }
            Assert.Equal(2, shown.Count);
            Assert.True(alphas.Count > 10);
            Assert.True(Playing(ring, "Explosion Particle System"));
            Assert.InRange(ring.transform.localScale.x, 0, 0.5f);
        }
    }
}
