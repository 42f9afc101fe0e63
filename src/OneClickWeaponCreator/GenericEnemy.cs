/*
 * Drives a NavMesh enemy through a distance-based state machine of walking, running, attacking,
 * stopped and hit-reaction states, playing the matching legacy or Mecanim animation. Each frame,
 * Update first syncs the agent, controller and indicator with the dead flag. It then picks a
 * target (general target, nearest decoy, player or random wandering point), runs the per-state
 * logic, applies speed, destination and animation, and finally updates timers and hooks. Bullet
 * contacts lead to GetShooted; the extended handler lowers life and calls Kill at zero, and
 * Resurrect reverses the dead state. Subclasses extend behaviour through the protected virtual
 * Extended methods.
 */
namespace RALNEVAN.OneClickWeaponCreator
{
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.AI;
    using RALNEVAN.Generic;
    using RALNEVAN.Basics;

    /// <summary>
    /// GetDead reads life, while Kill, Resurrect and respawn checks read deadState; the two are
    /// changed together in Kill and Resurrect.
    /// </summary>
    public class GenericEnemy : GenericEnemyBase
    {

        //=============================== ANIMATIONS ===========================

        //-------------------------- ENEMY STATES -----------------------------

        protected enum CharacterState
        {
            /// <summary>
            /// Each value is used as an index into animationNameList, so this order must match the
            /// order of the names added in SetAnimationNames (walking is Walk, stopped is Idle, and
            /// so on).
            /// </summary>
            walking = 0, attack_1 = 1, shooted_1 = 2, shooted_2 = 3, running = 4, stopped = 5,
        }

        //-------------------------- ENEMY STATES -----------------------------       

        //=============================== ANIMATIONS ===========================

        //------------------------------------------------------------------------------

        private NavMeshAgent meshAgent = null;

        //------------------------------------------------------------------------------

        public string hudName = "GENERIC ENEMY";

        /// <summary>
        /// Starts at 100 and is set back to 100 by Resurrect; GetDead treats zero or below as dead.
        /// </summary>
        private float life = 100;

        //------------------------------------------------------------------------------

        public float resistance = 1;

        //------------------------------------------------------------------------------

        public Vector2 agentSpeedMultiplierRange = Vector2.one;

        /// <summary>
        /// Redrawn from agentSpeedMultiplierRange in Start and on each Resurrect, then multiplied
        /// by the per-state speed. With a multiplier of 1.5, a running enemy moves at 1.5 × 6 = 9.
        /// </summary>
        private float agentSpeedMultiplier = 1;

        //------------------------------------------------------------------------------

        //------------------------ TARGETS DEFINITIONS -------------------------------

        private Vector3 actualTarget = new Vector3(-14,  3, -5);

        /// <summary>
        /// When false, the enemy uses its own position as generalTarget while
        /// timerBeforeTakePlayerAsTarget runs, so it waits in place.
        /// </summary>
        private bool hasGeneralTarget;

        /// <summary>
        /// Set by SetGeneralTarget and followed until timerBeforeTakePlayerAsTarget reaches zero;
        /// after that a decoy or the player is targeted.
        /// </summary>
        private Vector3 generalTarget = new Vector3(0,0,0);

        //------------------------ TARGETS DEFINITIONS -------------------------------

        //------------------------------------------------------------------------------

        private float deadTime;                                        

        /// <summary>
        /// Guards Kill and Resurrect so their counters and animation changes run once per death or
        /// revival. It also drives the agent, controller and indicator toggles in
        /// UpdateCharacterBasics.
        /// </summary>
        private bool deadState;

        //------------------------------------------------------------------------------

        protected Animation actualLegacyAnimation;  // reference to the animation component

        //------------------------------------------------------------------------------

        protected Animator actualMecanimAnimator;   // reference to the animator component

        //------------------------------------------------------------------------------

        protected int animationSpeed = 1;                // selected animation speed

