// xvr5's day and night and its small scene components, around x = +30 .. +50, z = -30 .. -50 (sky objects high up):
// the sun, the moon and street lamps of the day/night cycle; a HUD image, spinner and GUI element; a water plane,
// beacon lights, a neon sign, a billboard and a scarecrow with a scaled bone; props switched by distance and by chance,
// debug probes shown while F is held; set-up helpers (platform hiders, origin movers, a timed smoke, pre-run
// particles, a terrain); TextMesh signs; a crate that follows its ground contact. On the player's rig (when it exists):
// each playable character's main camera, step sounds, the look sensitivities, the jump bob and the receiver of its model's animation events.
using System.Reflection;
using RALNEVAN.Basics;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.DayNightHandler;
using RALNEVAN.Extra;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5World()
        {
            Transform world = Obj("World").transform;

            // day and night: the cycle starts in the morning (60 degrees) at one degree a second, so night comes after 2 minutes
            Light sun = Obj("Sun", world).AddComponent<Light>();
            sun.shadows = LightShadows.Soft;
            GameObject moon = WorldPrimitive(PrimitiveType.Sphere, "Moon", world, new Vector3(0, 300, 400), 20 * Vector3.one);
            moon.AddComponent<NormalMaterial>();
            DayNightHandler cycle = Obj("DayNightHandler", world).AddComponent<DayNightHandler>();
            cycle.sunLight = sun;
            cycle.moonLight = moon.transform;
            for (int i = 0; i < 3; i++)
            {
                GameObject lamp = Obj("StreetLamp" + i, new Vector3(30, 0, -30 - 8 * i), world);
                Light bulb = Obj("LampLight", new Vector3(0, 4, 0), lamp.transform).AddComponent<Light>();
                bulb.gameObject.SetActive(false);
                lamp.AddComponent<NighLight>().linkedLight = bulb;
            }

            // fades and moving visuals
            Transform canvas = Obj("WorldCanvas", world).AddComponent<Canvas>().transform;
            Obj("HintImage", canvas).AddComponent<Image>();
            canvas.Find("HintImage").gameObject.AddComponent<GuiImage>().maxFading = 0.8f;
            Obj("LoadingSpinner", canvas).AddComponent<Image>();
            canvas.Find("LoadingSpinner").gameObject.AddComponent<GuiImageRotator>();
            GameObject compass = Obj("CompassElement", new Vector3(0.9f, 0.9f, 0), world);
            compass.AddComponent<GUITexture>().texture = new Texture2D(64, 64);
            compass.AddComponent<GuiElement>();
            WorldPrimitive(PrimitiveType.Plane, "Water", world, new Vector3(45, 0.01f, -45), Vector3.one)
                .AddComponent<UVAnimator>().animationSpeed = new Vector2(0.1f, 0.05f);
            for (int i = 0; i < 2; i++)
            {
                GameObject beacon = Obj("BeaconLight" + i, new Vector3(50, 10 + 2 * i, -30), world);
                beacon.AddComponent<Light>();
                beacon.AddComponent<LightBlinking>().inverse = i == 1;
            }
            TextureBlinking neon = WorldPrimitive(PrimitiveType.Quad, "NeonSign", world, new Vector3(40, 3, -30), new Vector3(4, 1, 1)).AddComponent<TextureBlinking>();
            neon.baseTexture = new Texture2D(8, 8) { name = "NeonOn" };
            neon.blinkTexture = new Texture2D(8, 8) { name = "NeonOff" };
            WorldPrimitive(PrimitiveType.Quad, "Billboard", world, new Vector3(35, 2, -50), new Vector3(3, 2, 1)).AddComponent<SimpleFaceCamera>();
            GameObject scarecrow = Obj("Scarecrow", new Vector3(45, 0, -52), world);
            scarecrow.AddComponent<Animator>().Play("Sway");
            Obj("Head", new Vector3(0, 1.8f, 0), scarecrow.transform).AddComponent<BonesLateScaler>().scaleMultiplier = 1.5f;

            // distance and chance; the angle probe logs only while F is held
            Transform props = Obj("DistantProps", world).transform;
            WorldPrimitive(PrimitiveType.Cube, "NearProp", props, new Vector3(40, 0.5f, -56), Vector3.one);
            WorldPrimitive(PrimitiveType.Cube, "FarProp", props, new Vector3(40, 0.5f, -480), Vector3.one);
            props.gameObject.AddComponent<ChildActivationOnDistance>().workingDistanceForChilds = 300;
            Transform crates = Obj("RandomCrates", world).transform;
            for (int i = 0; i < 8; i++)
                WorldPrimitive(PrimitiveType.Cube, "RandomCrate" + i, crates, new Vector3(32 + 2 * i, 0.5f, -60), Vector3.one);
            crates.gameObject.AddComponent<ChildRandomActivation>();
            GenericGameObjectActivator debug = Obj("DebugProbes", world).AddComponent<GenericGameObjectActivator>();
            AngleCalculator angle = Obj("AngleProbe", world).AddComponent<AngleCalculator>();
            angle.A = sun.transform;
            angle.B = moon.transform;
            debug.gameobjectsToActivateList.Add(angle.gameObject);

            // scene set-up helpers
            Obj("MobileControls", world).AddComponent<DisableOnMobile>();
            Obj("EditorHelpers", world).AddComponent<DisableOnRealtime>();
            Obj("StandAloneNotice", world).AddComponent<DisableOnStandAlone>();
            GameObject smoke = Obj("FlareSmoke", new Vector3(48, 1, -40), world);
            Obj("Ember", smoke.transform);
            TimedObjectDestructor timer = smoke.AddComponent<TimedObjectDestructor>();
            WorldSet(timer, "m_DetachChildren", true);
            smoke.AddComponent<ParticleEmitter>();
            smoke.AddComponent<ParticleSimulator>();
            GameObject terrain = Obj("Terrain", new Vector3(30, 0, -60), world);
            terrain.AddComponent<Terrain>();
            terrain.AddComponent<TerrainConfigurator>();
            Obj("TerrainLocalOrigin", new Vector3(5, 0, 5), terrain.transform).AddComponent<MoveToZeroOnRealtime>();
            Obj("WorldOrigin", new Vector3(40, 0, -40), world).AddComponent<MoveToZeroOnRealtime>().localScale = false;
            Obj("SpawnOrigin", new Vector3(40, 0, -44), world).AddComponent<ZeroRepositioner>();

            // small texts on TextMeshes
            GenericText welcome = WorldTextMesh("WelcomeSign", world, new Vector3(36, 3, -30)).AddComponent<GenericText>();
            welcome.baseText = "XVR5";
            welcome.prefix = "WELCOME TO ";
            GenericText password = WorldTextMesh("PasswordSign", world, new Vector3(36, 2, -30)).AddComponent<GenericText>();
            password.baseText = "XVR5";
            password.passwordLike = true;
            GenericScore score = WorldTextMesh("ScoreSign", world, new Vector3(44, 3, -30)).AddComponent<GenericScore>();
            score.prefix = "SCORE ";
            score.valor = 12.5f;
            WorldTextMesh(GenericScore.DECIMAL_CHILD_NAME, score.transform, new Vector3(2, 0, 0)).AddComponent<GenericScore>();

            // a crate resting on the ground that follows its contacts
            GameObject crate = WorldPrimitive(PrimitiveType.Cube, "GroundedCrate", world, new Vector3(50, 0.45f, -50), Vector3.one);
            crate.AddComponent<Rigidbody>().useGravity = false;
            crate.AddComponent<IsGroundedDetector>();

            // the player's rig (Xvr5.Player.cs), found by name: the main camera, step sounds, the look sensitivities, the
            // jump bob's curve, and the receiver of the animation events of its model
            GameObject player = GameObject.Find("MainCharacter");
            if (player == null) return;
            // each playable character's camera counts while it is on; the first one's comes on last, so it counts at the start
            var playable = Object.FindObjectOfType<MainCharactersHandler>().MainCharactersList;
            for (int i = playable.Count - 1; i >= 0; i--)
                playable[i].transform.Find("FirstPersonCamera").gameObject.AddComponent<WeAreTheMainCamera>();
            player.AddComponent<AudioSource>().clip = new AudioClip("Steps", 0.4f);
            player.AddComponent<PlayerMovementSound>();
            player.AddComponent<RALNEVANSentibityModifierForMobile>();
            RALNEVANLerpControlled bob = player.GetComponent<RALNEVANFirstPersonController>().m_JumpBob;
            bob.BobDuration = 0.2f;
            bob.BobAmount = 0.1f;
            BasicFunctions.GetGameObjectInChildsByName(player.transform, "MainMesh").AddComponent<AnimatedModelEventReceiver>();
        }

        /// <summary>A placeholder shape; only cubes keep their collider.</summary>
        static GameObject WorldPrimitive(PrimitiveType type, string name, Transform parent, Vector3 position, Vector3 scale)
        {
            GameObject go = GameObject.CreatePrimitive(type);
            go.name = name;
            if (type != PrimitiveType.Cube) Object.DestroyImmediate(go.GetComponent<Collider>());
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            return go;
        }

        static GameObject WorldTextMesh(string name, Transform parent, Vector3 position)
        {
            GameObject go = Obj(name, position, parent);
            go.AddComponent<TextMesh>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            return go;
        }

        /// <summary>A serialized private field, as the inspector sets it.</summary>
        static void WorldSet(object component, string field, object value) =>
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
