// xvr5's enemies, explosives, decoys and the play area, around z = +60 .. +95: two respawners (an animated enemy and
// a NavMesh enemy, each back 2 s after it dies) whose enemies go for the decoy beside them while it draws them, a mine
// and an oil barrel side by side, an invisible wall in front of them, and the play area over the whole ground.
using UnityEngine;
using UnityEngine.AI;
using RALNEVAN.OneClickWeaponCreator;
using MaterialRandomizer = RALNEVAN.PACS.MaterialRandomizer;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Enemies()
        {
            Transform area = Obj("Enemies").transform;
            Transform prefabs = Obj("EnemyPrefabs", area, false).transform;
            Obj("BasicCounters", area).AddComponent<BasicCounters>();

            // the animated enemy: a capsule that takes the hits, a controller at its feet, an animated "Character"
            // with a random material and a randomized body, the killer element in front of it (which bullets' rays go
            // through) and the pieces it bursts into
            GameObject mecanim = Body("MecanimEnemy", PrimitiveType.Capsule, Vector3.zero, prefabs);
            mecanim.AddComponent<NavMeshAgent>();
            CharacterController feet = mecanim.AddComponent<CharacterController>();
            feet.center = new Vector3(0, -0.95f, 0);
            feet.radius = 0.05f;
            mecanim.AddComponent<AudioSource>();
            MecanimEnemy enemy = mecanim.AddComponent<MecanimEnemy>();
            enemy.hudName = "ZOMBIE";
            enemy.resistance = 0.5f;
            enemy.walkingSoundList.Add(new AudioClip("ZombieGroan", 1.5f));
            enemy.deadSoundList.Add(new AudioClip("ZombieDeath", 1f));
            GameObject character = Obj("Character", mecanim.transform);
            character.AddComponent<Animator>();
            character.AddComponent<MeshRenderer>();
            MaterialRandomizer skins = character.AddComponent<MaterialRandomizer>();
            skins.materialList.Add(new Material((Shader)null) { name = "ZombieSkinA" });
            skins.materialList.Add(new Material((Shader)null) { name = "ZombieSkinB" });
            // a random look on each respawn: the body's material and mesh, and a mirrored Character half the time
            EnemyRandomizer looks = character.AddComponent<EnemyRandomizer>();
            looks.baseMesh = Obj("Body", character.transform);
            looks.baseMesh.AddComponent<SkinnedMeshRenderer>();
            foreach (string look in new[] { "ZombieA", "ZombieB" })
            {
                looks.materialList.Add(new Material((Shader)null) { name = look });
                looks.meshList.Add(new Mesh { name = look });
            }
            BoxCollider claws = Obj("EnemyKillerElement", new Vector3(0, 0, 1.2f), character.transform).AddComponent<BoxCollider>();
            claws.isTrigger = true;
            claws.size = new Vector3(1, 1.5f, 1);
            claws.gameObject.AddComponent<EnemyKillerElement>();
            claws.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            for (int i = 1; i <= 3; i++)
            {
                GameObject piece = Obj("MeatPiece " + i, new Vector3(0, i * 0.5f - 1, 0), character.transform);
                piece.AddComponent<Rigidbody>();
                piece.AddComponent<MeatPiece>();
            }
            EnemyRespawner zombies = Marker("EnemyRespawner", new Vector3(-8, 1, 85), area).AddComponent<EnemyRespawner>();
            zombies.enemyPrefab = enemy;
            zombies.maxEnemies = 1;
            zombies.respawnTimeRange = new Vector2(2, 2);

            // the NavMesh enemy: its trigger capsule and kinematic body, health and movement
            GameObject general = Body("GeneralEnemy", PrimitiveType.Capsule, Vector3.zero, prefabs);
            general.AddComponent<NavMeshAgent>().speed = 3;
            general.AddComponent<Rigidbody>().useGravity = false;
            general.AddComponent<Animator>();
            general.AddComponent<AudioSource>();
            GeneralEnemiesHealth health = general.AddComponent<GeneralEnemiesHealth>();
            health.startingHealth = 50;
            health.deathClip = new AudioClip("GeneralEnemyDeath", 1f);
            general.AddComponent<GeneralEnemiesMovement>();
            GeneralEnemy generalEnemy = general.AddComponent<GeneralEnemy>();
            EnemyRespawner generals = Marker("GeneralEnemyRespawner", new Vector3(8, 1, 85), area).AddComponent<EnemyRespawner>();
            generals.enemyPrefab = generalEnemy;
            generals.maxEnemies = 1;
            generals.respawnTimeRange = new Vector2(2, 2);

            // the decoy the enemies above go for while they are within its influence
            Obj("DecoyHandler", area).AddComponent<DecoyHandler>();
            Body("Decoy", PrimitiveType.Cube, new Vector3(0, 0.5f, 74), area).AddComponent<GenericDecoy>();

            // a mine and an oil barrel, near enough to set each other off; bodies that stay put until they blow
            GameObject mine = Body("Mine", PrimitiveType.Cube, new Vector3(-29, 0.1f, 92), area);
            mine.transform.localScale = new Vector3(0.6f, 0.2f, 0.6f);
            mine.AddComponent<Rigidbody>().useGravity = false;
            mine.AddComponent<Mine>().explosionSound = new AudioClip("MineExplosion", 2f);
            GameObject barrel = Body("OilBarrel", PrimitiveType.Cube, new Vector3(-25, 0.9f, 92), area);
            barrel.transform.localScale = new Vector3(1, 1.8f, 1);
            barrel.GetComponent<Collider>().isTrigger = true;
            barrel.AddComponent<Rigidbody>().useGravity = false;
            OilBarrel oil = barrel.AddComponent<OilBarrel>();
            oil.explosionSound = new AudioClip("BarrelExplosion", 2f);
            oil.fireParticle = Obj("Fire", prefabs);

            // an invisible wall in front of them that bullets go through; rays pass it too
            GameObject wall = Obj("InvisibleWall", new Vector3(-25, 2.5f, 68), area);
            wall.layer = LayerMask.NameToLayer("Ignore Raycast");
            wall.AddComponent<BoxCollider>().size = new Vector3(16, 5, 0.5f);
            wall.AddComponent<InvisibleWall>();

            // the play area: the player who leaves the ground is put back at base
            BoxCollider playArea = Obj("GamePlayAreaDelimiter", area).AddComponent<BoxCollider>();
            playArea.isTrigger = true;
            playArea.size = new Vector3(990, 100, 990);
            playArea.gameObject.AddComponent<GamePlayAreaDelimiter>();

            // a primitive placeholder with its collider; a visible spot without collider (respawners hide their renderer)
            GameObject Body(string name, PrimitiveType type, Vector3 position, Transform parent)
            {
                GameObject go = GameObject.CreatePrimitive(type);
                go.name = name;
                go.transform.SetParent(parent, false);
                go.transform.localPosition = position;
                return go;
            }
            GameObject Marker(string name, Vector3 position, Transform parent)
            {
                GameObject go = Obj(name, position, parent);
                go.AddComponent<MeshFilter>();
                go.AddComponent<MeshRenderer>();
                return go;
            }
        }
    }
}
