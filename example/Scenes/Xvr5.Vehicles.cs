// xvr5's vehicle to enter at (8, 0, 5) and the minimap. The VehicleHandler holds the chase camera; the
// ManageableVehicle holds "Real" (the CarController, its body that runs enemies over, the exit spots) and
// "Impostor" (the parked stand-in whose trigger finds the player). The HUD gains the enter and car buttons.
// The minimap shows an icon for each enemy the respawners bring.
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.RFPSMP2;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Vehicles()
        {
            GameObject handler = Obj("VehicleHandler");
            handler.AddComponent<VehicleHandler>();
            GameObject chase = Obj("VehicleCamera", handler.transform);
            chase.tag = "MainCamera";
            chase.AddComponent<Camera>();
            chase.AddComponent<CarCamera>();
            chase.AddComponent<RALNEVAN.Basics.WeAreTheMainCamera>();

            GameObject vehicle = Obj("Vehicle", new Vector3(8, 0, 5));
            GameObject real = Obj("Real", vehicle.transform);
            Rigidbody body = real.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.mass = 1000;
            real.AddComponent<CarController>();
            real.AddComponent<VehicleMainCharacterPositionHandler>();
            GameObject carBody = Obj("CarBody", real.transform);
            carBody.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            carBody.GetComponent<BoxCollider>().size = new Vector3(2, 1.4f, 4);
            carBody.AddComponent<VehicleEnemyKiller>();
            // exit spots, the lowest index first: left, right, behind
            Vector3[] spots = { new Vector3(-2.5f, 1, 0), new Vector3(2.5f, 1, 0), new Vector3(0, 1, -3.5f) };
            for (int i = 0; i < spots.Length; i++)
            {
                GameObject spot = Obj("ExitSpot" + i, spots[i], real.transform);
                spot.AddComponent<BoxCollider>().isTrigger = true;
                spot.AddComponent<VehicleMainCharacterPosition>().index = i;
            }

            GameObject impostor = Obj("Impostor", vehicle.transform);
            Rigidbody parked = impostor.AddComponent<Rigidbody>();
            parked.useGravity = false;
            parked.drag = 2;
            impostor.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            impostor.GetComponent<BoxCollider>().size = new Vector3(2, 1.4f, 4);
            SphereCollider near = impostor.AddComponent<SphereCollider>();
            near.isTrigger = true;
            near.radius = 5;
            impostor.AddComponent<VehicleDetector>();
            vehicle.AddComponent<ManageableVehicle>();

            // the HUD's vehicle buttons, where the player's HUD lacks them
            MainHUD hud = Object.FindObjectOfType<MainHUD>();
            if (hud != null)
            {
                foreach (string group in new[] { "PlayerButtons", "CarButtons", "AirButtons" })
                    if (!RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(hud.transform, group)) Obj(group, hud.transform);
                Transform buttons = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(hud.transform, "PlayerButtons");
                if (!RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(buttons, "EnterVehicleButton")) Obj("EnterVehicleButton", buttons).AddComponent<Image>();
            }

            // the minimap: the map turns with the camera's yaw, each enemy the respawners bring gets an icon
            GameObject map = new GameObject("MiniMap", typeof(RectTransform));
            map.transform.SetParent(Obj("MiniMapCanvas").AddComponent<Canvas>().transform, false);
            map.AddComponent<MiniMapHandler>().distanceFromPlayer = 120;
            map.AddComponent<MiniMapInformer>();
            Image frame = Obj("MinimapBase", map.transform).AddComponent<Image>();
            frame.rectTransform.sizeDelta = new Vector2(200, 200);
            frame.gameObject.AddComponent<MinimapBase>();
            new GameObject("Indicators", typeof(RectTransform), typeof(IndicatorsHandler)).transform.SetParent(map.transform, false);
            Sprite icon = Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 100);
            foreach (EnemyRespawner respawner in Object.FindObjectsOfType<EnemyRespawner>())
                if (respawner.enemyPrefab != null && respawner.enemyPrefab.GetComponent<MiniMapIndicator>() == null)
                    respawner.enemyPrefab.gameObject.AddComponent<MiniMapIndicator>().indicatorTexture = icon;
        }
    }
}
