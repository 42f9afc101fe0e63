/*
 * On each release of the Action button, fires a short-lived ball from a child named
 * BallThrowingZone, which Start finds once.
 */
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickCarCreator
{
    public class BallCannon : MonoBehaviour
    {
        Transform BallThrowingZone;
        // Start is called before the first frame update
        void Start()
        {
            BallThrowingZone = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "BallThrowingZone");
        }

        // Update is called once per frame
        void Update()
        {
            if(RALNEVANCrossPlatformInputManager.GetButtonUp("Action"))
            {
                GameObject goBall = GameObject.CreatePrimitive(PrimitiveType.Sphere);

                Rigidbody goRigidbody = goBall.AddComponent<Rigidbody>();

                goBall.transform.position = BallThrowingZone.transform.position;
                goBall.transform.localScale = 0.2f*Vector3.one;

                // Moves at 100 units per second along the zone's forward; the sphere primitive's
                // own collider lets it hit things.
                goRigidbody.velocity = BallThrowingZone.transform.forward * 100;

                // Removed after 2 seconds, so shots do not pile up.
                Destroy(goBall, 2);
            }
        }
    }
}
