// The enemy waves scene (RFPSMP2's WaveHandler): the player and HUD of xvr5 on a ground, two EnemyRespawners
// 30 ahead (the left one works in wave 1, the right one in waves 1 and 2) and the WaveHandler, which counts
// down, runs two waves to their kill quotas and then fades back into this scene for the next challenge.
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.RFPSMP2;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Waves()
        {
            Obj("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            Xvr5Player();
            // the wave curtain covers the scene as it opens
            GameObject.Find("WaveBG").GetComponent<Fadeable>().fading = 1;
            Obj("BasicCounters").AddComponent<BasicCounters>();

            GameObject enemy = GameObject.CreatePrimitive(PrimitiveType.Capsule);
            enemy.name = "WaveEnemy";
            enemy.transform.SetParent(Obj("WavePrefabs", null, false).transform, false);
            enemy.AddComponent<NavMeshAgent>();
            enemy.AddComponent<CharacterController>().center = new Vector3(0, -0.9f, 0);
            enemy.AddComponent<GenericEnemy>().hudName = "RAIDER";
            WaveRespawner("EnemyRespawner_Left", -10, new Vector2(0, 0), enemy);
            WaveRespawner("EnemyRespawner_Right", 10, new Vector2(0, 1), enemy);

            WaveHandler waves = Obj("WaveHandler").AddComponent<WaveHandler>();
            waves.waveNumber = 2;
            waves.minEnemiesToKillPerWaveList.AddRange(new[] { 2, 3 });
            waves.timeBetweenWaves = 3;
            waves.waveSceneList.Add(new Object { name = "Waves" });
        }

        static void WaveRespawner(string name, float x, Vector2 waves, GameObject enemy)
        {
            GameObject spot = Obj(name, new Vector3(x, 1, 30));
            spot.AddComponent<MeshRenderer>();
            EnemyRespawner respawner = spot.AddComponent<EnemyRespawner>();
            respawner.enemyPrefab = enemy.GetComponent<GenericEnemy>();
            respawner.maxEnemies = 2;
            respawner.waveIndexRange = waves;
            respawner.respawnTimeRange = new Vector2(3, 3);
        }
    }
}
