// The car pack's circuit (src/OneClickCarCreator), build index 3: eight WayPoints anticlockwise on a circle of radius
// 100 round the origin (CarManager turns them into 40 along a spline), two AI cars in one lane on the grid at
// (100, 0, -9) and (100, 0, -19), the player's car behind them at (100, 0, -31) with a ball cannon on its roof, the
// chase camera, boost, HUD and configuration. The cars fly (no gravity): the stand-in has no ground response.
// CarConnector (the pack's SceneConnector alone, last in the build list) starts the pack's cycle of build indexes 1-4.
using System.Linq;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.SpecialInput;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Circuit()
        {
            Obj("GameConfiguration").AddComponent<GameConfiguration>();
            Obj("CarManager").AddComponent<CarManager>();
            Obj("KeyActionManager").AddComponent<KeyActionManager>();
            Obj("SimpleBoostManager").AddComponent<SimpleBoostManager>();
            Obj("InGameHudManager").AddComponent<InGameHudManager>();

            Transform track = Obj("WayPoints").transform;
            for (int i = 0; i < 8; i++)
            {
                float angle = i * 45 * Mathf.Deg2Rad;
                GameObject point = Obj("WayPoint" + i, new Vector3(100 * Mathf.Cos(angle), 0, 100 * Mathf.Sin(angle)), track);
                point.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "WayPointMarker" };
                point.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "WayPointMaterial" };
                point.AddComponent<WayPoint>().index = i;
                GameObject detector = Obj("WayPointDetector", point.transform);
                BoxCollider trigger = detector.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.size = new Vector3(8, 4, 8);
                detector.AddComponent<WayPointDetector>();
            }

            // the grid keeps clear of the first detector: the copies CarManager makes in its Start start a frame later
            CircuitCar("AICar1", new Vector3(100, 0.5f, -9), true);
            CircuitCar("AICar2", new Vector3(100, 0.5f, -19), true);
            CarController player = CircuitCar("PlayerCar", new Vector3(100, 0.5f, -31), false);
            player.gameObject.AddComponent<BallCannon>();
            Obj("BallThrowingZone", new Vector3(0, 0.8f, 3), player.transform);

            GameObject view = Obj("CarCamera", new Vector3(100, 3, -37));
            view.tag = "MainCamera";
            view.AddComponent<Camera>();
            view.AddComponent<CarCamera>().vehicleController = player;
        }

        /// <summary>A car facing +z: its Rigidbody, the controller, a driver (switched off for the player), stats, a
        /// main body whose meshes sit under "Body", and a roof that breaks off at full damage (its own Rigidbody, no gravity:
        /// DestructibleObject holds it in place until then).</summary>
        static CarController CircuitCar(string name, Vector3 position, bool ai)
        {
            GameObject car = Obj(name, position);
            Rigidbody body = car.AddComponent<Rigidbody>();
            body.mass = 1000;
            body.useGravity = false;
            CircuitBox("Chassis", Obj("Body", car.transform).transform, Vector3.zero, new Vector3(2, 1, 4));
            GameObject roof = CircuitBox("Roof", car.transform, new Vector3(0, 0.8f, -0.4f), new Vector3(1.8f, 0.6f, 2.2f));
            roof.AddComponent<Rigidbody>().useGravity = false;
            roof.AddComponent<DestructibleObject>().autodetachablePart = true;

            CarController controller = car.AddComponent<CarController>();
            CarAIControl driver = car.AddComponent<CarAIControl>();
            driver.Driving = true;
            driver.enabled = ai;
            car.AddComponent<CarStats>();
            car.AddComponent<DestructibleObject>().mainCarBody = true;
            return controller;
        }

        /// <summary>A box of the given size at scale 1: a collider and its own mesh, vertices about every half unit over
        /// its faces, so dents have something to move.</summary>
        static GameObject CircuitBox(string name, Transform parent, Vector3 position, Vector3 size)
        {
            GameObject box = Obj(name, position, parent);
            int[] n = Enumerable.Range(0, 3).Select(a => Mathf.Max(1, Mathf.RoundToInt(size[a] * 2))).ToArray();
            Vector3[] vertices = (from x in Enumerable.Range(0, n[0] + 1) from y in Enumerable.Range(0, n[1] + 1) from z in Enumerable.Range(0, n[2] + 1)
                                  where x % n[0] == 0 || y % n[1] == 0 || z % n[2] == 0
                                  select Vector3.Scale(new Vector3((float)x / n[0], (float)y / n[1], (float)z / n[2]) - 0.5f * Vector3.one, size)).ToArray();
            var mesh = new Mesh { name = name, vertices = vertices };
            mesh.RecalculateBounds();
            box.AddComponent<MeshFilter>().sharedMesh = mesh;
            box.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "CarPaint" };
            box.AddComponent<BoxCollider>().size = size;
            return box;
        }

        /// <summary>The pack's connector scene: its SceneConnector loads build index 1 at once and stays.</summary>
        static void CarConnector() => Obj("SceneConnector").AddComponent<RALNEVAN.OneClickCarCreator.SceneConnector>();
    }
}
