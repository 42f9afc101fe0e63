// xvr5's player at the origin facing +z: MainCharacter on a first-person rig carrying six placeholder weapons, the
// MainHUD (texts, crosshair, backgrounds, the pause menu with the sensitivity sliders), the particle and decal
// handlers, the scene configuration and the camera's image effects, and a row of pickup boxes behind the player.
// Character() builds the same rig for AI soldiers (a ThirdPersonCharacter holds their weapons).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Player()
        {
            // The scene configuration turns on bloom and noise-and-grain. The matching effect
            // components go onto each character camera in the loop below.
            GenericSceneConfiguration configuration = Obj("GenericSceneConfiguration").AddComponent<GenericSceneConfiguration>();
            configuration.FastBloom = true;
            configuration.NoiseAndGrain = true;
            Obj("PostProcessHandler").AddComponent<PostProcessHandler>();

            // The particle, decal and pickup templates share this root. It is built with a false
            // flag, the same way as the pedestrian and traffic prefab roots.
            Transform prefabs = Obj("PlayerPrefabs", null, false).transform;
            ParticleHandler particles = Obj("ParticleHandler").AddComponent<ParticleHandler>();
            particles.sparkParticle = Obj("Spark", prefabs);
            particles.bloodParticle = Obj("Blood", prefabs);
            // The decal template gets a MeshFilter and MeshRenderer, but no mesh or material is
            // assigned here.
            GameObject decal = Obj("BulletDecal", prefabs);
            decal.AddComponent<MeshFilter>();
            decal.AddComponent<MeshRenderer>();
            Obj("DecalHandler").AddComponent<DecalHandler>().bulletDecal = decal;

            // the playable characters: the first-person one, and a third-person one that C (or "ChangeMainCharacter") swaps in
            MainCharactersHandler playable = Obj("MainCharactersHandler").AddComponent<MainCharactersHandler>();
            // Two full rigs are built at the origin: false first, then true. So
            // MainCharactersList[0] is the first-person rig and [1] is the third-person rig.
            foreach (bool thirdPerson in new[] { false, true })
            {
                // Passing false for ai makes Character set AIType to noAI and add the
                // CharacterRigidBodyController, whatever type argument is given.
                MainCharacter player = Character("MainCharacter", Vector3.zero, null, false, thirdPerson);
                playable.MainCharactersList.Add(player);
                // Find depends on Character naming the camera child exactly FirstPersonCamera.
                // With any other name it returns null and this line throws.
                GameObject eye = player.transform.Find("FirstPersonCamera").gameObject;
                // The tag is what lets Camera.main return a character camera. The pedestrian and
                // traffic parts look it up to parent their throwers, and fall back to their own
                // root when it is null.
                eye.tag = "MainCamera";
                // AddComponent(Type) adds all eight image effects to the camera of each of the two
                // rigs.
                foreach (System.Type effect in new[] { typeof(DepthOfField), typeof(EdgeDetection), typeof(ScreenSpaceAmbientOcclusion),
                    typeof(SepiaTone), typeof(BloomOptimized), typeof(NoiseAndGrain), typeof(Grayscale), typeof(Blur) })
                    eye.AddComponent(effect);
            }

            // an AI soldier on guard away from the rest: it goes for the nearest character of the other side within 13
            Character("Soldier", new Vector3(30, 0, -30), null, true);

            // Hud runs after both rigs exist. The vehicle part later finds this MainHUD by type
            // and adds vehicle buttons to it.
            Hud();

            // one of each pickup box, in a row 6 behind the player
            System.Type[] boxes = { typeof(AmmunitionBox), typeof(MedicamentBox), typeof(MisilRecharger), typeof(WeaponRecharger_BasicGun),
                typeof(WeaponRecharger_Rifle), typeof(WeaponRecharger_ShotGun), typeof(WeaponRecharger_MachineGun),
                typeof(WeaponRecharger_GrenadeLauncher), typeof(WeaponRecharger_Bazooka) };
            Transform pickups = Obj("Pickups").transform;
            for (int i = 0; i < boxes.Length; i++)
            {
                GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
                box.name = boxes[i].Name;
                box.transform.SetParent(pickups, false);
                // x = 2i - 8 spaces the nine boxes 2 apart, from x = -8 (i = 0) to x = 8 (i = 8).
                // That centres them on the player at z = -6, behind it, since it faces +z.
                box.transform.localPosition = new Vector3(2 * i - 8, 0.6f, -6);
                box.transform.localScale = 0.5f * Vector3.one;
                // With gravity off, the half-size cubes stay at y = 0.6 rather than falling. The
                // primitive's own BoxCollider is kept.
                box.AddComponent<Rigidbody>().useGravity = false;
                ((GenericReinforcementBox)box.AddComponent(boxes[i])).objectTakenSound = new AudioClip("ObjectTaken", 0.5f);
            }
        }

        /// <summary>A MainCharacter rig: the player's first-person rig; thirdPerson puts the weapons in the hands of a
        /// ThirdPersonCharacter and the camera behind it; an AI soldier (ai) is third-person and its camera goes off.</summary>
        static MainCharacter Character(string name, Vector3 position, Transform parent, bool ai, bool thirdPerson = true,
            GenericMainCharacter.cAIType type = GenericMainCharacter.cAIType.enemy)
        {
            GameObject root = Obj(name, position, parent);
            // With a center of y = 1 and the controller's default height of 2, the capsule's
            // bottom sits at the root's feet.
            CharacterController body = root.AddComponent<CharacterController>();
            body.center = new Vector3(0, 1, 0);
            root.AddComponent<RALNEVANFirstPersonController>();

            // ai takes precedence over thirdPerson. An AI rig (thirdPerson defaults to true) and
            // the first-person player both get eye height 1.6. Only the third-person player's
            // camera sits 0.5 right, 2.3 up and 3.5 behind.
            GameObject eye = Obj("FirstPersonCamera", ai || !thirdPerson ? new Vector3(0, 1.6f, 0) : new Vector3(0.5f, 2.3f, -3.5f), root.transform);
            eye.AddComponent<Camera>().fieldOfView = 40;
            eye.AddComponent<AudioSource>();
            // PlayerContainer always stays under the camera, even when the weapons are moved
            // elsewhere.
            Transform container = Obj("PlayerContainer", eye.transform).transform;
            Transform holder = container;
            // For AI or third-person rigs, holder becomes a Hands object 1.4 up on the
            // ThirdPersonCharacter, so the weapons follow the body. Otherwise they stay under the
            // camera's PlayerContainer.
            if (ai || thirdPerson)
            {
                GameObject third = Obj("ThirdPersonCharacter", root.transform);
                third.AddComponent<Animator>();
                Obj("Model", third.transform).AddComponent<MeshRenderer>();
                holder = Obj("Hands", new Vector3(0, 1.4f, 0), third.transform).transform;
            }
            // PlayerAim parents the main mesh and both lights, so the holder chosen above moves
            // all of them together.
            Transform aim = Obj("PlayerAim", holder).transform;

            GameObject mesh = Obj("MainMesh", new Vector3(0.2f, -0.25f, 0.4f), aim);
            mesh.AddComponent<Animation>();
            foreach (string part in new[] { "WeaponBase_Rifle", "WeaponBase_BasicGun", "WeaponBase_ShotGun", "WeaponBase_MachineGun", "WeaponBase_Bazooka", "Bullet", "FlashOne" })
                Obj(part, mesh.transform).AddComponent<MeshRenderer>();
            Obj("MeshToTexturize", mesh.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Arms" };
            Obj("WeapongLight", new Vector3(0, 0, 1), aim).AddComponent<Light>().intensity = 2;
            Obj("Spotlight", aim).AddComponent<Light>();

            // The hit box is a separate kinematic child capsule of radius 0.4 at y = 1, matching
            // the controller's centre.
            GameObject hitBox = Obj("CharacterRigidBody", root.transform);
            CapsuleCollider capsule = hitBox.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0, 1, 0);
            capsule.radius = 0.4f;
            hitBox.AddComponent<Rigidbody>().isKinematic = true;
            if (!ai) hitBox.AddComponent<RALNEVAN.RFPSMP2.CharacterRigidBodyController>();

            MainCharacter character = root.AddComponent<MainCharacter>();
            character.AIEnabled = ai;
            // An AI rig takes type, which is enemy by default. Every other rig gets noAI.
            character.AIType = ai ? type : GenericMainCharacter.cAIType.noAI;
            // This matches the camera's field of view of 40 set above. The weapons' aim views of
            // 25 to 35 are narrower.
            character.defaultFov = 40;
            character.mainTexture = new Texture2D(4, 4);
            character.secondaryTexture = new Texture2D(4, 4);
            character.HitReceivedSoundList.Add(new AudioClip("HitReceived", 0.3f));
            character.sound_weDead = new AudioClip("WeDead", 1f);

            // Each call makes its own template root named after the character, e.g.
            // "SoldierPrefabs". Both player rigs create one named "MainCharacterPrefabs".
            Transform prefabs = Obj(name + "Prefabs", null, false).transform;
            // AddRange enumerates the lazy Weapons iterator at once, so all six weapon objects
            // exist once it returns.
            character.weaponPrefabList.AddRange(Weapons(prefabs));
            character.genericBullet = Projectile<GenericPhyBullet>("GenericPhyBullet", 0.05f, prefabs, false);
            // The bullet gets continuous dynamic collision detection, which keeps small fast
            // spheres (radius 0.05) from passing through colliders between physics steps.
            character.genericBullet.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            character.genericBullet.AddComponent<TrailRenderer>();
            character.genericGrenade = Projectile<GenericPhyGrenade>("GenericPhyGrenade", 0.1f, prefabs, true);
            character.genericMisil = Projectile<GenericPhyMisil>("GenericPhyMisil", 0.15f, prefabs, true);
            return character;
        }

        /// <summary>The weapon list: each a GenericWeapon with its Model, LaunchZone (ahead of the character) and WeaponFlash.</summary>
        static IEnumerable<GenericWeapon> Weapons(Transform prefabs)
        {
            // Each row holds: display name, type, damage, bullets per magazine, projectiles per
            // shot, minimum seconds between shots, and aim field of view.
            var list = new (string name, GenericWeapon.WeaponType type, float damage, int bullets, int perShot, float minTime, float fov)[]
            {
                ("BASIC GUN", GenericWeapon.WeaponType.basicGun, 25, 12, 1, 0.3f, 35),
                ("RIFLE", GenericWeapon.WeaponType.rifle, 40, 30, 1, 0.15f, 25),
                ("SHOTGUN", GenericWeapon.WeaponType.shotgun, 20, 8, 6, 0.6f, 35),
                ("MACHINEGUN", GenericWeapon.WeaponType.machinegun, 30, 100, 1, 0.08f, 30),
                ("GRENADE LAUNCHER", GenericWeapon.WeaponType.grenadeLauncher, 100, 6, 1, 0.8f, 30),
                ("BAZOOKA", GenericWeapon.WeaponType.bazooka, 100, 4, 1, 1f, 30),
            };
            foreach (var w in list)
            {
                // Spaces are dropped from the object name only. For example, "GRENADE LAUNCHER"
                // gives the object "GRENADELAUNCHER" and the sound "GRENADELAUNCHERShot", while
                // weaponName keeps the spaces.
                GameObject go = Obj(w.name.Replace(" ", ""), new Vector3(0.2f, -0.2f, 0.3f), prefabs);
                GenericWeapon weapon = go.AddComponent<GenericWeapon>();
                weapon.weaponName = w.name;
                weapon.weaponType = w.type;
                weapon.Damage = weapon.damage = w.damage;
                // Every weapon starts with a full magazine.
                weapon.MaxBullets = weapon.ActualBullets = w.bullets;
                weapon.BulletsPerShoot = w.perShot;
                weapon.ShootMinTime = w.minTime;
                weapon.aimFOV = w.fov;
                // Only the shotgun row fires more than one projectile per shot (6), so only it
                // gets the wider 0.1 dispersion. The rest get 0.02.
                weapon.Dispersion = w.perShot > 1 ? 0.1f : 0.02f;
                weapon.shootSound = new AudioClip(go.name + "Shot", 0.3f);
                GameObject model = Obj("Model", go.transform);
                model.AddComponent<MeshRenderer>();
                // the machine gun's barrels spin while the player fires
                if (w.type == GenericWeapon.WeaponType.machinegun) model.AddComponent<OnShootingRotator>().rotationVector = new Vector3(0, 0, 20);
                Obj("LaunchZone", new Vector3(0, 0, 0.8f), go.transform).AddComponent<MeshRenderer>();
                // The flash shares the launch point 0.8 ahead, but its renderer starts disabled.
                Obj("WeaponFlash", new Vector3(0, 0, 0.8f), go.transform).AddComponent<MeshRenderer>().enabled = false;
                // The weapon and its children are created only when the caller asks for the next
                // item.
                yield return weapon;
            }
        }

        static GameObject Projectile<T>(string name, float radius, Transform prefabs, bool explosive) where T : GenericWeaponBase
        {
            GameObject go = Obj(name, prefabs);
            // The collider radius sets the projectile size: 0.05 for bullets, 0.1 for grenades,
            // 0.15 for misiles.
            go.AddComponent<SphereCollider>().radius = radius;
            go.AddComponent<Rigidbody>();
            go.AddComponent<MeshRenderer>();
            T projectile = go.AddComponent<T>();
            // Only a T that derives from ExplosionableObject gets an explosion template and sound.
            // Each such call adds another "Explosion" object under prefabs.
            if (projectile is ExplosionableObject bomb)
            {
                bomb.explosionParticle = Obj("Explosion", prefabs);
                bomb.explosionSound = new AudioClip("Explosion", 2f);
            }
            return go;
        }

        /// <summary>The HUD: crosshair, life and ammo, messages, the hit, bullet-time and wave backgrounds, mission texts,
        /// score, and the pause menu with the sensitivity sliders.</summary>
        static void Hud()
        {
            GameObject hud = Obj("MainHUD");
            hud.AddComponent<Canvas>();
            Obj("MainCrosshair", hud.transform).AddComponent<Image>().gameObject.AddComponent<GenericCrosshair>();
            // All four backgrounds start with fading 0.
            foreach (string background in new[] { "StrokeBG", "BlackBG", "BulletTimeIdentifier", "WaveBG" })
            {
                GameObject bg = Obj(background, hud.transform);
                bg.AddComponent<RawImage>();
                bg.AddComponent<Fadeable>().fading = 0;
            }
            Label("LifeText", hud.transform);
            Label("BulletText", hud.transform);
            Label("BasicMessage", hud.transform);
            Label("SecondaryMessage", hud.transform);
            Label("ScoreText", hud.transform);
            Label("MissionDescriptionText", hud.transform);
            Obj("MissionDescriptionBG", hud.transform).AddComponent<RawImage>();
            Obj("MissionStartingButton", hud.transform).AddComponent<Image>();
            Label("MissionMinimalInformationText", hud.transform);
            Label("MisisionSpecificInformationText", hud.transform);

            GameObject options = Obj("OptionsMenu", hud.transform);
            options.AddComponent<Canvas>();
            // The pause menu is a nested Canvas with its own title text and two sensitivity
            // sliders.
            Label("OptionsMenuText", options.transform, "PAUSED - ENTER TO CONTINUE, ESC FOR THE MENU");
            Obj("XSensitibitySlider", options.transform).AddComponent<Slider>();
            Obj("YSensitibitySlider", options.transform).AddComponent<Slider>();
            // Unity runs Awake during AddComponent on an active object, so adding MainHUD last
            // means every named child already exists at that point.
            hud.AddComponent<MainHUD>();
        }
    }
}
