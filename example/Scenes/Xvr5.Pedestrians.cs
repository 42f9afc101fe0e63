// xvr5's pedestrians and sandbox extensions, around x = -80: the individual handler with pedestrians walking a square
// path, the money items they drop, a restorable prop, a vehicle kill zone, a sub-scene and the killer thrower on the camera.
using UnityEngine;
using RALNEVAN.PACS;
using RALNEVAN.SMS;
using RALNEVAN.PACS_FTS;
using RALNEVAN.SandboxMegaSystem;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Pedestrians()
        {
            Transform area = Obj("Pedestrians", new Vector3(-80, 0, 0)).transform;
            Transform prefabs = Obj("PedestrianPrefabs", area, false).transform;

            Obj("IndividualHandler", area).AddComponent<IndividualHandlerExtended>().MainCharacterIsAScaryZoneWhenShoots = true;

            // a closed 20 x 20 path; its pedestrians are children of the path too
            Transform path = Obj("IndividualPath", area).AddComponent<IndividualPath>().transform;
            Vector3[] corners = { new Vector3(-10, 0, -10), new Vector3(-10, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, -10) };
            for (int i = 0; i < corners.Length; i++) Obj("PathPoint" + (i + 1), corners[i], path);
            for (int i = 0; i < 3; i++)
            {
                GameObject body = GameObject.CreatePrimitive(PrimitiveType.Capsule);
                body.name = "Pedestrian" + (i + 1);
                body.transform.SetParent(path, false);
                body.transform.localPosition = corners[i] + new Vector3(0, 1, 0);
                body.AddComponent<PedestrianIndividual>();
            }

            // the money a killed pedestrian may drop: a tall trigger that reaches the ground
            GameObject money = Obj("MoneyItem", prefabs);
            BoxCollider pickup = money.AddComponent<BoxCollider>();
            pickup.isTrigger = true;
            pickup.size = new Vector3(1.5f, 6, 1.5f);
            money.AddComponent<CatchableItem>().itemType = CatchableItem.cCatchableItem.money;
            Obj("CatchableItemsHandler", area).AddComponent<CatchableItemsHandler>().CatchableItemMoney = money.GetComponent<CatchableItem>();

            // a prop that a vehicle knocks loose and that is put back once the camera is far
            Obj("RestorablePhysicObjectsHandler", area).AddComponent<RestorablePhysicObjectsHandler>().restoringDistance = 100;
            GameObject prop = GameObject.CreatePrimitive(PrimitiveType.Cube);
            prop.name = "Bench";
            prop.transform.SetParent(area, false);
            prop.transform.localPosition = new Vector3(0, 0.5f, 25);
            prop.AddComponent<RestorablePhysicObject>();

            // a vehicle that drives in here is sent away, its driver put out first
            GameObject killer = Obj("TrafficVehicleKiller", new Vector3(-40, 2, 0), area);
            BoxCollider zone = killer.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(10, 4, 10);
            killer.AddComponent<TrafficVehicleKiller>();

            // a sub-scene that is loaded while the camera is near it
            Obj("SubSceneHandler", area).AddComponent<SubSceneHandler>();
            GameObject kiosk = GameObject.CreatePrimitive(PrimitiveType.Cube);
            kiosk.name = "Kiosk";
            kiosk.transform.SetParent(prefabs, false);
            SubScene subScene = Obj("KioskSubScene", new Vector3(0, 0.5f, -90), area).AddComponent<SubScene>();
            subScene.subScenePrefab = kiosk;
            subScene.loadingDistance = 60;

            // the killer thrower rides on the player's camera: "ShootButton" throws at the screen centre
            Camera view = Camera.main;
            Obj("KillerThrower", view ? view.transform : area).AddComponent<GenericTrafficVehicleAndPedsKillerThrower>();
        }
    }
}