        //------------------------------------------------------------------------------

        private List<string> animationNameList = new List<string>();

        //------------------------------------------------------------------------------

        //---------------------- SHOW STATES WITH COLOR ------------------------------

        public bool changeColorToShowStates = false;

        private Color baseColor = Color.white;

        /// <summary>
        /// Seconds left to show the red hit color: EmphasiseColor sets it to 0.1 and UpdateTimers
        /// counts it down.
        /// </summary>
        private float timerChangingColor = 0;

        //---------------------- SHOW STATES WITH COLOR ------------------------------

        //------------------------------------------------------------------------------

        private CharacterState characterState = CharacterState.stopped;

        //------------------------------------------------------------------------------

        private float timerBeforeTakePlayerAsTarget = 0;

        /// <summary>
        /// Seconds until the next random wandering target. It only counts down while the player is
        /// missing or dead, and is re-rolled every frame otherwise.
        /// </summary>
        private float timeBetweenRandomTargets = 0;

        //------------------------------------------------------------------------------

        [HideInInspector]
        public bool manualEnemy = false;       

        /// <summary>
        /// A static enemy is forced into the stopped state and never receives a NavMesh
        /// destination. It still turns to face its target while its agent has no velocity.
        /// </summary>
        public bool staticEnemy = false;        

        //------------------------------------------------------------------------------        

        protected Vector3 basePosition = Vector3.zero;

        /// <summary>
        /// Both base values are captured in Start and used by Resurrect when the enemy was parked
        /// at TOO_FAR_POSITION.
        /// </summary>
        protected Vector3 baseLocalPosition = Vector3.zero;

        //------------------------------------------------------------------------------        

        protected bool enemyStatesAllowed = true;

        //------------------------------------------------------------------------------

        private CharacterController characterController = null;

        //------------------------------------------------------------------------------

        private GenericIndicator genericIndicator = null;

        //------------------------------------------------------------------------------           

        /*
         * Define the enemy logical states
        */
        private void HandleLogicalStates()
        {                                                                        // manage the different states of the enemy depending on the distance
            // Manual enemies keep whatever state was last forced on them, for example the hit
            // reaction from GetShootedExtended.
            if (manualEnemy)                                                     // ifis a manual enemy..
                return;                                                          // ... ignore this

            if (staticEnemy)                                                     // if is a static enemy..
                characterState = CharacterState.stopped;                            // ... force stopped state
            else
            {
                // The distance decides the state. Within stoppingDistance (set to 2 each frame
                // while the agent is enabled) the enemy attacks, up to 10 it walks, up to
                // detectionDistance it runs, and beyond that it stops. For example, 7 units gives
                // walking, and 15 units with a detectionDistance of 30 gives running. If
                // detectionDistance is 10 or less, running is never chosen.
                float dist = Vector3.Distance(actualTarget, transform.position);

                if (dist <= meshAgent.stoppingDistance)                              
                {
                    // Reaching the target without a living player, such as a random wandering
                    // point, yields stopped rather than an attack.
                    if (!MainCharacter.Singleton || MainCharacter.Singleton.GetDeadState()) // if character is dead or gone..
                        characterState = CharacterState.stopped;                    // ... stopped state
                    else                                                            // ...otherwise...
                        characterState = CharacterState.attack_1;                   // ... attack_1 state
                }
                else if (dist <= 10.0f)
                    characterState = CharacterState.walking;
                else if (dist <= detectionDistance)
                    characterState = CharacterState.running;
                else
                    characterState = CharacterState.stopped;
            }
        }

