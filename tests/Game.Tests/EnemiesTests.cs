// xvr5's enemies, explosives, decoys and play area (Xvr5.Enemies.cs): the animated enemy and the NavMesh enemy of the
// respawners at z = 85, the decoy at z = 74, the mine and oil barrel behind an invisible wall, the play area.
using System;
using System.Linq;
using System.Reflection;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EnemiesTests
    {
        static MainCharacter Player => MainCharacter.Singleton;
        static MecanimEnemy Zombie => UnityEngine.Object.FindObjectOfType<MecanimEnemy>();
        static GeneralEnemy General => Play.Find("_ENEMIES").GetComponentInChildren<GeneralEnemy>();
        static GenericDecoy Decoy => Play.Find("Decoy").GetComponent<GenericDecoy>();
        static T Get<T>(string name) where T : Component => Play.Find(name).GetComponent<T>();
        static string Message => Get<Text>("BasicMessage").text;
        static bool Burning => Play.Find("Fire") != null;
        /// <summary>
        /// Reads the enemy's non-public instance field "life" by reflection, because the tests need
        /// the exact remaining life; if that field is renamed, GetField returns null and every
        /// caller throws.
        /// </summary>
        static float Life(GenericEnemy enemy) => (float)typeof(GenericEnemy).GetField("life", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy);
        /// <summary>
        /// Builds a new array on each access, so a value kept in before is a snapshot of the three
        /// kill counters that later kills do not change.
        /// </summary>
        static int[] Kills => new[] { BasicCounters.NUM_KILLED_ENEMIES_SINCE_START, BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE, BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE };
        /// <summary>
        /// Drops the height so positions are compared on the ground plane only; agent destinations
        /// and the player can differ in y.
        /// </summary>
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        /// <summary>The player teleported to the ground under at, looking level at target.</summary>
        static void Stand(Vector3 at, Vector3 target)
        {
            Player.transform.position = Flat(at);
            // Both points are flattened, so the player turns only about the vertical axis; ShootAt
            // always passes points 6 apart in x, so the look vector is never zero.
            Player.transform.rotation = Quaternion.LookRotation(Flat(target) - Flat(at));
        }

        /// <summary>Runs frames until done holds, at most the given seconds; false if it never did.</summary>
        static bool Until(Func<bool> done, float seconds)
        {
            // Checks done before each frame and stops as soon as it holds, so it runs at most
            // seconds / Engine.FrameTime frames; with a frame time of 0.02, 1.5 s allows up to 75
            // frames.
            for (int i = 0; i < seconds / Engine.FrameTime && !done(); i++) Engine.Frame();
            // Checks done again after the loop, so a condition first met on the last allowed frame
            // still counts as success.
            return done();
        }

        /// <summary>Holds Action standing 6 to the +x side of the target (which may move) until done, at most seconds.</summary>
        static bool ShootAt(Transform target, Func<bool> done, float seconds)
        {
            Play.Do("hold Action");
            // Stand runs inside the predicate, so the player is re-placed and re-aimed every frame
            // while Action is held and can follow a moving target.
            bool ok = Until(() => { Stand(target.position + 6 * Vector3.right, target.position); return done(); }, seconds);
            // Action is released whether or not done was reached, so the next step starts with the
            // trigger up.
            Play.Do("release Action");
            return ok;
        }

        [Fact]
        public void AnimatedEnemyShotLosesDamageOverResistanceDiesIsCountedAndTheHudShowsTheKill()
        {
            Play.FirstRun("xvr5");
            MecanimEnemy zombie = Zombie;
            int[] before = Kills;

            // Shoots only until the first hit lands, so life has dropped by one bullet's worth
            // exactly.
            Assert.True(ShootAt(zombie.transform, () => Life(zombie) < 100, 1.5f));
            // The expected life is 100 minus the first weapon's Damage divided by resistance,
            // checked to 3 decimals; for example, Damage 50 and resistance 2 give 75. The true
            // argument includes inactive weapons in the search.
            Assert.Equal(100 - Player.GetComponentsInChildren<GenericWeapon>(true)[0].Damage / zombie.resistance, Life(zombie), 3);
            // the hit reaction plays out, then the walk plays on instead of starting over each frame
            Animator animator = zombie.transform.Find("Character").GetComponent<Animator>();
            Play.Do("frames 10");
            Assert.Equal("Shooted_1", animator.CurrentState);
            Play.Do("wait 1.5");
            Assert.Equal("Walk", animator.CurrentState);
            // A normalized time above 0.1 after 1.5 s shows the walk clip kept advancing rather
            // than restarting at 0 each frame.
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f);
            Assert.True(ShootAt(zombie.transform, zombie.GetDead, 1.5f));
            // Each of the three counters, since start, per scene and per wave, rose by exactly
            // one.
            Assert.Equal(before.Select(n => n + 1), Kills);
            Assert.Equal("YOU HAVE KILLED A ZOMBIE!", Message);
            // The animator, the agent and any EnemyKillerElement are checked one frame after the
            // kill, not in the frame it happened.
            Play.Do("frames 1");
            Assert.False(animator.enabled);
            Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
            Assert.Null(Play.Find("EnemyKillerElement"));

            // killed again while dead (run over, blown up) it is not counted again
            zombie.Kill(null, zombie.transform.position, zombie.transform.position, 10, false);
            Assert.Equal(before.Select(n => n + 1), Kills);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnimatedEnemyRunsWalksAttacksByDistanceHurtsByDifficultyAndIdlesByTheDeadPlayer()
        {
            Play.FirstRun("xvr5");
            // With the decoy disabled, the enemy targets the player, which the destination check
            // below relies on.
            Decoy.enabled = false;
            MecanimEnemy zombie = Zombie;
            Animator animator = zombie.transform.Find("Character").GetComponent<Animator>();
            NavMeshAgent agent = zombie.GetComponent<NavMeshAgent>();
            // Each row places the player at a distance in front of the zombie and gives the
            // animator state and agent speed expected there: 30 means Run at 6, 6 means Walk at 2,
            // 1.5 means Attack_1 with the agent stopped.
            foreach ((float distance, string state, float speed) in new[] { (30f, "Run", 6f), (6f, "Walk", 2f), (1.5f, "Attack_1", 0f) })
            {
                Stand(zombie.transform.position + distance * zombie.transform.forward, zombie.transform.position);
                // Only the attack row runs on hard, and the finally block sets medium back even if
                // a frame throws, so later rows and tests keep medium.
                if (speed == 0) GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.hard;
                try { Play.Do("frames 2"); }
                finally { GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.medium; }
                Assert.Equal((state, speed), (animator.CurrentState, agent.speed));
                Assert.Equal(Flat(Player.transform.position), Flat(agent.destination));
            }
            // After the attack frames on hard, life must equal 100 minus twice damageWhenAttack;
            // for example, 10 gives 80.
            Assert.Equal(100 - 2 * zombie.damageWhenAttack, Player.GetLife());

            // Once the player is dead, the zombie must switch to Idle with speed 0.
            Player.GoToDeadState("test");
            Play.Do("frames 2");
            Assert.Equal(("Idle", 0f), (animator.CurrentState, agent.speed));
        }

        [Fact]
        public void NavMeshEnemyChasesHitsThePlayerEachIntervalWhileInsideThenLeavesAtZeroAndIsRestored()
        {
            Play.FirstRun("xvr5");
            Decoy.enabled = false;
            GeneralEnemy enemy = General;
            NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
            Vector3 home = enemy.transform.position;
            // Standing 3 units from the enemy puts the player inside its trigger, so the chase and
            // the attacks below begin.
            Stand(home + 3 * Vector3.right, home);
            Play.Do("frames 1");
            Assert.Equal(Flat(Player.transform.position), Flat(agent.destination));

            Assert.True(Until(() => Player.GetLife() < 100, 2));
            // Records the frame of the first hit so that the gap to the second hit can be measured
            // in frames.
            int first = Time.frameCount;
            Assert.True(Until(() => Player.GetLife() < 100 - enemy.damageWhenAttack, 1));
            // The gap must be between timeBetweenAttacks / FrameTime and 2 frames more; for
            // example, 1 s at a frame time of 0.02 allows 50 to 52 frames.
            Assert.InRange(Time.frameCount - first, enemy.timeBetweenAttacks / Engine.FrameTime, enemy.timeBetweenAttacks / Engine.FrameTime + 2);

            // out of its trigger the player is not hit
            Stand(home + 40 * Vector3.right, home);
            float life = Player.GetLife();
            Play.Do("wait 1");
            Assert.Equal(life, Player.GetLife());

            Assert.True(ShootAt(enemy.transform, enemy.GetDead, 2));
            Assert.False(agent.enabled);
            // While dead, the enemy is moved more than 1000 units away from where it started.
            Assert.True(Vector3.Distance(home, enemy.transform.position) > 1000);
            // It must come back to life within 2.5 s, within 0.2 units of its start, with
            // currentHealth at 50.
            Assert.True(Until(() => !enemy.GetDead(), 2.5f));
            Assert.True(Vector3.Distance(home, enemy.transform.position) < 0.2f);
            Assert.Equal(50, enemy.GetComponent<GeneralEnemiesHealth>().currentHealth);
            // The agent is enabled again only one frame after the revival, not in the same frame.
            Play.Do("frames 1");
            Assert.True(agent.enabled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RespawnerCreatesItsEnemiesUnderEnemiesAndBringsTheDeadBackAfterRespawnTime()
        {
            Play.FirstRun("xvr5");
            Transform container = Play.Find("_ENEMIES").transform;
            // The container holds exactly these two enemies; names are sorted so that creation
            // order does not matter.
            Assert.Equal(new[] { "GeneralEnemy", "MecanimEnemy" }, container.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
            MecanimEnemy zombie = Zombie;
            Vector3 spawn = Play.Find("EnemyRespawner").transform.position;
            SkinnedMeshRenderer body = zombie.transform.Find("Character").Find("Body").GetComponent<SkinnedMeshRenderer>();
            // Clearing the mesh means the later name check can only pass if the respawn assigned a
            // mesh again.
            body.sharedMesh = null;
            Play.Do("wait 1");

            // blown into pieces
            zombie.Kill(null, zombie.transform.position, zombie.transform.position, 10, true);
            Assert.Equal(3, Play.Find("_MEAT_PIECES").transform.childCount);
            Assert.False(zombie.transform.Find("Character").gameObject.activeSelf);
            Play.Do("wait 1.5");
            // Still dead 1.5 s after the kill, yet revived within the next second, so the respawn
            // happens between 1.5 and 2.5 s.
            Assert.True(zombie.GetDead());

            Assert.True(Until(() => !zombie.GetDead(), 1));
            Assert.True(Vector3.Distance(spawn, zombie.transform.position) < 0.2f);
            Assert.Equal(100, Life(zombie));
            Assert.True(zombie.transform.Find("Character").gameObject.activeSelf);
            // The meat pieces are removed when the enemy respawns.
            Assert.Equal(0, Play.Find("_MEAT_PIECES").transform.childCount);
            Assert.True(zombie.GetComponent<CapsuleCollider>().enabled);
            // a new look from the randomizer's lists
            Assert.Contains(body.sharedMesh.name, new[] { "ZombieA", "ZombieB" });
            Assert.Contains(body.sharedMaterial.name, new[] { "ZombieA", "ZombieB" });
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EnemiesGoForADecoyWithinItsInfluenceInsteadOfThePlayer()
        {
            Play.FirstRun("xvr5");
            GenericDecoy decoy = Decoy;
            NavMeshAgent[] agents = { Zombie.GetComponent<NavMeshAgent>(), General.GetComponent<NavMeshAgent>() };
            // The player stands 4 units from the zombie, closer than the decoy would be, yet both
            // agents must still head for the decoy.
            Stand(agents[0].transform.position + 4 * Vector3.right, agents[0].transform.position);
            Play.Do("frames 2");
            Assert.All(agents, a => Assert.Equal(Flat(decoy.transform.position), Flat(a.destination)));

            // Moving the decoy 40 units back takes it out of its influence, so both agents return
            // to the player.
            decoy.transform.position += 40 * Vector3.back;
            Play.Do("frames 2");
            Assert.All(agents, a => Assert.Equal(Flat(Player.transform.position), Flat(a.destination)));
        }

        [Fact]
        public void ArmedMineExplodesOnContactHurtsWhatIsNearAndSetsOffTheBarrelThatExplodesInTurn()
        {
            Play.FirstRun("xvr5");
            Mine mine = Get<Mine>("Mine");
            OilBarrel barrel = Get<OilBarrel>("OilBarrel");
            MecanimEnemy zombie = Zombie;
            GeneralEnemy general = General;
            Vector3 at = mine.transform.position;
            Stand(at + 4 * Vector3.forward, at);

            // not armed in its first 2 s (the enemy is put back by the decoy before it can reach the player)
            Vector3 home = zombie.transform.position;
            // The zombie is put on the mine within the first 2 s, and the mine must still be
            // working afterwards.
            zombie.transform.position = at;
            Play.Do("frames 2");
            Assert.True(mine.GetIsWorking());
            zombie.transform.position = home;
            // After 2 more seconds the mine is armed.
            Play.Do("wait 2");

            int[] before = Kills;
            float life = Player.GetLife();
            zombie.transform.position = at;
            // d is taken before the blast from the player's ground position to the mine, so it is
            // at least the 4 set by Stand.
            float d = Vector3.Distance(Player.transform.position, at);
            Play.Do("frames 2");
            Assert.False(mine.GetIsWorking());
            Assert.True(zombie.GetDead());
            Assert.Equal(before.Select(n => n + 1), Kills);
            // The player must lose 5 × (6 / d)³, to 2 decimals; at d = 4 that is 5 × 3.375 =
            // 16.875.
            Assert.Equal(life - 5 * Mathf.Pow(6 / d, 3), Player.GetLife(), 2);
            // currentHealth of the other enemy is still 50 after the blast, while the Fire object
            // shows the barrel was set burning.
            Assert.Equal(50, general.GetComponent<GeneralEnemiesHealth>().currentHealth);
            Assert.True(Burning);

            // it burns out sooner for more hits, then explodes
            for (int i = 0; i < 8; i++) barrel.GetShooted();
            life = Player.GetLife();
            Assert.True(Until(() => !barrel.GetIsWorking(), 2.5f));
            Assert.False(Burning);
            // The barrel's own blast must take life from the player, and the Fire object must be
            // gone.
            Assert.True(Player.GetLife() < life);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AGrenadeBlastSetsOffTheBarrelAfterTheMineIsDestroyed()
        {
            Play.FirstRun("xvr5");
            // With the mine destroyed, only the grenade can set the barrel burning.
            UnityEngine.Object.Destroy(Play.Find("Mine"));
            Player.SetSelectedWeapon(4, 6);
            Play.Do("wait 2");
            // the grenade lands about 30 ahead, beside the barrel
            Vector3 barrel = Play.Find("OilBarrel").transform.position;
            // Standing 31 units behind the barrel and facing it, a grenade landing about 30 ahead
            // falls beside the barrel.
            Stand(barrel + 31 * Vector3.back, barrel);
            Play.Do("hold Action");
            // The count dropping below 6 shows a grenade was thrown.
            Assert.True(Until(() => Player.GetActualWeaponActualBullets() < 6, 3));
            Play.Do("release Action");
            Assert.True(Until(() => Burning, 2));
        }

        [Fact]
        public void AMineStillKillsTheEnemyLeftAfterAnotherEnemyIsDestroyed()
        {
            Play.FirstRun("xvr5");
            Mine mine = Get<Mine>("Mine");
            MecanimEnemy zombie = Zombie;
            // Destroys the other enemy so the mine must still handle its remaining target.
            UnityEngine.Object.Destroy(General.gameObject);
            // Waits 2 s so the mine is armed before the zombie is moved onto it.
            Play.Do("wait 2");
            zombie.transform.position = mine.transform.position;
            Play.Do("frames 2");
            Assert.False(mine.GetIsWorking());
            Assert.True(zombie.GetDead());
        }

        [Fact]
        public void BulletsPassTheInvisibleWallAndSetTheBarrelBurning()
        {
            Play.FirstRun("xvr5");
            Play.Do("wait 2");
            Vector3 barrel = Play.Find("OilBarrel").transform.position;
            // The wall's z must lie between 63 and the barrel's z, so a player at z = 63 has the
            // wall between them and the barrel.
            Assert.InRange(Play.Find("InvisibleWall").transform.position.z, 63, barrel.z);
            Play.Do("hold Action");
            // Re-places and re-aims every frame while firing, so only bullets passing the wall can
            // start the fire within 1.5 s.
            Assert.True(Until(() => { Stand(new Vector3(barrel.x, 0, 63), barrel); return Burning; }, 1.5f));
            Play.Do("release Action");
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LeavingThePlayAreaPutsThePlayerBackAtBase()
        {
            Play.FirstRun("xvr5");
            Play.Do("wait 1.1");
            // x = 600 is outside the play area; within 2 frames the player must be back at exactly
            // the origin with the message shown.
            Stand(new Vector3(600, 0, 0), new Vector3(600, 0, 10));
            Play.Do("frames 2");
            Assert.Equal(Vector3.zero, Player.transform.position);
            Assert.Equal("REPOSIONATED!", Message);
        }
    }
}
