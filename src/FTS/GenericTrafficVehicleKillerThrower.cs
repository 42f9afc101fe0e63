/*
 * Fires heavy killer spheres from this object toward what the screen centre points at when the
 * shoot button is released. Start creates four spheres once, and shots reuse them in turn, so a
 * fifth shot launches the first sphere again from wherever it is. Each sphere hits traffic
 * vehicles through GenericTrafficVehicleKiller with damage 25.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FTS
{
    public class GenericTrafficVehicleKillerThrower : GenericObject
    {
        private int actualIndex = 0;
        private List<GameObject> objetctsToThrowList = new List<GameObject>();

        private void Start()
        {
            for(int i = 0; i < 4; i ++)
            {
                // Each sphere gets a Rigidbody of mass 100 and a killer with damage 25. It stays
                // inactive until thrown.
                GameObject tempGameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                tempGameObject.AddComponent<Rigidbody>();
                tempGameObject.GetComponent<Rigidbody>().mass = 100;
                tempGameObject.AddComponent<GenericTrafficVehicleKiller>().damage = 25;

                tempGameObject.SetActive(false);

                this.objetctsToThrowList.Add(tempGameObject);
            }
        }

        private void Update()
        {
            // A camera registered in WeAreTheMainCamera.RealCamera takes priority over
            // Camera.main. With neither camera, nothing is fired.
            Camera camera = Camera.main;
            if(Basics.WeAreTheMainCamera.RealCamera)
            {
                camera = Basics.WeAreTheMainCamera.RealCamera;
            }
            if(!camera)
            {
                return;
            }
            if (SpecialInput.RALNEVANCrossPlatformInputManager.GetButtonUp("ShootButton"))
            {
                Vector3 direction = this.transform.forward;
                RaycastHit hit_info;
                // A ray goes out through the screen centre. If it hits something within 400 units
                // of this object, the shot aims at that point; otherwise it keeps this object's
                // forward.
                Ray screen_ray = camera.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
                if (Physics.Raycast(screen_ray, out hit_info)) // Do a raycast to center of the screen
                {
                    if (Vector3.Distance(this.transform.position, hit_info.point) < 400)
                    {
                        direction = (hit_info.point - this.transform.position).normalized;
                    }
                }

                GameObject actualObject = this.objetctsToThrowList[this.actualIndex];

                actualObject.SetActive(true);
                // The sphere appears 0.2 units ahead and leaves at 40 units per second. Its spin
                // is cleared so an earlier throw's spin does not carry over.
                actualObject.transform.position = this.transform.position + 0.2f * this.transform.forward;
                actualObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                actualObject.GetComponent<Rigidbody>().velocity = 40 * direction;

                // Indices cycle 0, 1, 2, 3, then back to 0.
                this.actualIndex += 1;
                if (this.actualIndex >= this.objetctsToThrowList.Count)
                {
                    this.actualIndex = 0;
                }
            }
        }
    }
}