        /*
         * Generate new random target for enemy AI
        */
        private void GenerateNewRandomTarget()
        {
            // A new point is only rolled once UpdateTimers has counted the wait down to zero.
            if (timeBetweenRandomTargets <= 0)                                  
            {        
                // The integer Range excludes its upper bound, so the next wait is 4 to 19 seconds.
                timeBetweenRandomTargets = UnityEngine.Random.Range(4,20);
                        
                Vector3 newTarget = transform.position;
                // Offsets are integers from -20 to 19 on x and z, giving a point in a square
                // around the current position; y is flattened in NewTarget.
                newTarget.x += UnityEngine.Random.Range(-20,20);
                newTarget.z += UnityEngine.Random.Range(-20,20);
                    
                NewTarget(newTarget, "GenerateNewRandomTarget");
            }
        }

        /*
         * Define a new target to the enemy
        */
        public void NewTarget(Vector3 t, string zone)                                            // sets a new target for the enemy
        {            
            // Targets are ignored while the agent is disabled or the enemy is dead, so a dead
            // enemy keeps its last target.
            if (meshAgent.enabled && !GetDead())
            {
                actualTarget = t;                                            // set the target of the nav mesh agent to the new target            
                // Keeping the target at the enemy's own height keeps the distance checks
                // horizontal. It also makes the LookAt in UpdateCharacterStatesByCharacterState
                // turn the enemy only around the vertical axis.
                actualTarget.y = transform.position.y;                          // set the new target..
            }
        }

        /// <summary>
        /// t is the number of seconds the general target is followed before a decoy or the player
        /// takes over.
        /// </summary>
        public override void SetGeneralTarget (bool hasGT, Vector3 target, float t) // sets the general target of the enemy
        {
            hasGeneralTarget = hasGT;            
            generalTarget = target;
            timerBeforeTakePlayerAsTarget = t;     
        }

        public override bool GetDead() // returns if the enemy is dead
        {
            return life <= 0;
        }

        /// <summary>
        /// Requires the flag set by Kill and more than respawnTime seconds of dead time. Dead time
        /// only grows in UpdateCharacterStatesByCharacterState, which returns early for manual
        /// enemies.
        /// </summary>
        public override bool GetCanBeRespawned()
        {
            return deadState && (GetDeadTime() > respawnTime);
        }

        public float GetDeadTime()
        {
            return deadTime;
        }

        protected override void GetShootedExtended(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage)
        {
            // Called before life is reduced, so overrides see the life value from before this hit.
            GetShootedExtendedEvenMore(actualWeapon, o, p, strikeSpeed, lifeDamage);

            // Resistance scales incoming damage down: 30 damage with a resistance of 2 removes 15
            // life.
            life -= lifeDamage / resistance;                // enemy is shooted

            if (life <= 0)                                       // if enemy don't have more life..
            {
                life = 0;
                // An explosion is forced only for hits of 100 or more, and then with a 24% chance:
                // the integer Range gives 0 to 99, and only 76 to 99 pass.
                Kill(actualWeapon, o, p, strikeSpeed, lifeDamage >= 100 && UnityEngine.Random.Range(0,100) > 75);
            }
            else
                ForceState(CharacterState.shooted_1, true); // enemy makes impact reaction

            // Blood and the red flash happen on every hit, including the killing one.
            if (ParticleHandler.Singleton)
                ParticleHandler.Singleton.NewBlood(o, Vector3.up);

            EmphasiseColor(); // next frame change color to red
        }

        protected virtual void GetShootedExtendedEvenMore(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage) 
        {

        }

        public override void Kill(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion)       // kill to the enemy
        {
            // Killing an already dead enemy changes nothing, so the kill counters and the HUD
            // message happen once per death.
            if (!deadState)
            {
                life = 0;

                // Three global counters are raised together: for the whole run, the scene and the
                // wave.
                BasicCounters.NUM_KILLED_ENEMIES_SINCE_START++;
                BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE++;
                BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE++;

                if (MainHUD.Singleton)
                    MainHUD.Singleton.ShowBasicMessage("YOU HAVE KILLED A " + hudName + "!",1.0f);

                deadState = true;

                // Only one animation system is handled, and a legacy Animation takes precedence
                // over an Animator.
                if (actualLegacyAnimation)
                {
                    actualLegacyAnimation.Stop ();
                    actualLegacyAnimation.enabled = false;             
                }
                else if (actualMecanimAnimator)
                {                    
                    actualMecanimAnimator.StopPlayback();
                    actualMecanimAnimator.enabled = false;                    
                }       

                KillExtended(actualWeapon, o, p, strikeSpeed, forceEnemyExplosion);
            }
        }

