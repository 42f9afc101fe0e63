// xvr5's missions around x = -30 .. -50, z = -40: the MissionHandler (which also runs the ads) and one marker of each
// kind - drive to a place, get cash, kill the soldiers without hurting the crowd, and a story step - each a flat
// marker with a trigger and a blank texture.
using UnityEngine;
using RALNEVAN.Generic;
using RALNEVAN.RFPSMP2;
using RALNEVAN.OneClickMissionCreator;
using RALNEVAN.OneClickWeaponCreator;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Xvr5Missions()
        {
            Transform area = Obj("Missions", new Vector3(-40, 0, -40)).transform;

            MissionHandler handler = Obj("MissionHandler", area).AddComponent<MissionHandler>();
            handler.missionStartedSound = new AudioClip("MissionStarted", 2f);
            handler.missionCompletedSound = new AudioClip("MissionCompleted", 2f);
            handler.getMoneySound = new AudioClip("GetMoney", 1f);
            handler.genericEnemiesIndicator = Icon();

            // drive to a place: a car is allowed; the destination lies 60 further south
            Mission_DriveToPlace drive = Marker<Mission_DriveToPlace>("Mission_DriveToPlace", 0, new Vector3(10, 0, 0), area,
                "DRIVE TO THE MARKED PLACE: TAKE A CAR AND GET THERE");
            drive.weCanUseACar = true;
            GameObject place = Obj("PlaceToGo", new Vector3(10, 0, -60), area);
            place.AddComponent<MiniMapIndicator>().indicatorTexture = Icon();
            drive.placeToGo = place.transform;

            // the car the player drives counts as the main character on land while it is driven (its Real is active only
            // then): Mission_DriveToPlace reads the controllable type and the position of GenericMainCharacter.GenericSingleton
            foreach (VehicleMainCharacterPositionHandler seat in Object.FindObjectsOfType<VehicleMainCharacterPositionHandler>())
                if (!seat.GetComponent<GenericMainCharacter>())
                    seat.gameObject.AddComponent<GenericMainCharacter>().controllableType = GenericMainCharacter.cControllableType.land;

            // get cash: 200 more money saved (the pedestrians drop 100 or more each); an ad is asked for at the end
            Mission_GetCash cash = Marker<Mission_GetCash>("Mission_GetCash", 1, new Vector3(3, 0, 0), area,
                "GET 200$ MORE");
            cash.cashTarget = 200;
            cash.showAdsOnEnd = true;

            // kill someone: two soldiers come back when it starts; the two people near them must live
            Mission_KillSomeone kill = Marker<Mission_KillSomeone>("Mission_KillSomeone", 2, new Vector3(-4, 0, 0), area,
                "KILL THE TWO SOLDIERS, BUT DON'T HURT ANYONE ELSE");
            for (int i = 0; i < 2; i++)
                kill.enemyList.Add(Character("MissionSoldier" + (i + 1), area.TransformPoint(new Vector3(-8 + 6 * i, 0, -20)), null, true));
            for (int i = 0; i < 2; i++)
            {
                GameObject person = GameObject.CreatePrimitive(PrimitiveType.Capsule);
                person.name = "MissionCrowd" + (i + 1);
                person.transform.position = area.TransformPoint(new Vector3(-8 + 6 * i, 1, -24));
                kill.crowdList.Add(person.AddComponent<RALNEVAN.PACS.PedestrianIndividual>());
            }

            // a story step: it finishes as soon as it starts
            Marker<Mission_Story>("Mission_Story", 3, new Vector3(-10, 0, 0), area, "LISTEN TO THE STORY");
        }

        /// <summary>A flat marker with a trigger the player can stand in and a blank texture (its map icon).</summary>
        static T Marker<T>(string name, int index, Vector3 position, Transform parent, string text) where T : GenericMission
        {
            GameObject marker = Obj(name, position, parent);
            marker.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Quad", bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0)) };
            marker.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name, mainTexture = new Texture2D(64, 64) };
            BoxCollider trigger = marker.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(3, 3, 3);
            T mission = marker.AddComponent<T>();
            mission.index = index;
            mission.missionEnabled = true;
            mission.missionText = text;
            return mission;
        }

        static Sprite Icon() => Sprite.Create(new Texture2D(16, 16), new Rect(0, 0, 16, 16), new Vector2(0.5f, 0.5f), 100f);
    }
}
