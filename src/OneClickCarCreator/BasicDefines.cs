/*
 * Project-relative asset paths, each built by joining MAIN_PATH with a folder and, for the basic
 * assets, a file name.
 */
using UnityEngine;

namespace RALNEVAN.OneClickCarCreator
{   
    public class BasicDefines
    {
        public static string VERSION = "1.3.4.1";

        /// <summary>
        /// Static initializers run in textual order, so every path derived from another must be
        /// declared below it. If MAIN_PATH moved below its users, they would be built while it is
        /// still null and would hold only their suffix, such as
        /// Media/Prefabs/Car/Other/CarManager.prefab.
        /// </summary>
        public static string MAIN_PATH = "Assets/RALNEVAN/[SYSTEMS] OneClickCarCreator/";

        public static string BASIC_CAR_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Cars/BasicCar.prefab";
        public static string CAR_DEFAULTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Cars/Default/";
        public static string CUSTOM_BODIES_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomBodies/";
        public static string CUSTOM_WHEELS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomWheels/";
        public static string CUSTOM_PARTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomParts/";
        public static string CUSTOM_WAYPOINTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/CustomWayPoints/";
   
        /// <summary>
        /// Joined once at type initialization, so changing a folder field later does not update
        /// these paths.
        /// </summary>
        public static string BASIC_CAR_BODY_PREFAB_PATH = CUSTOM_BODIES_PREFAB_PATH + "Mustang.prefab";
        public static string BASIC_CAR_WHEEL_PREFAB_PATH = CUSTOM_WHEELS_PREFAB_PATH + "MustangWheel.prefab";
        public static string BASIC_CAR_PART_PREFAB_PATH = CUSTOM_PARTS_PREFAB_PATH + "Motor.prefab";
        public static string BASIC_WAYPOINT_PREFAB_PATH = CUSTOM_WAYPOINTS_PREFAB_PATH + "BasicWayPoint.prefab";

        public static string CAR_MANAGER_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Other/CarManager.prefab";
        public static string CAR_CAMERA_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Other/CarCamera.prefab";
        public static string INGAME_HUD_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Other/InGameHudManager.prefab";

        public static string EDITOR_BUTTONS_PATH = MAIN_PATH + "Media/Textures/Editor/";   
    }
}