        public override void Resurrect(Vector3 position)    // resurrect enemy in concrete position
        {
            // Only a dead enemy is resurrected, and its life is restored to 100 whatever it was
            // before.
            if (deadState)
            {
                life = 100;                        
                deadState = false;

                if (transform.position == BasicDefines.TOO_FAR_POSITION)
                {
                    transform.position = basePosition;
                    transform.localPosition = baseLocalPosition;
                }

                // The requested position is applied last, so it wins over the base position
                // restored above.
                transform.position = position;

                // Each new life draws a new speed multiplier.
                ChangeAgentSpeedMultiplier();

                if (actualLegacyAnimation)
                {
                    actualLegacyAnimation.Stop ();
                    actualLegacyAnimation.enabled = true;             
                }
                else if (actualMecanimAnimator)
                {                    
                    actualMecanimAnimator.StopPlayback();          
                    actualMecanimAnimator.enabled = true;             
                }

                ResurrectExtended();
            }         
        }

        //----------------------- ANIMATION MANAGEMENT --------------------------------

        protected string GetActualSelectedAnimationName()                     // obtains the actual animation play name depending on the character state
        {
            // Relies on the enum-to-name order set up by SetAnimationNames, which runs in Start.
            return animationNameList[(int)characterState];
        }

        private bool GetActualAnimationIsPlaying()                                  // return if an animation is playing or not per character state
        {
            // With Mecanim, a transition on layer 0 counts as playing. So does the selected state
            // until its normalized time reaches 1, the end of its first cycle.
            if (actualLegacyAnimation)
                return actualLegacyAnimation.IsPlaying(GetActualSelectedAnimationName());
            else if (actualMecanimAnimator)                                     // in a transition, or in the selected state until it ends
                return actualMecanimAnimator.IsInTransition(0) ||
                       (actualMecanimAnimator.GetCurrentAnimatorStateInfo(0).IsName(GetActualSelectedAnimationName()) &&
                        actualMecanimAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

            // With no animation component nothing counts as playing, so hit states end at once and
            // distance-based states resume.
            return false;
        }        

        private void SetAnimationNames()                                             // setup the different animations
        {
            // Names are added in CharacterState order, so a new state needs its name added at the
            // matching position.
            animationNameList.Add("Walk");
            animationNameList.Add("Attack_1");
            animationNameList.Add("Shooted_1");
            animationNameList.Add("Shooted_2");
            animationNameList.Add("Run");
            animationNameList.Add("Idle");
        }

        //----------------------- ANIMATION MANAGEMENT --------------------------------

        /*
         * Changes the enemy agent speed
        */
        private void ChangeAgentSpeedMultiplier ()
        {
            // The float Range includes both ends; with the default range of (1,1) the multiplier
            // stays 1.
            agentSpeedMultiplier = Random.Range (agentSpeedMultiplierRange.x, 
                                                 agentSpeedMultiplierRange.y);
        }

        /*
         * Changes color to red when the enemy is shooted
        */
        private void EmphasiseColor()
        {
            // Gives about 0.1 seconds of red, shown only when changeColorToShowStates is on.
            timerChangingColor = 0.1f;
        }

        /*
         * Update timers to some actions in the enemy
        */
        private void UpdateTimers()
        {
            // Color feedback needs a Renderer on this object, and its starting color is read in
            // Start as baseColor.
            if (changeColorToShowStates)
            {
                if (timerChangingColor <= 0)
                {
                    timerChangingColor = 0;
                    GetComponent<Renderer>().material.color = baseColor;
                }

                else
                    GetComponent<Renderer>().material.color = Color.red;

                // Black for a dead enemy overrides the red and base colors, because it is set
                // after them in the same frame.
                if (GetDead())
                    GetComponent<Renderer>().material.color = Color.black;

                timerChangingColor -= Time.deltaTime;
            }

            // Clamped at zero. While it is above zero, the enemy follows generalTarget instead of
            // a decoy or the player.
            timerBeforeTakePlayerAsTarget -= Time.deltaTime;
            if (timerBeforeTakePlayerAsTarget <= 0)
                timerBeforeTakePlayerAsTarget = 0;

            // While the player lives, the wait is re-rolled to 2 to 8 seconds every frame.
            // Wandering therefore starts 2 to 8 seconds after the player dies or goes missing.
            if (!MainCharacter.Singleton || MainCharacter.Singleton.GetDeadState())
            {
                timeBetweenRandomTargets -= Time.deltaTime;
                if (timeBetweenRandomTargets <= 0)
                    timeBetweenRandomTargets = 0;
            }
            else
                timeBetweenRandomTargets = UnityEngine.Random.Range(2, 9);

        }
        
        private void UpdateDebug()
        {
        }

        /*
         * Manage sfx sounds
        */
        private void UpdateSounds()
        {
            UpdateSoundsExtended();
        }

        /// <summary>
        /// With updateAnim the animation switches immediately instead of waiting for the per-frame
        /// cross-fade in UpdateCharacterStatesByCharacterState.
        /// </summary>
        private void ForceState(CharacterState state, bool updateAnim)                                      // this function force a character state
        {
            characterState = state;

            if (updateAnim)
            {
                if (actualLegacyAnimation)
                    actualLegacyAnimation.CrossFade(GetActualSelectedAnimationName());

                if (actualMecanimAnimator)
                    actualMecanimAnimator.Play(GetActualSelectedAnimationName());              
            }
        }

        private void UpdateCharacterStatesByCharacterState ()                                               // called to change the character state depending on things
        {
            // Manual enemies skip targeting, agent setup, dead-time counting and animation
            // updates.
            if (manualEnemy)                                                                                    // if is a manual enemy..
                return;                                                                                         // ...ignore this

            //----------------------- PLAYER IS ALIVE -------------------------------------

            if (MainCharacter.Singleton != null && MainCharacter.Singleton.GetDeadState() == false)          // if the player is alive
            {                            
                // Decoys take priority over the player, and TOO_FAR_POSITION marks that no decoy
                // is near.
                if (timerBeforeTakePlayerAsTarget <= 0)                                                         // and the time before target is 0
                {                       
                    Vector3 nearDecoyPosition = BasicDefines.TOO_FAR_POSITION;

                    if (DecoyHandler.Singleton)
                        nearDecoyPosition = DecoyHandler.Singleton.GetNearDecoyPosition(transform.position);

                    if (nearDecoyPosition != BasicDefines.TOO_FAR_POSITION)
                        NewTarget(nearDecoyPosition, "UpdateCharacterStatesByCharacterState C");
                    else
                        NewTarget(MainCharacter.Singleton.transform.position,
                              "UpdateCharacterStatesByCharacterState B");            // new target for the player
                }
                else                                                                                            // in other way...
                {
                    // Without a general target the enemy targets its own position, so it stays in
                    // place until the timer runs out.
                    if (!hasGeneralTarget)                                                                      // and the  has not general target
                        generalTarget = transform.position;                                                     // ... general target is the self position

                    NewTarget(generalTarget, "UpdateCharacterStatesByCharacterState A");                    // new target for the general target position
                }
            }

            //----------------------- PLAYER IS DEAD -------------------------------------

            else
                GenerateNewRandomTarget();

            //----------------------------------------------------------------------------

            //-------------------- AGENT CONFIGURATION ------------------------------------

            if (meshAgent.enabled)
            {
                // Set every frame, so any other stopping distance on the agent is overwritten;
                // HandleLogicalStates uses this value as the attack range.
                meshAgent.stoppingDistance = 2;
            }

            //-------------------- AGENT CONFIGURATION ------------------------------------

            //-------------------- ANIMATIONS CONFIGURATION -------------------------------

            bool updateRotation = true;
            bool updateTarget = true;
            
            // This is the base speed per state, later multiplied by agentSpeedMultiplier. Walking
            // is 2, running is 6, and attacking and stopped are 0. Hit states keep 1.
            float speed = 1;

            animationSpeed = 1;

            //-------------------------- STATES CONFIG ------------------------------------

            switch(characterState)
            {
                // Speed is chosen from the state at the start of the frame, even when
                // HandleLogicalStates then switches the state. The animation below follows the new
                // state at once, while the speed catches up on the next frame.
                case CharacterState.walking:
                {
                    speed = 2;           
                    HandleLogicalStates();
                }
                break;
                
                case CharacterState.attack_1:
                {
                    speed = 0;
                    HandleLogicalStates();
                }
                break;
                
                case CharacterState.running:
                {
                    speed = 6;
                    HandleLogicalStates();
                }
                break;
                
                // Stopped turns off both agent rotation and destination updates, so the agent
                // keeps its previous destination at zero speed.
                case CharacterState.stopped:
                {
                    speed = 0;
                    updateRotation = false;
                    updateTarget = false;
                    HandleLogicalStates();
                }
                break;

                case CharacterState.shooted_1:
                case CharacterState.shooted_2:
                {
                    animationSpeed = 1;

                    // Hit states last until their animation finishes; after that, distance decides
                    // the next state.
                    if (GetActualAnimationIsPlaying() == false)
                        HandleLogicalStates();
                }
                break;
            }

            //-------------------------- STATES CONFIG ------------------------------------

            //---------------------- APPLY AGENT CONFIG -----------------------------------

            if (meshAgent.enabled)
            {
                meshAgent.speed = agentSpeedMultiplier * speed;
                meshAgent.updateRotation = updateRotation;
                // Faces the target whenever the agent is not moving, including in the stopped and
                // attack states.
                if (meshAgent.velocity == Vector3.zero)
                {
                    meshAgent.transform.LookAt(actualTarget);
                }

                // updateTarget es booleano para que ir a una posición, no a un personaje

                if (updateTarget && staticEnemy == false)
                    meshAgent.destination = actualTarget;
            }
            //---------------------- APPLY AGENT CONFIG -----------------------------------

            //-------------------- ANIMATIONS CONFIGURATION -------------------------------

            //------------------------ ENEMY DEAD LOGIC -----------------------------------

            if (GetDead())
            {
                // Counted in seconds and capped at 9999, then reset to zero as soon as the enemy
                // has life again.
                deadTime += Time.deltaTime;    
                
                if (deadTime > 9999)
                    deadTime = 9999;
            } 
            else
                deadTime = 0;

            //------------------------ ENEMY DEAD LOGIC -----------------------------------

            //------------------ APPLY ANIMATIONS CONFIGURATION ---------------------------

            if (actualLegacyAnimation)
            {
                // Legacy animation cross-fades to the selected clip every frame. Mecanim only
                // cross-fades when GetActualAnimationIsPlaying reports false.
                actualLegacyAnimation[GetActualSelectedAnimationName()].speed = animationSpeed;
                actualLegacyAnimation.CrossFade(GetActualSelectedAnimationName());
            }
            else if (actualMecanimAnimator)
            {  
                if (GetActualAnimationIsPlaying() == false)
                    actualMecanimAnimator.CrossFade(GetActualSelectedAnimationName(), 0.25f);
            }

            //------------------ APPLY ANIMATIONS CONFIGURATION ---------------------------

            UpdateCharacterStatesByCharacterStateExtended();
        }

        /// <summary>
        /// Runs in Start before the component lookups, so overrides still see meshAgent,
        /// characterController and genericIndicator as null.
        /// </summary>
        protected virtual void StartExtended()
        {

        }

        protected virtual void UpdateSoundsExtended()
        {

        }

        /// <summary>
        /// Runs at the end of each non-manual frame update, after the animations have been applied.
        /// </summary>
        protected virtual void UpdateCharacterStatesByCharacterStateExtended()
        {
            
        }

        /// <summary>
        /// Called once per death from Kill, after the counters, the HUD message and the animation
        /// shutdown.
        /// </summary>
        protected virtual void KillExtended(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion)
        {
            
        }

        /// <summary>
        /// Called at the end of Resurrect, after life, position, speed multiplier and animation
        /// have been restored.
        /// </summary>
        protected virtual void ResurrectExtended()
        {
            
        }

        //----------------------- INITIALIZATION ------------------------------

        void Start()
        {   
            // Captured before anything moves the enemy, so Resurrect can fall back on it.
            basePosition = transform.position;
            baseLocalPosition = transform.localPosition;

            StartExtended();

            meshAgent = transform.GetComponent<NavMeshAgent>();
            characterController = transform.GetComponent<CharacterController>();
            genericIndicator = transform.GetComponent<GenericIndicator>();

            // Needs a Renderer on this object when color feedback is on.
            if (changeColorToShowStates)
                baseColor = GetComponent<Renderer>().material.color;

            ChangeAgentSpeedMultiplier ();

            SetAnimationNames();
        }

        void OnTriggerEnter(Collider col)
        {
            GenericPhyBullet gpb = col.gameObject.GetComponent<GenericPhyBullet>();
            if (gpb)
            {
                // The bullet must carry a LinkedWeapon and a Rigidbody. Its position is passed as
                // both the origin and the point, and its speed as the strike speed.
                GetShooted(gpb.LinkedWeapon, gpb.transform.position, gpb.transform.position, 
                           col.gameObject.GetComponent<Rigidbody> ().velocity.magnitude, 
                           gpb.LinkedWeapon.Damage, "OnTriggerEnter");
            }
        }

        void OnCollisionEnter(Collision col)
        {
            // Handles bullets that hit as solid colliders. col.gameObject is the bullet here as
            // well, so the same data is passed as in OnTriggerEnter.
            GenericPhyBullet gpb = col.collider.gameObject.GetComponent<GenericPhyBullet>();
            if (gpb)
            {
                GetShooted (gpb.LinkedWeapon, 
                            gpb.transform.position, 
                            gpb.transform.position, 
                            col.gameObject.GetComponent<Rigidbody>().velocity.magnitude,
                            gpb.LinkedWeapon.Damage, 
                            "OnTriggerEnter");
            }
        }

        //------------------------- UPDATE BASIC OBJECTS CHARACTER -----------------------------

        private void UpdateCharacterBasics()
        {
            // Non-manual enemies need both a NavMeshAgent and a CharacterController, since both
            // are used here without checks. Both are switched off while the enemy is dead.
            if (!manualEnemy)
            {
                meshAgent.enabled = !deadState;
                characterController.enabled = !deadState;
            }

            // The indicator is optional and is hidden while the enemy is dead.
            if (genericIndicator)
                genericIndicator.isActive = !deadState;
        }

        //------------------------- UPDATE BASIC OBJECTS CHARACTER -----------------------------


        void Update()
        {
            // Runs first so the agent's enabled flag matches deadState before targeting, since
            // NewTarget ignores a disabled agent.
            UpdateCharacterBasics();
            UpdateCharacterStatesByCharacterState();
            UpdateTimers();
            UpdateSounds();
            UpdateDebug();

        }
    }
    //----------------------------------------------------------------------
}
