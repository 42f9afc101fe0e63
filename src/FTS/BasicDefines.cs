/*
 * Shared constants for the FTS parts: asset folder paths, name prefixes for traffic paths and
 * points, names of the vehicle container and handler objects, and a "not defined" marker.
 * TOO_FAR_POSITION is copied from the base library once, when the class initializes.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class BasicDefines 
    {
        public static string VERSION = "1.2.3.3";

        public static string MAIN_PATH = "Assets/RALNEVAN/[SYSTEMS] FTS/";
        /// <summary>
        /// These paths are built from MAIN_PATH once, when the class initializes. Reassigning
        /// MAIN_PATH later does not change them.
        /// </summary>
        public static string EDITOR_BUTTONS_PATH = MAIN_PATH + "Media/Textures/Editor/";
        public static string EDITOR_PATH_PAINTER_OPTIONS_BUTTONS_PATH = MAIN_PATH + "Media/Textures/Editor/PathPainter/";
        public static string EDITOR_PATH_PAINTER_OPTIONS_PREFABS_PATH = MAIN_PATH + "Media/Prefabs/Editor/PathPainter/";

        public static string TRAFFIC_PATH_PREFIX = "TrafficPath_";
        public static string NORMAL_VEHICLE_PATH_POINT_PREFIX = "NormalPoint_";
        public static string SPECIAL_VEHICLE_PATH_POINT_PREFIX = "SpecialPoint_";

        public static string TRAFFIC_VEHICLES_CONTAINER_NAME = "TRAFFIC_VEHICLES_CONTAINER";
        public static string TRAFFIC_VEHICLES_HANDLER_NAME = "TrafficVehicleHandler";

        public static string NOT_DEFINED = "NOT_DEFINED";
        public static Vector3 TOO_FAR_POSITION = RALNEVAN.Basics.BasicDefines.TOO_FAR_POSITION;
    }
}
