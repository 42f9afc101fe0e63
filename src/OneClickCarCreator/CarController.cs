/*
 * Drives a car by setting its Rigidbody's velocity and rotation directly; there are no wheels and
 * no tyre model. Move takes steer (-1 to 1), accel (0 to 1), footbrake (-1 to 0: it brakes while
 * going forward and reverses once almost stopped) and handbrake (0 to 1). Acceleration is
 * FullTorqueOverAllWheels / mass, the forward speed is capped at MaxSpeed, which is TopSpeed x
 * SpecialSpeedMultiplier (CarAIControl folds its speedLimiter into that multiplier), and a boost
 * lets the car go further and faster for a moment. It turns like a car on rails, on a circle set by
 * the steer alone, so only while moving and the other way while reversing. When no enabled
 * CarAIControl drives it, each physics step reads the player's axes instead. Its target is the transform given to SetTarget, or else the waypoint of
 * the CarManager's loop at its own index, which moves on when the car touches that waypoint.
 */
using UnityEngine;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickCarCreator
{
    public class CarController : GenericVehicleController
    {
        /// <summary>
        /// Held at 1 or above by CarAIControl while a car or wall is ahead; other AI cars read it.
        /// </summary>
        public float speedLimiter = 1f;
        public float extraSpeedLimiter = 0f;
        public float SpecialSpeedMultiplier = 1f;

        public float BaseMaxTorque = 2500f;
        public float FullTorqueOverAllWheels = 2500f;

        public float TopSpeed = 50f;

        float boostMultiplier = 1.5f;
        float boostDuration = 0.1f;
        float boostCounter = 0f;

        float brakeDeceleration = 20f;
        float handbrakeDeceleration = 30f;
        float rollingDeceleration = 1f;
        float reverseAccelerationFactor = 0.5f;
        float reverseMaxSpeedFactor = 0.3f;
        float maxSteerAngle = 25f;
        float wheelBase = 2.5f;

        Transform target = null;
        int actualWayPointIndex = 0;

        Rigidbody carRigidbody;
        CarAIControl carAIControl;
        CarStats carStats;

        /// <summary>
        /// Forward speed, negative while reversing.
        /// </summary>
        public float CurrentSpeed
        {
            get
            {
                if (!GetRigidbody())
                {
                    return 0f;
                }

                return Vector3.Dot(carRigidbody.velocity, transform.forward);
            }
        }

        public float MaxSpeed
        {
            get
            {
                return TopSpeed * SpecialSpeedMultiplier;
            }
        }

        void Awake()
        {
            carRigidbody = GetComponent<Rigidbody>();
            carAIControl = GetComponent<CarAIControl>();
            carStats = GetComponent<CarStats>();
        }

        Rigidbody GetRigidbody()
        {
            if (!carRigidbody)
            {
                carRigidbody = GetComponent<Rigidbody>();
            }

            return carRigidbody;
        }

        /// <summary>
        /// The player drives when there is no CarAIControl or it is switched off.
        /// </summary>
        void FixedUpdate()
        {
            if (carAIControl && carAIControl.enabled)
            {
                return;
            }

            float steer = RALNEVANCrossPlatformInputManager.GetAxis("Horizontal");
            float accel = RALNEVANCrossPlatformInputManager.GetAxis("Vertical");
            float handbrake = RALNEVANCrossPlatformInputManager.GetAxis("Jump");

            if (CarManager.Singleton)
            {
                steer *= CarManager.Singleton.inputDirectionalSensitivity;

                // Automatic acceleration keeps the throttle down unless the player brakes.
                if (CarManager.Singleton.automaticAcceleration && accel >= 0f)
                {
                    accel = 1f;
                }
            }

            Move(steer, accel, accel, handbrake);
        }

        public void Move(float steer, float accel, float footbrake, float handbrake)
        {
            if (!GetRigidbody())
            {
                return;
            }

            steer = Mathf.Clamp(steer, -1f, 1f);
            accel = Mathf.Clamp(accel, 0f, 1f);
            footbrake = -1f * Mathf.Clamp(footbrake, -1f, 0f);
            handbrake = Mathf.Clamp(handbrake, 0f, 1f);

            float deltaTime = Time.deltaTime;

            float boost = 1f;

            if (boostCounter > 0f)
            {
                boost = boostMultiplier;
                boostCounter -= deltaTime;
            }

            float driveAcceleration = boost * FullTorqueOverAllWheels / carRigidbody.mass;

            float speed = CurrentSpeed;

            speed += accel * driveAcceleration * deltaTime;

            if (footbrake > 0f)
            {
                if (speed > 1f)
                {
                    speed = Mathf.Max(0f, speed - footbrake * brakeDeceleration * deltaTime);
                }
                else
                {
                    speed -= footbrake * reverseAccelerationFactor * driveAcceleration * deltaTime;
                }
            }
            else if (accel <= 0f)
            {
                speed = Mathf.MoveTowards(speed, 0f, rollingDeceleration * deltaTime);
            }

            if (handbrake > 0f)
            {
                speed = Mathf.MoveTowards(speed, 0f, handbrake * handbrakeDeceleration * deltaTime);
            }

            float maxSpeed = boost * MaxSpeed;

            speed = Mathf.Clamp(speed, -reverseMaxSpeedFactor * maxSpeed, maxSpeed);

            // Degrees per second around the car's up axis, as a car of that wheel base with its
            // front wheels at steer x maxSteerAngle: none when stopped, mirrored while reversing.
            float turn = speed * Mathf.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg;

            carRigidbody.MoveRotation(carRigidbody.rotation * Quaternion.Euler(0f, turn * deltaTime, 0f));

            Vector3 velocity = speed * transform.forward;
            velocity.y = carRigidbody.velocity.y;

            carRigidbody.velocity = velocity;
        }

        public void SetTarget(Transform t)
        {
            target = t;
        }

        public Transform GetActualTarget()
        {
            if (target)
            {
                return target;
            }

            if (CarManager.Singleton && CarManager.Singleton.GetWayPointList().Count > 0)
            {
                return CarManager.Singleton.GetActualWayPointTargetByCarController(this).transform;
            }

            return null;
        }

        public int GetActualWayPointIndex()
        {
            return actualWayPointIndex;
        }

        /// <summary>
        /// Only the waypoint the car is heading for counts: touching it makes the next one of the
        /// loop the target.
        /// </summary>
        public void ChangeWayPoint(WayPoint wayPoint)
        {
            if (!CarManager.Singleton)
            {
                return;
            }

            int count = CarManager.Singleton.GetWayPointList().Count;

            if (count > 0 && CarManager.Singleton.GetWayPointList().IndexOf(wayPoint) == actualWayPointIndex)
            {
                actualWayPointIndex = (actualWayPointIndex + 1) % count;

                if (carStats)
                {
                    carStats.numWayPointsPassed++;
                    carStats.ResetLastDistanceToTargetSaved(false);
                }
            }
        }

        public void DestroyCar()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Called on every frame the boost is held; it lasts a moment after the last call.
        /// </summary>
        public void EnableBoost()
        {
            boostCounter = boostDuration;
        }
    }
}
