/*
 * Drives a looping day-night cycle from Update by turning the sun around its X axis and deriving
 * light, ambient colour, shadows, moon and fog from that angle. NighLight objects add themselves
 * to the static NighLightList during their own Awake, and the handler switches them all on at
 * night and off by day. Start must run before Update because it caches the moon position and the
 * sun's original shadow mode and resets fog. With staticTime set, Update returns at once, so the
 * scene keeps its starting lighting and the moon stays hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNEVAN;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.RFPSMP2;

namespace RALNEVAN.DayNightHandler
{
    public class DayNightHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awoken handler wins.
        /// </summary>
        public static DayNightHandler Singleton = null;
        /// <summary>
        /// Static, so it outlives scene loads; OnDestroy clears it so stale lights from a previous
        /// scene are not toggled.
        /// </summary>
        public static List<NighLight> NighLightList = new List<NighLight>();


        /// <summary>
        /// Copied into dayNightRotation in Start as the starting sun angle in degrees; 60 lies in
        /// the 0 to 90 brightening band.
        /// </summary>
        public int actualCycleState = 60; //Comenzamos en mañana

        /// <summary>
        /// Degrees of sun rotation per second; every per-frame change below scales with it.
        /// </summary>
        public float cycleSpeed = 1.0f;
        
        public bool staticTime = false;

        public Light sunLight;
        public Transform moonLight;
        /// <summary>
        /// Starts at 0 but is clamped to minimunNightIntensity on the first Update, so the first
        /// frame is already at night brightness.
        /// </summary>
        float dayNightColor = 0.0f;
        float dayNightRotation = 90.0f;

        public float minimunNightIntensity = 0.5f;

        public bool fogEnabled = true;
        public float fogIntensity = 0.02f;

        Material sky;

        LightShadows originalLightShadows;
        /// <summary>
        /// Both flags start true, so on the first frame whichever branch applies (day or night)
        /// toggles the lights once; after that each fires only on a day/night transition.
        /// </summary>
        bool weHaveToEnableNightLights = true;
        bool weHaveToDisableNightLights = true;

        /// <summary>
        /// Offset of the moon below its original position, kept between -500 (hidden) and 0 (fully
        /// risen).
        /// </summary>
        float actualMoonYPosition = -500.0f;
        Vector3 moonLightOriginalPosition;


        //-------------------------------------------------------

        void Awake()
        {
            Singleton = this;
        }

        void OnDestroy()
        {
            NighLightList.Clear();
        }

        //-------------------------------------------------------

        void Start()
        {
            moonLightOriginalPosition = moonLight.transform.position;

            sky = RenderSettings.skybox;

            originalLightShadows = sunLight.shadows;

            RenderSettings.fogMode = FogMode.ExponentialSquared;
            RenderSettings.fogDensity = 0.0f;

            dayNightRotation = actualCycleState;

            if(staticTime)
            {
                moonLight.gameObject.SetActive(false);
            }
        }

        //-------------------------------------------------------

        void Update()
        {
            if(staticTime)
            {
                return;
            }

            //La rotacion del sol
            sunLight.transform.rotation = Quaternion.Euler(new Vector3(dayNightRotation, 0, 0));

            // The sun is rotated with the angle from before this increment, so the transform lags
            // the stored angle by one frame.
            dayNightRotation += cycleSpeed*Time.deltaTime;

            //La rotacion no puede acabar en 360
            if (dayNightRotation >= 360.0f)
            {
                dayNightRotation = dayNightRotation - 360.0f;
            }

            //El cambio de color
            if (dayNightRotation >= 90.0f)
            {
                // Light fades over 90 to 360 and grows over 0 to 90, at 1/90 per degree; from the
                // 0.5 floor, full brightness is reached after 45 degrees, e.g. at angle 45 when
                // starting from 0.
                dayNightColor -= cycleSpeed*Time.deltaTime / 90.0f;
            }
            else if (dayNightRotation >= 0.0f)
            {
                dayNightColor += cycleSpeed*Time.deltaTime / 90.0f;
            }


            //Limitamos el color de la noche entre estos valores
            dayNightColor = Mathf.Clamp(dayNightColor, minimunNightIntensity, 1.0f);

            //La globalizamos
            RenderSettings.ambientLight = dayNightColor * Color.white;
            RenderSettings.ambientIntensity = dayNightColor;

            //Actualizamos la luz geometica directa del sol
            sunLight.color = dayNightColor * Color.white;
            sunLight.intensity = dayNightColor;

            //Chequeamos si la sobra hay que activarla o desactivarla porque de noche no se necesitan
            if (dayNightRotation >= 180.0f)
            {
                sunLight.shadows = LightShadows.None;
                
                if (weHaveToEnableNightLights == true)
                {
                    weHaveToEnableNightLights = false;

                    for (int i = 0; i < NighLightList.Count; ++i)
                    {
                        NighLightList[i].gameObject.SetActive(true);
                    }
                }
                weHaveToDisableNightLights = true;
            }
            else
            {
                sunLight.shadows = originalLightShadows;
                
                if (weHaveToDisableNightLights == true)
                {
                    weHaveToDisableNightLights = false;

                    for (int i = 0; i < NighLightList.Count; ++i)
                    {
                        NighLightList[i].gameObject.SetActive(false);
                    }
                }
                weHaveToEnableNightLights = true;
            }

            //La luna
            if (moonLight)
            {
                // The moon rises from 150 to 330 at 2000/180 (about 11.1) units per degree, so
                // climbing the full 500 units takes 45 degrees; it sinks at the same rate for the
                // rest of the turn.
                if (dayNightRotation >= 150.0f && dayNightRotation <= 330.0f)
                {
                    actualMoonYPosition += 2000.0f * cycleSpeed * Time.deltaTime / 180.0f;
                    moonLight.GetComponent<NormalMaterial>().IncreaseFading(cycleSpeed*Time.deltaTime / 1000.0f);
                }
                else
                {
                    actualMoonYPosition -= 2000.0f * cycleSpeed * Time.deltaTime / 180.0f;
                    moonLight.GetComponent<NormalMaterial>().DecreaseFading(cycleSpeed*Time.deltaTime / 1000.0f);
                }

                actualMoonYPosition = Mathf.Clamp(actualMoonYPosition, -500.0f, 0.0f);
                moonLight.transform.position = moonLightOriginalPosition + actualMoonYPosition * Vector3.up;

                // The moon object is only active while it is above its lowest clamp position.
                moonLight.gameObject.SetActive(actualMoonYPosition > -500);
            }

            //El fog
            if (fogEnabled == true)
            {
                // Density rises only from 180 to 270, at fogIntensity/180 per degree; with 0.02 it
                // peaks at 0.01 at 270, then falls by the same rate and reaches 0 again at 360.
                if (dayNightRotation >= 180.0f && dayNightRotation <= 270.0f)
                {
                    RenderSettings.fogDensity += fogIntensity * cycleSpeed * Time.deltaTime / 180.0f;
                }
                else
                {
                    RenderSettings.fogDensity -= fogIntensity * cycleSpeed * Time.deltaTime / 180.0f;
                }

                RenderSettings.fog = true;
                // The upper clamp is a fixed 0.02, whatever fogIntensity is.
                RenderSettings.fogDensity = Mathf.Clamp(RenderSettings.fogDensity, 0.0f, 0.02f);
            }
        }
    }
}
