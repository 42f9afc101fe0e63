/*
 * Base traffic vehicle. It forwards Unity's Awake, OnEnable, OnDisable, Update, OnTriggerStay and
 * collision messages to protected ...Extended hooks that subclasses such as CarTrafficVehicle
 * override. Its central shared state is canotBeMovedBySplineCounter: subclasses refill it to stop
 * the vehicle, Update subtracts frame time, and CanBeMovedBySpline turns true once it reaches
 * zero. It also holds the AI target, the path it belongs to and the impostor speed settings, which
 * keys can optionally change. A hit from a GenericTrafficVehicleKiller becomes a ReceiveHit call.
 */
using UnityEngine;

namespace RALNEVAN.FTS
{
    public class GenericTrafficVehicle : GenericObject
    {
        /// <summary>
        /// UpdateSpeedUsingKeys can change impostorMaxSpeed and impostorAceleration at runtime.
        /// </summary>
        public float impostorMaxSpeed = 20;
        public float impostorAceleration = 1;
        public float impostorDeceleration = 4;
        public float maxDistanceBeforeEnableSuperBrake = 5.5f;

        /// <summary>
        /// Seconds the vehicle stays stopped after each refill of canotBeMovedBySplineCounter.
        /// </summary>
        public float timeBeforeContinueInTheSpline = 1;

        public float offsetToFaceNormals = 0;

        public bool speedControledByKeys = false;
        public float keysInDecreasingSpeed = 2;
        public KeyCode keyToIncreaseAcceleration = KeyCode.W;
        public KeyCode keyToDecreaseAcceleration = KeyCode.S;
        public KeyCode keyToIncreaseMaxSpeed = KeyCode.M;
        public KeyCode keyToDecreaseMaxSpeed = KeyCode.N;

        /// <summary>
        /// Returned by CanBeEnabled. It starts false.
        /// </summary>
        [HideInInspector]
        public bool canBeEnabled = false;

        [HideInInspector]
        public TrafficVehiclePath linkedTrafficVehiclePath;

        [HideInInspector]
        public float actualImpostorSpeed = 0;
        [HideInInspector]
        public float actualImpostorAcceleration = 0;

        /// <summary>
        /// The wheel rotator reads the y component as a steering angle.
        /// </summary>
        [HideInInspector]
        public Vector3 moveDirection; // Dirección hacia el próximo punto

        /// <summary>
        /// The last collider that triggered a reaction in a subclass. It is never cleared here.
        /// </summary>
        [HideInInspector]
        public Transform lastDetectedThing = null;

        protected Transform AITarget;
        /// <summary>
        /// Distance to AITarget measured when the target was assigned. It does not change until the
        /// next assignment.
        /// </summary>
        protected float totalDistanceToNextTarget;

        /// <summary>
        /// Positive values block spline movement. After a refill of 1, about one second of Update
        /// frames passes before CanBeMovedBySpline turns true. OnEnable replaces the initial 1 with
        /// 0.
        /// </summary>
        protected float canotBeMovedBySplineCounter = 1;

        // INITIALIZATION _____________________________________________________________________________
        private void Awake()
        {
            this.AwakeExtended();
        }

        // GET AND SET FUNCTIONS _____________________________________________________________________________
        public float TotalDistanceToNextTarget
        {
            get
            {
                return this.totalDistanceToNextTarget;
            }
        }

        public float GetDistanceToNextTarget()
        {
            if (this.AITarget)
            {
                return Vector3.Distance(this.transform.position, this.AITarget.transform.position);
            }
            else
            {
                return 0;
            }
        }

        public bool CanBeMovedBySpline
        {
            get
            {
                return this.canotBeMovedBySplineCounter <= 0;
            }
        }

        public virtual bool GetSplineMovementAllowed()
        {
            // The base honours only the forced-stop flag. CarTrafficVehicle also requires an
            // active impostor.
            return !this.forceImpostorStoppedIfExists;
        }

