/*
 * Drives a car toward its controller's current waypoint target. On each physics step it works out
 * a desired speed from turn sharpness or distance to the target. It then shifts the target
 * sideways, either to dodge or ram a recently detected obstacle or by Perlin wander, and turns the
 * result into steer and accel inputs for CarController.Move. Before that, capsule casts to the
 * front and sides choose those offsets and raise the controller's speedLimiter behind AI cars, and
 * Update turns the difficulty index and that limiter into torque and a speed multiplier. A car
 * stuck for over two seconds reverses for two seconds and may then follow a NavMeshAgent for four.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using RALNEVAN.Basics;

namespace RALNEVAN.OneClickCarCreator
{
    /// <summary>
    /// Needs a CarController on the same object, fetched in Awake; FixedUpdate also reads a
    /// Rigidbody from this object without checking that it exists.
    /// </summary>
    [RequireComponent(typeof(CarController))]
    public class CarAIControl : MonoBehaviour
    {
        // The system is able to handle a circuit formed by walls
        public bool advancedAIEnabled = true;
        /// <summary>
        /// Switches both obstacle systems: when true, front casts only slow down behind AI cars and
        /// walls, and side casts steer off cars or SpecificAIWall objects; when false, front casts
        /// dodge plain colliders and side casts roll avoid or ram chances against cars.
        /// </summary>
        public bool closedCircuitsAI = true;

        /// <summary>
        /// Seconds the car has moved less than 0.01 units per step; past 2 it starts the reverse
        /// phase.
        /// </summary>
        float timeInTheSamePosition = 0;
        /// <summary>
        /// Seconds of reversing left; while above zero, FixedUpdate drives backwards and skips all
        /// other AI.
        /// </summary>
        float counterToGoBackBecauseWeWasFreezed = 0;

        /// <summary>
        /// While above zero, HandleObstacle ignores new obstacles, so a hard swerve is kept for 2
        /// seconds.
        /// </summary>
        float timeInSpecialAvoid = 0f;
        /// <summary>
        /// Position seen on the previous HandleFreezedPosition call, used to measure movement per
        /// step.
        /// </summary>
        Vector3 lastPosition = Vector3.zero;

        // Agressivity factor: Higher agressivity ( 0 (harmony) - 100 (evil) ) increases the probabilities of throwing your car against other vehicles
        // (useful for simulating angry drivers in traffic jams)
        public float agressivityFactor = 50;

        /// <summary>
        /// Percent chance, checked against Random.Range(0, 100), that a ram attempt goes ahead; for
        /// example, 10 passes on 10 of 100 values.
        /// </summary>
        public float insanityFactor = 10; //  Is like the agressivity, but little probabilities of try to hit... (in tests a bigger agressivity value has been
        // used to show more agressivity and randomness , example 30)

        // Cautiousness factor: This value changes the car velocity affected by curves

        public float CautiousSpeedFactor = 0.05f;


        public float CautiousMaxAngle = 50f;              // The angle at which the car will reach maximum cautiousness
        public float CautiousMaxDistance = 100f;          // The distance at which the car will reach maximum cautiousness

        public float CautiousAngularVelocityFactor = 30f;    // How cautious the AI should be when considering its own current angular velocity (i.e. easing off when spinning out of control).

        /// <summary>
        /// Scales degrees to a steer input: at 0.05, a target 20 degrees off already gives full
        /// lock.
        /// </summary>
        public float SteerSensitivity = 0.05f;
        /// <summary>
        /// Used when the desired speed is above the current one: accel = difference x 0.04, so
        /// being 25 units short gives full throttle.
        /// </summary>
        public float AccelSensitivity = 0.04f;
        /// <summary>
        /// Used when the desired speed is below the current one; at 1, a 1 unit excess already
        /// gives full brake (-1).
        /// </summary>
        public float BrakeSensitivity = 1f;
        /// <summary>
        /// Countdown between open-circuit front checks, set to 0.2 to 0.4 s after a hit; closed
        /// circuits never set it, so they check on every step.
        /// </summary>
        float timeBetweenFrontalDecisions = 0;

        /// <summary>
        /// Reset to 0 before each decrement, so the side check runs on every call.
        /// </summary>
        float timeBetweenLateralDecisions = 0;

        /// <summary>
        /// Cooldown of 0 to 5 whole seconds between ram attempts in open-circuit side checks.
        /// </summary>
        float timeBetweenTryintToHitAnObstacle = 0;

        /// <summary>
        /// Cooldown of 1 to 3 whole seconds before another random forced avoid of a car ahead.
        /// </summary>
        float timeSinceLastForceAvoid = 0;


        public float LateralWanderDistance = 3f;          // The amount that the car can wander side to side (maximum distance)
        public float LateralWanderSpeed = 0.1f;           // How fast the lateral wandering will wander side to side.

        public float AccelWanderAmount = 0.1f;            // The amount by which the acceleration will wander
        public float AccelWanderSpeed = 0.1f;             // How fast the acceleration wander will wander


        // How the AI decides to brake.
        public enum BrakeConditionType
        {
            NeverBrake,                 // the AI will simply never use the brakes.
            TargetDirectionDifference,  // the AI will try to reach the target direction, and brake if the difference in direction is too much.
            TargetDistance,             // the AI will try to reach the target direction, and brake if the target is close.
        }

        public BrakeConditionType BrakeCondition = BrakeConditionType.TargetDistance;   // what should the AI consider when accelerating/braking?

        /// <summary>
        /// Debug volumes passed by ref to RenderVolume, which builds each one on first use and then
        /// reuses it.
        /// </summary>
        Transform frontalShape;
        Transform rightShape;
        Transform leftShape;

        /// <summary>
        /// Read in Awake to build the agent, so turning it on later leaves no agent to use.
        /// </summary>
        public bool usingNavMeshAllowed = false;

        /// <summary>
        /// Seconds of NavMesh steering left; refilled to 4 on every reversing step and spent only
        /// by HandleAIAgent.
        /// </summary>
        float counterUsingNavMesh = 0;

        /// <summary>
        /// Separate object under the _CAR_AGENTS container that carries this car's agent.
        /// </summary>
        GameObject goForAgent;

        /// <summary>
        /// Plans a path to the waypoint; while it is active the car steers at the agent's next
        /// position instead of the waypoint itself.
        /// </summary>
        NavMeshAgent agent;

        /// <summary>
        /// Debug marker moved to the agent's next position.
        /// </summary>
        Transform targetShape;

        public bool debug;
        public bool debugShapes;

        public bool Driving; // Variable to enable/disable the AI

        /// <summary>
        /// Compared with the local distance to the target after the wander or avoid offset is
        /// added, so the stop point includes that offset.
        /// </summary>
        public bool StopWhenTargetReached;
        public float ReachTargetThreshold = 2f;             // proximity to target to consider we 'reached' it, and stopped.

        /// <summary>
        /// When on, the steering angle is the atan of the local sideways offset alone: 1 unit to
        /// the right gives 45 degrees whatever the distance ahead, and a target behind no longer
        /// reads as near 180.
        /// </summary>
        public bool specialTargetAngleFix = true;


        private float RandomPerlin;             // Used for generating pseudo-random values for Perlin noise.
        private CarController carController;    // Reference to actual car controller we are controlling
        private float AvoidOtherCarTime;        // Time until which to avoid the car we recently collided with.
        private float AvoidOtherCarSlowdown;    // How much to slow down due to colliding with another car, whilst avoiding.
        private float AvoidPathOffset;          // Direction (-1 or 1) in which to offset path to avoid other car, whilst avoiding.
        /// <summary>
        /// Its velocity sets the heading when the car is fast, and its angular velocity feeds the
        /// cautiousness terms.
        /// </summary>
        private Rigidbody Rigidbody;

        /// <summary>
        /// Runs freeze detection, then, when advanced AI is on, rebuilds the controller's
        /// speedLimiter. aminorate and extraSpeedLimiter are cleared first because the side and
        /// front checks may set them during this call. A held limiter becomes 1 plus the extra;
        /// otherwise it falls by 1 per second, and it is never left below 1. Example: an AI car
        /// ahead with limiter 1.5 gives an extra of 1.2, so ours jumps to 2.2 and decays back to 1
        /// in 1.2 s once that car is gone; a wall ahead alone snaps it to 1.
        /// </summary>
        private void HandleAdvancedAI() // Simple AI, able to handle a linear track
        {
            HandleFreezedPosition();

            if (advancedAIEnabled)
            {

                aminorate = false;
                carController.extraSpeedLimiter = 0f;

                HandleLateralObstacles();

                HandleFrontalObstacles();

                if (aminorate)
                {
                    carController.speedLimiter = 1f + carController.extraSpeedLimiter;
                }
                else
                {
                    carController.speedLimiter -= 1f * Time.deltaTime;
                }

                if (carController.speedLimiter <= 1f)
                {
                    carController.speedLimiter = 1f;

                }
            }

            // Counted down on every call, including when advanced AI is off.
            timeInSpecialAvoid -= Time.deltaTime;
        }

        /// <summary>
        /// Adds the step time while the car moves less than 0.01 units per call and resets the
        /// count otherwise; after 2 seconds in place it requests 2 seconds of reversing. The count
        /// is not cleared there, so a car still in the same place after reversing is sent back
        /// again on its next call.
        /// </summary>
        private void HandleFreezedPosition()
        {
            float distance = Vector3.Distance(carController.transform.position, lastPosition);
            lastPosition = carController.transform.position;

            if (distance < 0.01f)
                timeInTheSamePosition += Time.deltaTime;
            else
                timeInTheSamePosition = 0f;           

            

            if (timeInTheSamePosition > 2f)
                counterToGoBackBecauseWeWasFreezed = 2f;
        }



        public CarController GetCarController()
        {
            return carController;
        }

        /// <summary>
        /// Set when the front check wants the speed limiter held instead of decaying; cleared on
        /// each HandleAdvancedAI call.
        /// </summary>
        bool aminorate = false;

        /// <summary>
        /// Opens a 1 second avoid window: action 1 steers away from the obstacle and -1 steers
        /// toward it. The offset is distance x LateralWanderDistance, signed against the obstacle's
        /// side of the car, and FixedUpdate applies it along the target's right. Example: a car 10
        /// units away on our right while we go above 40% of TopSpeed doubles to 20 x 3, giving -60,
        /// and blocks new obstacles for 2 s.
        /// </summary>
        private void HandleObstacle(Transform obstacle, int action)
        {
            if (timeInSpecialAvoid <= 0)
            {
                float multi = 1f;

                float dis = Vector3.Distance(carController.transform.position, obstacle.transform.position);

                multi = dis;

                if(action == 1 && dis < 15f && carController.CurrentSpeed > 0.4f * carController.TopSpeed)
                {
                    multi = 2 * dis;
                    timeInSpecialAvoid = 2f;
                }



                AvoidOtherCarTime = Time.time + 1f;

                // is the other car in front?
                if (Vector3.Angle(transform.forward, obstacle.transform.position - transform.position) < 90)
                {
                    // Obstacle in our front half: the desired speed is halved during the window.
                    AvoidOtherCarSlowdown = 0.5f;
                }
                else AvoidOtherCarSlowdown = 1f;



                // figure out the direction we should aim our correction (left or right relative to their car)
                Vector3 otherCarLocalDelta = transform.InverseTransformPoint(obstacle.transform.position);
                // Positive when the obstacle is to our right; the sign of 0 counts as positive, so
                // an obstacle dead ahead is treated as being on the right.
                float otherCarAngle = Mathf.Atan2(otherCarLocalDelta.x, otherCarLocalDelta.z);


                AvoidPathOffset = action * multi * LateralWanderDistance * -Mathf.Sign(otherCarAngle);

            }


        }



        //Here begin Frontal avoid System


        private void HandleFrontalObstacles()
        {
            if (timeBetweenFrontalDecisions <= 0)
            {
                if (closedCircuitsAI)
                {
                    //Render sphereObject Frontal
                    if (debugShapes)
                    {
                        RALNEVAN.Basics.BasicFunctions.RenderVolume(ref frontalShape, carController.transform.position, carController.transform.position + 4 * carController.transform.forward, 2, carController.transform.forward, 6);
                    }

                    RaycastHit hit;

                    // Short sweep of 6 units by a radius-2 capsule that is 4 units long; only
                    // enabled AI cars count here, and a player car is ignored.
                    if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 4 * carController.transform.forward, 2, carController.transform.forward, out hit, 6))
                    {
                        
                        CarController _target = BasicFunctions.GetParentCarController(hit.collider.transform);

                        CarAIControl _targetCarAI = null;

                        if (_target)
                        {
                            _targetCarAI = _target.gameObject.GetComponent<CarAIControl>();
                        }


                        if (_target && _targetCarAI && _targetCarAI.enabled)
                        {//Detectamos el coche y lo reducimos un poquillo la velocidad, NO COLISIONA EN TIEMPOS DE VIOLENCIA
                            aminorate = true;
                            // Our extra becomes 0.8 of the other car's limiter; for example, a
                            // limiter of 1 gives 0.8, so ours is held at 1.8.
                            carController.extraSpeedLimiter = 0.8f * _target.speedLimiter;

                            if(carController.extraSpeedLimiter <= 0f)
                            {
                                carController.extraSpeedLimiter = 0f;
                            }
                        }
                    }

                    // Longer 20 unit sweep looking only for SpecificAIWall on the first collider
                    // hit; a hit holds the limiter at 1 plus any extra found above instead of
                    // letting it decay.
                    if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 4 * carController.transform.forward, 2, carController.transform.forward, out hit, 20))
                    {
                        SpecificAIWall wall = hit.collider.GetComponent<SpecificAIWall>();

                        if (wall)
                        {
                            aminorate = true;
                        }
                    }
                }
                else
                {

                    //Render sphereObject Frontal
                    if (debugShapes)
                    {
                        RALNEVAN.Basics.BasicFunctions.RenderVolume(ref frontalShape, carController.transform.position, carController.transform.position + 2 * carController.transform.forward, 2, carController.transform.forward, 20);
                    }                 

                    RaycastHit hit;

                    // Open circuits sweep 20 units; the marker components are looked up on the hit
                    // collider's own object, not on its parents.
                    if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 2 * carController.transform.forward, 2, carController.transform.forward, out hit, 20))
                    {
                        timeBetweenFrontalDecisions = UnityEngine.Random.Range(0.2f, 0.4f);

                        InvissibleObjectForAI invIsAI = hit.collider.transform.GetComponent<InvissibleObjectForAI>();

                        WayPoint invWay = hit.collider.transform.GetComponent<WayPoint>();

                        WayPointDetector invDet = hit.collider.transform.GetComponent<WayPointDetector>();

                        CarController _target = BasicFunctions.GetParentCarController(hit.collider.transform);

                        bool forceAvoid = false;

                        // Random.Range(0, agressivityFactor) < 1 gives about 1 chance in
                        // agressivityFactor, for example 2% at 50, and it always passes at 1 or
                        // below; the int Range(1, 4) cooldown is 1, 2 or 3 seconds.
                        if (_target && timeSinceLastForceAvoid <= 0 && UnityEngine.Random.Range(0f, agressivityFactor) < 1)
                        {
                            forceAvoid = true;
                            timeSinceLastForceAvoid = Random.Range(1, 4);
                        }

                    

                        // Plain colliders are always avoided, and cars only through the forced
                        // chance above; waypoints, their detectors and InvissibleObjectForAI
                        // objects are never avoided here.
                        if (forceAvoid || !invIsAI && !invWay && !invDet && !_target)
                        {
                            AvoidObstacle(hit.transform);
                        }
                    }
                }
            }
            // Both countdowns fall on every call and go negative while idle; the checks test for 0
            // or below.
            timeBetweenFrontalDecisions -= Time.deltaTime;
            timeSinceLastForceAvoid -= Time.deltaTime;

        }



        /// <summary>
        /// Uses the same offset rule as HandleObstacle but measures to the hit point, with no time
        /// lock and no doubling: a wall 1.5 units to our left gives 1.5 x 3 = +4.5 along the
        /// target's right. It opens the same 1 second avoid window.
        /// </summary>
        void HandleWall(RaycastHit hit)
        {
            float dis = Vector3.Distance(carController.transform.position, hit.point);
            AvoidOtherCarTime = Time.time + 1f;
            // is the other car in front?
            if (Vector3.Angle(transform.forward, hit.point - transform.position) < 90)
            {
                AvoidOtherCarSlowdown = 0.5f;
            }
            else AvoidOtherCarSlowdown = 1f;



            // figure out the direction we should aim our correction (left or right relative to their car)
            Vector3 localDelta = transform.InverseTransformPoint(hit.point);
            float angle = Mathf.Atan2(localDelta.x, localDelta.z);

            AvoidPathOffset = dis * LateralWanderDistance * -Mathf.Sign(angle);
        }

        /// <summary>
        /// In closed circuits, any car or SpecificAIWall beside us goes to HandleWall. In open
        /// circuits only cars count, and one roll of Random.Range(0, agressivityFactor) picks the
        /// action: below 9 avoids, and above 75 may ram once the cooldown is over and a further
        /// insanityFactor percent roll passes. At 50 a roll never exceeds 75, so ramming needs
        /// agressivityFactor above 75; at 100, avoiding has a 9% chance and ram attempts 25%.
        /// </summary>
        void HandleLateralDetection(RaycastHit hit, string sideName)
        {
            if (closedCircuitsAI)
            {
                CarController carTarget = BasicFunctions.GetParentCarController(hit.collider.transform);
                SpecificAIWall wall = hit.collider.GetComponent<SpecificAIWall>();

                if (carTarget || wall)
                {//Take care of wall
                    HandleWall(hit);
                }
            }
            else
            {
                CarController _target = BasicFunctions.GetParentCarController(hit.collider.transform);

                if (_target)
                {
                    float rand = UnityEngine.Random.Range(0f,agressivityFactor);

                    if (rand < 9f )
                    {
                        AvoidObstacle(hit.transform);
                    }
                    else if(rand > 75f && timeBetweenTryintToHitAnObstacle <= 0)//Agresive AI, little chance of try to shock
                    {
                        timeBetweenTryintToHitAnObstacle = Random.Range(0, 6);

                        if(Random.Range(0,100) < insanityFactor)
                        HitObstacle(hit.transform, sideName);

                    }
                }
            }
        }


        /// <summary>
        /// Sweeps a radius-2 capsule 2 units to the right, and to the left only when the right
        /// finds nothing, so a right-side hit wins when both sides are blocked.
        /// </summary>
        private void HandleLateralObstacles()
        {
            if (timeBetweenLateralDecisions <= 0)//aqui controlamos cuanto tardan en decidirse los coches en corregir su coleccion, has de saber que si tardan mucho en decidirse se chocan inevitablemente
            {
                timeBetweenLateralDecisions = 0f;

                //Render sphereObject Right
                float dis = 2f;

                if (closedCircuitsAI)
                {
                    dis = 2;
                }

                if (debugShapes)
                {
                    RALNEVAN.Basics.BasicFunctions.RenderVolume(ref rightShape, carController.transform.position, carController.transform.position + carController.transform.right, 2, carController.transform.right, dis);
                    RALNEVAN.Basics.BasicFunctions.RenderVolume(ref leftShape, carController.transform.position, carController.transform.position - carController.transform.right, 2, -carController.transform.right, dis);
                }

                RaycastHit hit;

                if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + carController.transform.right, 2, carController.transform.right, out hit, dis))
                {
                    HandleLateralDetection(hit, "Right");
                }
                else if (Physics.CapsuleCast(carController.transform.position, carController.transform.position - carController.transform.right, 2, -carController.transform.right, out hit, dis))
                {
                    HandleLateralDetection(hit, "Left");
                }
            }
            timeBetweenLateralDecisions -= Time.deltaTime;
            timeBetweenTryintToHitAnObstacle -= Time.deltaTime;
        }



       


        /// <summary>
        /// Builds this car's agent once: a new object is made only if none exists yet, and the
        /// NavMeshAgent is added only if it is missing.
        /// </summary>
        private void CreateAIAgent()
        {
            if (usingNavMeshAllowed)
            {
                GameObject goContainer = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists("_CAR_AGENTS");

                if (!goForAgent)
                {
                    goForAgent = new GameObject("goForAgent");

                    goForAgent.transform.parent = goContainer.transform;
                }

                agent = goForAgent.GetComponent<NavMeshAgent>();

                if (!agent)
                    agent = goForAgent.AddComponent<NavMeshAgent>();
            }
        }

        /// <summary>
        /// Called on every reversing step: if the agent stands on a NavMesh, it refills 4 s of
        /// agent steering and moves the agent object to the car so the path starts from here.
        /// </summary>
        void EnableAIAgentHandle()
        {
            if (usingNavMeshAllowed)
            {
                if (agent && agent.isOnNavMesh)
                {
                    counterUsingNavMesh = 4;

                    agent.transform.position = transform.position;
                }
            }
        }

        /// <summary>
        /// While the window lasts, asks the agent for a path to the real waypoint and swaps the
        /// steering target for the agent's next position. Returning true makes FixedUpdate skip
        /// HandleAdvancedAI, so freeze checks and obstacle casts pause for those seconds.
        /// </summary>
        bool HandleAIAgent(Transform realTarget, ref Vector3 finalTargetPosition)
        {

            if (usingNavMeshAllowed)
            {
                if (agent && agent.isOnNavMesh && counterUsingNavMesh > 0f)
                {
                    agent.speed = 4f;
                    agent.destination = realTarget.position;

                    finalTargetPosition = agent.nextPosition;

                    if (debug)
                    {
                        if (!targetShape)
                        {
                            RALNEVAN.Basics.BasicFunctions.RenderVolume(ref targetShape, Vector3.zero, 4 * Vector3.up, 2, carController.transform.up, 10);
                        }

                        targetShape.transform.position = finalTargetPosition;
                    }

                    counterUsingNavMesh -= Time.deltaTime;

                    return true;
                }
            }

            return false;


        }




        // Use this for initialization
        private void Awake()
        {
            // get the car controller reference
            carController = GetComponent<CarController>();

            // give the random perlin a random value
            RandomPerlin = UnityEngine.Random.value * 100;

            Rigidbody = GetComponent<Rigidbody>();

            // Created only here, so usingNavMeshAllowed must be set before Awake.
            CreateAIAgent();

        }

        /// <summary>
        /// Applies the static difficulty index every frame: torque is 1, 1, 3, 5, 7 or 9 times
        /// BaseMaxTorque for indexes 0 to 5. The speed multiplier is 1 at index 0, or 1.25 at
        /// higher indexes, divided by the controller's speedLimiter; for example, 1.25 / 2.2 gives
        /// about 0.57 behind an AI car. Indexes from 1 up also zero CautiousSpeedFactor and
        /// CautiousMaxDistance every frame, overriding inspector values; any other index changes
        /// nothing.
        /// </summary>
        public void Update()
        {
            switch (GameConfiguration.SELECTED_DIFFICULTY_INDEX)
            {
                case 0: // Slowest

                    carController.FullTorqueOverAllWheels = 1 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1f / carController.speedLimiter;
                    break;


                case 1: // normal

                    carController.FullTorqueOverAllWheels = 1 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1.25f / carController.speedLimiter;
                    CautiousSpeedFactor = 0f;
                    CautiousMaxDistance = 0f;

                    break;

                case 2: // fast

                    carController.FullTorqueOverAllWheels = 3 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1.25f / carController.speedLimiter;
                    CautiousSpeedFactor = 0f;
                    CautiousMaxDistance = 0f;

                    break;

                case 3: // faster 

                    carController.FullTorqueOverAllWheels = 5 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1.25f / carController.speedLimiter;
                    CautiousSpeedFactor = 0f;
                    CautiousMaxDistance = 0f;

                    break;

                case 4: // faster 

                    carController.FullTorqueOverAllWheels = 7 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1.25f / carController.speedLimiter;
                    CautiousSpeedFactor = 0f;
                    CautiousMaxDistance = 0f;

                    break;

                case 5: // Overpowered

                    carController.FullTorqueOverAllWheels = 9 * carController.BaseMaxTorque;
                    carController.SpecialSpeedMultiplier = 1.25f / carController.speedLimiter;
                    CautiousSpeedFactor = 0f;
                    CautiousMaxDistance = 0f;

                    break;
            }


        }


        /// <summary>
        /// Without a target or with Driving off, every input is zero and the last Move argument is
        /// 1. Otherwise each step either reverses after a freeze or steers. Steering goes in a
        /// fixed order: desired speed first, then the offset target, then accel and steer, because
        /// the avoid window scales the desired speed computed first.
        /// </summary>
        private void FixedUpdate()
        {

            Transform target = carController.GetActualTarget();

            if (target == null || !Driving)
            {
                carController.Move(0f, 0f, 0f, 1f);
            }
            else
            {


                // work out the local angle towards the target
                Vector3 targetPos = target.position;
                Vector3 targetForward = target.forward;
                Vector3 targetRight = target.right;


                if (counterToGoBackBecauseWeWasFreezed > 0f)
                {
                    // Reverses at full input for the remaining time, and the agent is armed on the
                    // same step.
                    carController.Move(0f, -1f, -1f, -1);

                    EnableAIAgentHandle();

                    counterToGoBackBecauseWeWasFreezed -= Time.deltaTime;
                }
                else
                {
                    //Advanced ai management

                    if (!HandleAIAgent(target, ref targetPos))
                    {
                        HandleAdvancedAI();
                    }



                    //------------------------------------------


                    Vector3 carForward = transform.forward;
                    // Above 10% of MaxSpeed, the velocity direction replaces the facing, so a
                    // sliding car judges turns by where it is actually going.
                    if (Rigidbody.velocity.magnitude > carController.MaxSpeed * 0.1f)
                    {
                        carForward = Rigidbody.velocity;
                    }

                    // Local desired speed, separate from the controller's speedLimiter field.
                    float desiredSpeed = carController.MaxSpeed;

                    // work out the difference in angle to the target
                    switch (BrakeCondition)
                    {
                        case BrakeConditionType.TargetDirectionDifference:
                            float angularDifference = Vector3.Angle(targetForward, carForward);
                            float spinningAngle = Rigidbody.angularVelocity.magnitude * CautiousAngularVelocityFactor;
                            // Example: 25 degrees off with CautiousMaxAngle 50 gives 0.5, and with
                            // MaxSpeed 100 and factor 0.05 the desired speed is Lerp(100, 5, 0.5)
                            // = 52.5.
                            float cautiousnessRequired = Mathf.InverseLerp(0, CautiousMaxAngle, Mathf.Max(spinningAngle, angularDifference));
                            desiredSpeed = Mathf.Lerp(carController.MaxSpeed, carController.MaxSpeed * CautiousSpeedFactor, cautiousnessRequired);
                            break;


                        case BrakeConditionType.TargetDistance:
                            Vector3 targetPosition = targetPos - transform.position;
                            // 1 at the target and 0 from CautiousMaxDistance out; for example, 25
                            // units with a distance of 100 gives 0.75. With the distance at 0
                            // (difficulty 1 and up), InverseLerp of equal bounds gives 0, leaving
                            // only the spin term.
                            float distanceCautiousFactor = Mathf.InverseLerp(CautiousMaxDistance, 0, targetPosition.magnitude);
                            float spinningAngle2 = Rigidbody.angularVelocity.magnitude * CautiousAngularVelocityFactor;
                            float cautiousnessRequired2 = Mathf.Max(
                                Mathf.InverseLerp(0, CautiousMaxAngle, spinningAngle2), distanceCautiousFactor);

                            desiredSpeed = Mathf.Lerp(carController.MaxSpeed, carController.MaxSpeed * CautiousSpeedFactor, cautiousnessRequired2);

                            break;

                        case BrakeConditionType.NeverBrake:
                            break;
                    }




                    //Advanced AI


                    // evade lateral
                    if (Time.time < AvoidOtherCarTime)
                    {
                        desiredSpeed *= AvoidOtherCarSlowdown;
                        targetPos += targetRight * AvoidPathOffset;
                    }
                    else
                    {
                        // Noise of roughly 0 to 1 is mapped to -1 to 1, so with a distance of 3
                        // the target drifts up to about 3 units either side; RandomPerlin keeps
                        // each car on its own noise row.
                        targetPos += targetRight * (Mathf.PerlinNoise(Time.time * LateralWanderSpeed, RandomPerlin) * 2 - 1) * LateralWanderDistance;
                    }



                    // use different sensitivity depending on whether accelerating or braking:
                    float accelBrakeSensitivity = (desiredSpeed < carController.CurrentSpeed)
                        ? BrakeSensitivity
                        : AccelSensitivity;

                    // decide the actual amount of accel/brake input to achieve desired speed.
                    float accel = Mathf.Clamp((desiredSpeed - carController.CurrentSpeed) * accelBrakeSensitivity, -1, 1);

                    // add acceleration 'wander', which also prevents AI from always accelerating and braking at the same speed
                    accel *= 1 - AccelWanderAmount + (Mathf.PerlinNoise(Time.time * AccelWanderSpeed, RandomPerlin) * AccelWanderAmount);




                    // used to move the car towards our target position
                    Vector3 localTarget = transform.InverseTransformPoint(targetPos);
                    // Degrees to the target in the car's frame: positive to the right, and near
                    // 180 when the target is behind.
                    float targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;

                    if (specialTargetAngleFix)
                    {
                        targetAngle = Mathf.Atan(localTarget.x) * Mathf.Rad2Deg;
                    }

                    // Multiplied by the sign of CurrentSpeed, so steering flips while reversing; a
                    // speed of 0 counts as forward.
                    float steer = Mathf.Clamp(targetAngle * SteerSensitivity, -1, 1) * Mathf.Sign(carController.CurrentSpeed);

                    // send the final accel/brake and steering values to the car:
                    carController.Move(steer, accel, accel, 0);









                    // STOP WHEN TARGET REACHED
                    if (StopWhenTargetReached && localTarget.magnitude < ReachTargetThreshold)
                    {
                        Driving = false;
                    }

                }


            }
        }

        /// <summary>
        /// Ram variant: action -1 flips the offset toward the obstacle.
        /// </summary>
        void HitObstacle(Transform obstacle, string sideName)
        {
            HandleObstacle(obstacle, -1);
        }

        void AvoidObstacle(Transform obstacle)
        {
            HandleObstacle(obstacle, 1);
        }
    }
}
