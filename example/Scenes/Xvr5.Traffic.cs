// xvr5's traffic (src/FTS), around x = +150: the traffic handler, a closed loop of cars that can turn real, a small
// loop of vans that are only impostors, two inversed groups of traffic lights, a road block, a non-stop zone, a scary
// zone and the killer thrower on the camera. The vehicle prefabs are inactive scene objects the pools copy.
using RALNEVAN.FTS;
using RALNEVAN.Generic;
using CarController = RALNEVAN.OneClickCarCreator.CarController;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Traffic()
        {
            Transform traffic = Obj("Traffic").transform;
            // the sandbox's TrafficVehicleHandlerExtended, in place of the plain handler
            Obj(BasicDefines.TRAFFIC_VEHICLES_HANDLER_NAME, traffic).AddComponent<RALNEVAN.SMS.TrafficVehicleHandlerExtended>();

            Transform prefabs = Obj("TrafficPrefabs", traffic, false).transform;
            GenericTrafficVehicle car = TrafficCar("TrafficCar", prefabs, true);
            GenericTrafficVehicle van = TrafficCar("TrafficVan", prefabs, false);

            // the loop runs anticlockwise seen from above: east along z = -25, north along x = 185, west along z = 25
            TrafficPath("TrafficPath_1", traffic, car, 4, new Vector2(125, -25), new Vector2(175, -25), new Vector2(185, -15),
                new Vector2(185, 15), new Vector2(175, 25), new Vector2(125, 25), new Vector2(115, 15), new Vector2(115, -15))
                .AddComponent<PathLineDrawer>();
            TrafficPath("TrafficPath_2", traffic, van, 1, new Vector2(140, -80), new Vector2(160, -80), new Vector2(160, -60), new Vector2(140, -60));

            ComplexTrafficLightsZone lights = Obj("TrafficLightsZone", traffic).AddComponent<ComplexTrafficLightsZone>();
            lights.synchronizationTime = 6;
            lights.timeInOrange = 2;
            lights.gameObject.AddComponent<DisableReceiveShadowsForAllInside>();
            TrafficLightsGroup("TrafficLightsSouth", lights.transform, false, new Vector3(150, 1.5f, -25), new Vector3(150, 1.5f, -31));
            TrafficLightsGroup("TrafficLightsNorth", lights.transform, true, new Vector3(150, 1.5f, 25), new Vector3(150, 1.5f, 31));

            GameObject block = Obj("RoadBlock", new Vector3(140, 0.5f, -32), traffic);
            block.AddComponent<BoxCollider>();
            block.AddComponent<GenericObstacleBase>();

            GameObject nonStop = Obj("NonStopZone", new Vector3(185, 1.5f, 0), traffic);
            nonStop.AddComponent<SphereCollider>().isTrigger = true;
            nonStop.transform.localScale = 4 * Vector3.one;
            nonStop.AddComponent<NonStopZone>();
            GameObject scary = Obj("TrafficScaryZone", new Vector3(115, 1.5f, 0), traffic);
            scary.AddComponent<SphereCollider>().isTrigger = true;
            scary.transform.localScale = 4 * Vector3.one;
            scary.AddComponent<RALNEVAN.FTS.ScaryZone>();

            // the thrower rides on the player's camera when there is one
            Transform view = Camera.main != null ? Camera.main.transform : traffic;
            Obj("TrafficVehicleKillerThrower", view).AddComponent<GenericTrafficVehicleKillerThrower>();
        }

        /// <summary>A vehicle prefab: a detection trigger ahead on the root, the impostor's box with its body and turning
        /// wheels, and (withReal) the real car with its CarController, kept inactive.</summary>
        static GenericTrafficVehicle TrafficCar(string name, Transform parent, bool withReal)
        {
            GameObject root = Obj(name, parent);
            BoxCollider ahead = root.AddComponent<BoxCollider>();
            ahead.isTrigger = true;
            ahead.center = new Vector3(0, 1, 5.25f);
            ahead.size = new Vector3(2.2f, 1.6f, 6);
            root.AddComponent<Rigidbody>().isKinematic = true;
            root.AddComponent<DisableCastShadowsForAllInside>();
            CarTrafficVehicle vehicle = root.AddComponent<CarTrafficVehicle>();
            vehicle.impostorMaxSpeed = 10;

            GameObject impostor = Obj("Impostor", new Vector3(0, 0.8f, 0), root.transform);
            impostor.AddComponent<BoxCollider>().size = new Vector3(2, 1.4f, 4);
            impostor.AddComponent<Rigidbody>().isKinematic = true;
            // the impostor names its real car; an impostor without one is left unnamed
            if (withReal) impostor.AddComponent<GenericTrafficVehicleImpostor>();

            GameObject body = Part(PrimitiveType.Cube, "CarBody", impostor.transform, Vector3.zero, new Vector3(1.8f, 1.2f, 3.8f));
            MaterialRandomizer paint = body.AddComponent<MaterialRandomizer>();
            foreach (Color color in new[] { Color.red, Color.blue, Color.white })
                paint.materialList.Add(new Material((Shader)null) { name = "CarPaint", color = color });
            for (int i = 0; i < 4; i++)
            {
                GameObject wheel = Part(PrimitiveType.Cylinder, "Wheel" + (i + 1), impostor.transform,
                    new Vector3(i % 2 == 0 ? -1 : 1, -0.4f, i < 2 ? 1.3f : -1.3f), new Vector3(0.8f, 0.15f, 0.8f));
                Object.DestroyImmediate(wheel.GetComponent<Collider>());
                wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
                wheel.AddComponent<CarTrafficVehicleWheelsRotator>().forward = i < 2;
            }

            if (withReal)
            {
                GameObject real = Obj("Real", root.transform);
                BoxCollider box = Obj("CarBody", real.transform).AddComponent<BoxCollider>();
                box.center = new Vector3(0, 0.8f, 0);
                box.size = new Vector3(2, 1.4f, 4);
                real.AddComponent<Rigidbody>().useGravity = false;
                real.AddComponent<CarController>();
            }
            return vehicle;
        }

        static GameObject Part(PrimitiveType type, string name, Transform parent, Vector3 position, Vector3 scale)
        {
            GameObject part = GameObject.CreatePrimitive(type);
            part.name = name;
            part.transform.SetParent(parent, false);
            part.transform.localPosition = position;
            part.transform.localScale = scale;
            return part;
        }

        /// <summary>A closed path of normal points at y = 1.5 above the road, each linked to the next (and back).</summary>
        static GameObject TrafficPath(string name, Transform parent, GenericTrafficVehicle prefab, int density, params Vector2[] corners)
        {
            GameObject path = Obj(name, parent);
            var points = new TrafficVehiclePathPoint[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                GameObject point = Obj(BasicDefines.NORMAL_VEHICLE_PATH_POINT_PREFIX + (i + 1), new Vector3(corners[i].x, 1.5f, corners[i].y), path.transform);
                point.AddComponent<SphereCollider>().isTrigger = true;
                points[i] = point.AddComponent<TrafficVehiclePathPoint>();
                points[i].index = i;
            }
            for (int i = 0; i < points.Length; i++)
            {
                points[i].LinkedNormalPathPoint = points[(i + 1) % points.Length];
                points[i].LinkedNormalPathPointReverse = points[(i + points.Length - 1) % points.Length];
            }
            TrafficVehiclePath trafficPath = path.AddComponent<TrafficVehiclePath>();
            trafficPath.TrafficVehiclePrefabList.Add(prefab);
            trafficPath.pathVehicledensity = density;
            return path;
        }

        /// <summary>A group of two lights: one across the road (its trigger stops the cars), one at the roadside.</summary>
        static void TrafficLightsGroup(string name, Transform zone, bool inversed, Vector3 road, Vector3 side)
        {
            ComplexTrafficLightsGroup group = Obj(name, zone).AddComponent<ComplexTrafficLightsGroup>();
            group.inversed = inversed;
            for (int i = 0; i < 2; i++)
            {
                GameObject light = Part(PrimitiveType.Cube, name + "_Light" + (i + 1), group.transform, i == 0 ? road : side, new Vector3(1, 3, i == 0 ? 6 : 1));
                if (i == 0) light.GetComponent<Collider>().isTrigger = true;
                else Object.DestroyImmediate(light.GetComponent<Collider>());
                Obj("TimeText", new Vector3(0, 2, 0), light.transform).AddComponent<TextMesh>();
                light.AddComponent<ComplexTrafficLight>();
            }
        }
    }
}