        // ENABLED AND DISABLED MANAGEMENT _____________________________________________________________________________
        private void OnDisable()
        {
            this.OnDisableExtended();
        }

        private void OnEnable()
        {
            // Clearing the counter before OnEnableExtended lets a re-enabled vehicle move at once.
            this.canotBeMovedBySplineCounter = 0;
            this.OnEnableExtended();
        }

        protected override bool CanBeEnabled()
        {
            return this.canBeEnabled;
        }

        // COLLISION MANAGEMENT _____________________________________________________________________________
        private void OnTriggerStay(Collider col)
        {
            this.OnTriggerStayExtended(col);
        }

        private void OnCollisionEnter(Collision col)
        {
            // A killer hits with its own damage, from its position, along its forward, and with a
            // fixed speed of 100.
            if (col.collider.GetComponent<GenericTrafficVehicleKiller>())
            {
                this.ReceiveHit(col.collider.transform.position, col.collider.transform.forward, col.collider.GetComponent<GenericTrafficVehicleKiller>().damage, 100);
            }

            this.OnCollisionEnterExtended(col);
        }

        public void ReceiveHit(Vector3 origin, Vector3 direction, float damage, float speed)
        {
            this.ReceiveHitExtended(origin, direction, damage, speed);
        }

        // UPDATE MANAGEMENT _____________________________________________________________________________
        private void UpdateSpeedUsingKeys()
        {
            // A held key changes the value by one unit per second, with no clamping.
            if (this.speedControledByKeys)
            {
                if (Input.GetKey(this.keyToIncreaseAcceleration))
                {
                    this.impostorAceleration += Time.deltaTime;
                }

                if (Input.GetKey(this.keyToDecreaseAcceleration))
                {
                    this.impostorAceleration -= Time.deltaTime;
                }

                if (Input.GetKey(this.keyToIncreaseMaxSpeed))
                {
                    this.impostorMaxSpeed += Time.deltaTime;
                }

                if (Input.GetKey(this.keyToDecreaseMaxSpeed))
                {
                    this.impostorMaxSpeed -= Time.deltaTime;
                }
            }
        }

        private void Update()
        {
            // Runs every frame, so the counter keeps dropping below zero until a trigger sets it
            // back to a full timeBeforeContinueInTheSpline.
            this.canotBeMovedBySplineCounter -= Time.deltaTime;

            this.UpdateSpeedUsingKeys();
            this.UpdateExtended();
        }

        // SET FUNCTIONS _____________________________________________________________________________
        public override void Resurrect(string zone)
        {
            // Clears the stop forced by CarTrafficVehicle's fallback branch in MakeItReal, then
            // lets the subclass react.
            this.forceImpostorStoppedIfExists = false;
            this.ResurrectExtended();
        }

        // PRIVATE EXTENDED FUNCTIONS _____________________________________________________________________________
        protected virtual void AwakeExtended()
        {
            // Do nothing
        }

        protected virtual void OnEnableExtended()
        {
            // Do nothing
        }

        protected virtual void OnDisableExtended()
        {
            // Do nothing
        }

        protected virtual void UpdateExtended()
        {
            // Do nothing
        }

        protected virtual void OnTriggerStayExtended(Collider col)
        {
            // Do nothing
        }

        protected virtual void OnCollisionEnterExtended(Collision col)
        {
            // Do nothing
        }

        protected virtual void ResurrectExtended()
        {
            // Do nothing
        }

        protected virtual void ReceiveHitExtended(Vector3 origin, Vector3 direction, float damage, float speed)
        {
            // Do nothing (For the moment)
        }

        protected virtual bool GetSpecialNoMovementState()
        {
            return false;
        }

        // PUBLIC EXTENDED FUNCTIONS (Virtual functions for the MakeItReal() process) _____________________________________________________________________________
        public virtual void MakeItReal(string zone)
        {
            // Do nothing. Is overrided in derived classes (like CarTrafficVehicle).
        }
    }
}
