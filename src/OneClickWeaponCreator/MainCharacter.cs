/*
 * Drives one Unity shooter character, either player-controlled or a NavMesh bot: its weapons,
 * aiming, camera effects, health and death, bullet time and, when a ThirdPersonCharacter child
 * exists, a two-layer Animator body. Load builds everything once: child lookups, tremor and recoil
 * splines, weapon instances, pooled bullets, grenades and missiles, and an optional NavMeshAgent.
 * UpdateExtended then runs a fixed per-frame pipeline: AI targeting, input, the weapon state
 * machine, mesh sway, lights, death camera, recoil, third-person animation, timers and fall
 * checks. Every started instance joins the static MainCharacterList, which bots scan for targets,
 * and the non-AI instance claims the static Singleton. A shot starts as a held Action button or a
 * forced AI request, passes through the weapon states, and ends in pooled projectiles and the
 * selected GenericWeapon.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using RALNEVAN.Basics;
using RALNEVAN.Characters.FirstPerson;
using System.Collections.Generic;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;


namespace RALNEVAN.OneClickWeaponCreator
{
    /// <summary>
    /// Each instance keeps its own weapon, camera and AI state; only the static list and Singleton
    /// are shared between characters.
    /// </summary>
    public class MainCharacter : GenericMainCharacter
    {
    	//-------------------------------------------------------------
		// VISIBLE VARIABLES
		//-------------------------------------------------------------
        public static MainCharacter Singleton = null;
        /// <summary>
        /// Registry of every started, not yet destroyed character: Start adds to it and OnDestroy
        /// removes. UpdateAI scans it for targets, so the scan must filter out the inactive and
        /// dead characters it also holds.
        /// </summary>
        public static List<MainCharacter> MainCharacterList = new List<MainCharacter>();
		/// <summary>
		/// States of the first-person weapon machine in UpdateWeaponStates: leaveWeapon lowers the
		/// mesh, takeWeapon raises it, and each weapon family has a guard (idle) and a shoot state.
		/// A change through the ChangeWeapon button, or a death, passes through leaveWeapon and
		/// takeWeapon before a guard state is reached again.
		/// </summary>
		private enum WeaponState
        {
            leaveWeapon,
            takeWeapon,
			rifle_guard,
			RifleShoot,
            
			machinegun_guard,
			machinegun_shoot,
			
            bazooka_guard,
			bazooka_shoot
        };

		public enum cMainSpineRotationType
		{
			X,
			Y,
			Z
		};

		/// <summary>
		/// quiet does nothing, attacking chases and shoots the nearest target, scared flees from
		/// it; the mode drops back to quiet only on death or when no target is found.
		/// </summary>
		private enum cAIMode
		{
			quiet,
			scared,
			attacking
		};

        //-------------------------------------------------------------
        //-- Weapon ---------------------------------------------------
        //-------------------------------------------------------------
		[HideInInspector]
		public Transform actualAITarget = null;

		/// <summary>
		/// UpdateAI switches to attacking once a target is within AIDistanceToDetectUs, and to
		/// scared at AILifeToBecomeScared or less; scared is checked second, so it wins.
		/// </summary>
		private cAIMode AIMode = cAIMode.quiet;
		/// <summary>
		/// Bot ranges in world units, compared with the flat distance to the target. With these
		/// defaults a bot runs from 13 down to 9, walks from 9 down to 5.5, stops closer than that,
		/// and may shoot under 6.
		/// </summary>
		public float AIDistanceToDetectUs = 13;
        public float AIDistanceToRun = 9;
        public float AIDistanceToShootUs = 6;
        public float AIStoppingDistance = 5;
        public float AIBaseOffset = 1;
        public float AIWalkingSpeed = 2;
        public float AIRunningSpeed = 4;
        public float AIRotationSpeed = 2;
        public float AIDispersionHandicap = 1;
        public float AILifeToBecomeScared = 25;
        private UnityEngine.AI.NavMeshAgent AIAgent;

        public List<GenericWeapon> weaponPrefabList = new List<GenericWeapon>();
        private List<GenericWeapon> weaponList = new List<GenericWeapon>();

        public Transform MainSpine = null;
		public float spineFixForForward = 0;
        public float spineFixForRunning = 0;
        public float spineFixForLateral = 0;

        public bool enableGyroscopeToMoveCamera = false;
        public bool automaticForwardMovement = false;
        public bool automaticShootOnEnemies = false;
        public bool autoReloadSceneOnDead = false;
        public bool cursorEnabledInEditorMode = false;
        public bool useNewAimSystem = false;

        /// <summary>
        /// Angle window in degrees for the bot's shot test in UpdateAI; the lower bound of 150 is
        /// the one that limits it.
        /// </summary>
        private Vector2 targetAngles = new Vector2( 150, 190 );

        //-------------------------------------------------------------
        //-- Basics ---------------------------------------------------
        //-------------------------------------------------------------
        private GameObject misilsContainer = null;
        private GameObject FirstPersonCamera;
        private Transform PlayerContainer;
        private Transform PlayerAim;
        private GameObject MainMesh;
        private GameObject CharacterRigidBody;
        
        /// <summary>
        /// Rest local positions captured in FindSomeImportantObjects; tremor and aim offsets are
        /// added to them each frame instead of piling up on the current position.
        /// </summary>
        private Vector3 PlayerContainerBasePosition;
        private Vector3 PlayerAimOriginalLocalPosition;

        //CREATE ON INITIAL FUNCTION
        private float life = 100;
        /// <summary>
        /// Hit cooldown: ReceiveAttack drops damage while this is above zero and sets it to 0.5
        /// seconds after each accepted hit.
        /// </summary>
        private float timerBetweenReceivedAttacks = 0;
        private bool deadState = false;
        /// <summary>
        /// Repositioning lock in seconds: ReposionatePlayerToBase refuses while this is zero or
        /// above. The initial value and RepositionatePlayerDisabledThisFrame both set it to 1,
        /// which blocks a teleport for about one second after start or after each call.
        /// </summary>
        private float repositionatePlayerDisabledThisFrameCounter = 1;

        /// <summary>
        /// Goes negative between shots; only its sign is read.
        /// </summary>
        private float lastTimeShootCounter;

        private GenericSplineFunction cameraTremorSpline = null;

        private float cameraYOffset = 0;    //a 0 -1.61
        private float cameraRotation = 0;   //a 0 90

        private float tremorMultiplier = 0.1f;

        private Vector3 cameraBasePosition = Vector3.zero;

        /// <summary>
        /// Roll direction of the death camera, +1 or -1, picked in GoToDeadState.
        /// </summary>
        private int cameraRotationSign = 1;

        //------------------------------------------------

        private object Playerco = null;

        //-------------------------------------------------------------
        //-- Aim ------------------------------------------------------
        //-------------------------------------------------------------
        public bool enableManualJoystickToMoveCamera = true;
        public bool enableManualJoystickToMoveCharacter = true;

        public float timeBeforeAutoReloadSceneOnDead = 4;
        public float defaultFov = 40;
        private float aimSpeed = 200;
        private bool aimEnabled = false;
        private float timeBetweenAims = 0;
        private float timeBeforeChangeAim = 0;
		/// <summary>
		/// Depth-of-field component found on the camera by type name; while it is null, aiming
		/// skips toggling it.
		/// </summary>
		private MonoBehaviour depthOfFieldScatter = null;

		/// <summary>
		/// Legacy clip names are built as prefix + family + suffix, for example "Weapon_" + "Rifle"
		/// + "Guard" gives "Weapon_RifleGuard". "Weapon_All" is the fallback clip while the weapon
		/// is lowered or the camera is displaced.
		/// </summary>
		private const string MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX = "Weapon_";
		private const string MAIN_CHARACTER_WEAPONS_ANIMATION_ALL = "Weapon_All";
		private const string GUARD_ANIMATION_SUFIX = "Guard";
		private const string SHOOT_ANIMATION_SUFIX = "Shoot";

        //-------------------------------------------------------------
        //-- Main Mesh Movement----------------------------------------
        //-------------------------------------------------------------
        private Quaternion mainMeshBaseRotation = Quaternion.identity;
        /// <summary>
        /// Current sway in Euler degrees and the sway requested this frame: input handlers write
        /// the target, and UpdateMainMeshLocalPosition eases toward it and clears it.
        /// </summary>
        private Vector3 mainMeshActualRotation = Vector3.zero;
        private Vector3 mainMeshTargetRotation = Vector3.zero;

        //------------------------------------------------
        //-- Weapon selection  ---------------------------
        //------------------------------------------------

        private bool haveToGoToGuardState = false;

        /// <summary>
        /// Set by OnEnable so the next UpdateWeaponStates plays Weapon_All once instead of a weapon
        /// clip.
        /// </summary>
        private bool justEnabled = false;

        //-------------------------------------------------------------
        //-- Main Mesh Rotations --------------------------------------
        //-------------------------------------------------------------
        public bool weapongLightShadowsEnabled = false;
		private Light WeapongLight;
		/// <summary>
		/// Seconds the muzzle light stays lit. ShowLight sets it, and UpdateLights switches the
		/// light off once it falls to zero or below.
		/// </summary>
		private float lightShowingCounter = 0;
		public float weaponLightIntensityMultiplier = 1;

        private float baseWeapongLightIntensity = 1;

        /// <summary>
        /// Seconds spent airborne while alive. Above timeNotGroundedBeforeDie (2 seconds)
        /// GetFalling reports true, and landing in that state is lethal in UpdateProtections.
        /// </summary>
        private float notGroundedCounter = 0;
        private float timeNotGroundedBeforeDie = 2;

        //-------------------------------------------------------------
        //-- Shooting on enemies --------------------------
        //-------------------------------------------------------------
        
        private bool AIM_ALLOWED = true;

		//------------------------------------------------
		//-- Sounds --------------
		//------------------------------------------------    
		public List<AudioClip> HitReceivedSoundList = new List<AudioClip>();
        public AudioClip sound_weDead = null;



		/// <summary>
		/// Clip family and Guard or Shoot suffix; together they select the legacy clip and, in
		/// first person, which weapon base mesh EnableOrDisableRenderers shows.
		/// </summary>
		private string actualAnimationName = "Rifle";
		private string actionSufix = GUARD_ANIMATION_SUFIX;

		/// <summary>
		/// One-frame shot request from UpdateAI or ForceShoot; UpdateWeaponStates reads it as its
		/// initial shoot flag and clears it every frame.
		/// </summary>
		private bool forceShootThisFrame = false;

        /// <summary>
        /// Starts in takeWeapon, so the first frames raise the weapon into view before a guard
        /// state begins.
        /// </summary>
        private WeaponState weaponState = WeaponState.takeWeapon;
        private float weaponOffsetPositionY = -4; //Take out the weapon overcamera, en local position    
        
        //------------------------------------------------
        //-- Third Person addond ------------
        //------------------------------------------------  
        public cMainSpineRotationType MainSpineRotationType = cMainSpineRotationType.Z;
		/// <summary>
		/// Extra spine rotation applied after animation; each frame only the component chosen by
		/// MainSpineRotationType is rewritten from the camera pitch.
		/// </summary>
		private Vector3 MainSpineRotation = Vector3.zero;

		private Quaternion MainSpineOriginalRotation;

		private Transform ThirdPersonCharacter, ThirdPersonCharacterModel;
		private Animator thirdPersonAnimator;

		private float transitionDuration = 0.1f;
		private float normalizedTime = 1;

		private bool alwaysPlayAnimations = false;

		private float animationSpeed = 1;

		/// <summary>
		/// Frames of forced AlwaysAnimate that HandleCulling grants a dead, off-screen model.
		/// </summary>
		private int cullingProtectionCounter = 4;
		private bool doingAnAttack = false, receivingShoot = false;
		private int strikeAnimationIndex;

		private string
			ANIMATION_ATTACK_1 = "Attack_1", ANIMATION_ATTACK_2 = "Attack_2", ANIMATION_ATTACK_3 = "Attack_3",
			ANIMATION_RECEIVING_HIT = "ReceiveHit", ANIMATION_IDLE_NORMAL = "IdleNormal",
			ANIMATION_WALKING_FORWARD_NORMAL = "WalkForwardNormal", ANIMATION_WALKING_BACKWARD_NORMAL = "WalkBackwardNormal",
			ANIMATION_WALKING_LEFT_NORMAL = "WalkStrafeLeft", ANIMATION_WALKING_RIGHT_NORMAL = "WalkStrafeRight",
			ANIMATION_RUNNING_FORWARD_NORMAL = "RunForwardNormal", ANIMATION_PISTOL_ARMED = "PistolArmed",
			ANIMATION_RIFLE_ARMED = "RifleArmed", ANIMATION_BAZOOKA_ARMED = "BazookaArmed", ANIMATION_FALLING = "Falling";
		/// <summary>
		/// Animator layer indices: 0 holds the legs (movement clips), 1 the upper body (weapon, hit
		/// and attack clips).
		/// </summary>
		private const int
			DOWN_PART_LAYER = 0,
			UP_PART_LAYER = 1;

		private string
			downPartAnimationName,
			upPartAnimationName;

		private bool actorAlwaysVissibleRenderer = false;
        //------------------------------------------------
        //-- Misils and other ------------------
        //------------------------------------------------
        public GameObject genericMisil;
		public GameObject genericBullet;
		public GameObject genericGrenade;

        /// <summary>
        /// Lets ShootPhyMisil run only once per trigger, although the launch phase of bazooka_shoot
        /// spans many frames.
        /// </summary>
        private bool misilHasToBeShooted = true;
        private List<GameObject> misilList = new List<GameObject>();

		const string RIFLE_NAME = "Rifle", MACHINEGUN_NAME = "Machinegun", BAZOOKA_NAME = "Bazooka";

        private GameObject WeaponBase_Rifle, WeaponBase_BasicGun, WeaponBase_ShotGun, WeaponBase_MachineGun, WeaponBase_Bazooka, Bullet, FlashOne, MeshToTexturize;
        /// <summary>
        /// Index into weaponList, wrapping to 0 after the last weapon when cycling.
        /// </summary>
        public int selectedWeapon = 0;

        /// <summary>
        /// Seconds spent in bazooka_shoot; the state ends after 0.8.
        /// </summary>
        private float counterShootingBazooka = 0;
        
        private float timerBetweenWeaponChange = 0;

        //To movement
        private float weaponBasePositionY;
        private Vector3 WeaponPosition;

        /// <summary>
        /// Seconds since the last bullet or grenade. Each shot resets it to zero, it grows only
        /// while a shoot state holds the trigger, and it is compared with the weapon's
        /// ShootMinTime.
        /// </summary>
        private float counterBetweenShoots = 0;

        private float counterBeforeShotingMisil = 0;

        private GenericSplineFunction splineForRecoilPosition = null;
        private GenericSplineFunction splineForRecoilRotation = null;

        //------------------------------------------------
        //-- Phy Bullets ----------------
        //------------------------------------------------
        private List<GenericPhyBullet> phyBulletList = new List<GenericPhyBullet>();

        /// <summary>
        /// Round-robin cursor into the bullet pool; it wraps to zero at the pool size, so the
        /// oldest bullet is reused.
        /// </summary>
        private int actualPhyBulletIndex = 0;

        /// <summary>
        /// Makes Load run its setup once only, whether Start calls it or another caller does first.
        /// </summary>
        private bool needsToBeLoaded = true;

        //-------------------------------------------------------------
        //-- Phy Grenades ---------------------------------------------
        //------------------------------------------------------------- 
        private List<GenericPhyGrenade> phyGrenadeList = new List<GenericPhyGrenade>();

        private int actualPhyGrenadeIndex = 0;

        //------------------------------------------------
        //-- Bullet Time ---------------------------------------
        //------------------------------------------------
        private bool bulletTimeEnabled = false;

        /// <summary>
        /// Bullet-time meter from 0 to 100: drained while active, refilled after a delay by
        /// HandleBulletTime.
        /// </summary>
        private float bulletTimePower = 100;
        /// <summary>
        /// Delay in seconds before the meter starts to refill; reset to 9 on every frame bullet
        /// time is active.
        /// </summary>
        private float timeBeforeReloadingBulletTime = 9;

        //------------------------------------------------
        //-- Lights -------------------------------------
        //------------------------------------------------
        private Light spotlight = null;


        //------------------------------------------------
        //-- Texturing ---------
        //------------------------------------------------
        public Texture mainTexture = null;
        public Texture secondaryTexture = null;


        //------------------------------------------------
        //-- Animations ------------------
        //------------------------------------------------
        private Animation meshAnimation = null;
        private RALNEVANFirstPersonController actualRALNEVANFirstPersonController = null;
        private CharacterController actualCharacterController = null;
        

        /// <summary>
        /// Spawn pose captured at Load and restored by ReposionatePlayerToBase.
        /// </summary>
        private Vector3 basePosition = Vector3.zero;
        private Quaternion baseRotation = Quaternion.identity;

		/// <summary>
		/// Valid only after Load has found the CharacterRigidBody child.
		/// </summary>
		public Collider CharacterRigidBodyCollider
        {
            get
            {
                return CharacterRigidBody.GetComponent<Collider>();
            }
        }

        /// <summary>
        /// Turns this character into a NavMesh bot when AIEnabled: its first-person camera is
        /// switched off, any NavMeshObstacle on the object is disabled, and a NavMeshAgent is added
        /// and configured. It must run after FindSomeImportantObjects, which finds the camera.
        /// </summary>
        private void LoadAI()
		{
			if( AIEnabled )
			{
				FirstPersonCamera.gameObject.SetActive( false );
                if( GetComponent<NavMeshObstacle>() ) GetComponent<NavMeshObstacle>().enabled = false;

				// The agent is added at load time, so AIAgent stays null for player characters. AI
				// code reaches it only after checking AIEnabled or the agent itself.
				AIAgent = gameObject.AddComponent<NavMeshAgent>();
				AIAgent.stoppingDistance = AIStoppingDistance ;
				AIAgent.baseOffset = AIBaseOffset;
			}
		}
        /// <summary>
        /// Per-frame bot logic: picks the nearest valid target from MainCharacterList, updates the
        /// mode, steers the NavMeshAgent, and raises forceShootThisFrame for UpdateWeaponStates to
        /// consume later in the same frame. Partners hunt enemies; enemies hunt anything that is
        /// not an enemy, including the player.
        /// </summary>
        private void UpdateAI()
		{
			if( AIEnabled )
			{
				if( GetDeadState() )
				{
					// A dead bot drops to quiet, but the rest still runs while its agent stays
					// enabled. In third person UpdateThirdPersonCamera disables the agent on
					// death, which skips the block below.
					AIMode = cAIMode.quiet;
				}

                if( AIAgent.isActiveAndEnabled )
				{
                    // Cleared every frame, so a target that died, was deactivated or fell out of
                    // the search leaves the bot without a target.
                    actualAITarget = null;

					switch( AIType )
					{
						case cAIType.noAI:
						break;
						case cAIType.partner:

						// Start value for the nearest-distance search; partners never pick
						// candidates farther than 999999 units.
						float minDistanceP = 999999;
						for( int i = 0; i < MainCharacterList.Count; i++ )
						{
							// Only living, active enemies qualify; a partner is not an enemy, so
							// it never picks itself.
							if( MainCharacterList[i].gameObject.activeSelf && !MainCharacterList[i].GetDeadState() && MainCharacterList[i].AIType == cAIType.enemy )
							{
								float dist = Vector3.Distance( transform.position, MainCharacterList[i].transform.position );

								if( dist < minDistanceP )
								{
									minDistanceP = dist;
									actualAITarget = MainCharacterList[i].transform;
								}
							}
						}
						break;
						case cAIType.enemy:
						// Enemies ignore candidates farther than 9999 units.
						float minDistanceE = 9999;
						for( int i = 0; i < MainCharacterList.Count; i++ )
						{
							// Any living, active non-enemy qualifies, so enemies target both the
							// player (noAI) and partners, and never themselves.
							if( MainCharacterList[i].gameObject.activeSelf && !MainCharacterList[i].GetDeadState() && MainCharacterList[i].AIType != cAIType.enemy )
							{
								float dist = Vector3.Distance( transform.position, MainCharacterList[i].transform.position );

								if( dist < minDistanceE )
								{
									minDistanceE = dist;
									actualAITarget = MainCharacterList[i].transform;
								}
							}
						}
						break;
					}

                    if( actualAITarget )
					{
                        //Get Angle
                        Vector3 actualTarget = actualAITarget.position;
                        // Flattening the target to this bot's height makes distances and the look
                        // rotation purely horizontal, so height differences neither change the
                        // ranges nor tilt the body.
                        actualTarget.y = transform.position.y;

                        //Direction
                        float dist = Vector3.Distance( actualTarget, transform.position );

                        // Detection only promotes to attacking; leaving the range does not demote,
                        // so a bot keeps chasing once it has seen a target.
                        if( dist < AIDistanceToDetectUs )
                        {
                            AIMode = cAIMode.attacking;
                        }

						// Checked after detection, so a wounded bot flees even from a close
						// target; with the default 25, a bot at 20 life runs away.
						if( life <= AILifeToBecomeScared )
						{
							AIMode = cAIMode.scared;
						}

                        switch( AIMode )
						{
							case cAIMode.quiet:

							break;
							case cAIMode.scared:
							AIAgent.speed = AIRunningSpeed;

							// Unit vector from the target to the bot. The destination is 100 units
							// from the target along that line, past the bot, so a bot 10 units
							// away is sent about 90 units further off.
							Vector3 direction = ( transform.position - actualTarget ).normalized;

							AIAgent.SetDestination( actualTarget + direction * 100 );
							AIAgent.updateRotation = true;
							AIAgent.Resume();
							break;
							case cAIMode.attacking:

							//Attack?
							if( dist < AIDistanceToShootUs )
                            {
                                // Vector3.Angle gives 0 to 180, and 180 means forward points
                                // straight at the target, so the window reads "turned less than 30
                                // degrees away". Example: turned 20 degrees away gives 160, which
                                // fires.
                                float angleWithTarget = Vector3.Angle( transform.forward, transform.position - actualTarget );

                                if( angleWithTarget > targetAngles.x && angleWithTarget < targetAngles.y )
                                {
                                    forceShootThisFrame = true;
                                }
                            }

                            //Run to target
                            if( dist >= AIDistanceToRun )
                            {
                                // Speed bands: at or beyond AIDistanceToRun it runs; otherwise it
                                // walks while at least half a unit beyond the stopping distance,
                                // else halts. With the defaults, 10 runs, 7 walks and 5.2 stops.
                                AIAgent.speed = AIRunningSpeed;
                            }
                            else
                            {
                                if( dist - 0.5f >= AIStoppingDistance )
                                {
                                    AIAgent.speed = AIWalkingSpeed;
                                }
                                else
                                {
                                    // Stopping zeroes speed and velocity and drops the path so the
                                    // bot halts at once; SetDestination below still sets a path,
                                    // but at speed zero the agent does not advance.
                                    AIAgent.speed = 0;
                                    AIAgent.velocity = Vector3.zero;
                                    AIAgent.ResetPath();
                                }
                            }
                        
                            AIAgent.SetDestination( actualTarget );
                            // Agent rotation is off while attacking, so the manual Slerp below
                            // keeps the bot facing the target even when stopped; while fleeing the
                            // agent turns the bot itself.
                            AIAgent.updateRotation = false;
                            AIAgent.Resume();

                            // Eases toward the target by AIRotationSpeed * deltaTime per frame;
                            // with speed 2 at 60 fps each frame covers about 3% of the remaining
                            // angle.
                            Quaternion look = Quaternion.LookRotation( ( actualTarget - transform.position ) );
                            transform.rotation = Quaternion.Slerp( transform.rotation, look, AIRotationSpeed * Time.deltaTime );

                            break;
						}

                    }
					else
					{
						// With no target left, a bot that is not quiet is reset to quiet and
						// halted once; a quiet bot is left as it is.
						if( AIMode != cAIMode.quiet )
						{
							AIMode = cAIMode.quiet;
							AIAgent.speed = 0;
							AIAgent.velocity = Vector3.zero;
							AIAgent.ResetPath();
						}
					}
                }
			}
		}

        private void OnCollisionEnter( Collision col )
        {
        }
        /// <summary>
        /// True for two seconds after the last shot: every shooting method sets
        /// lastTimeShootCounter to 2, and UpdateTimers counts it down.
        /// </summary>
        public override bool GetHaveRecenltyShooteed()
        {
            return lastTimeShootCounter > 0;
        }

        /// <summary>
        /// Both overloads report false when the mesh has no legacy Animation component, so the
        /// shooting gates that wait for a clip treat a missing component as idle.
        /// </summary>
        private bool GetMeshAnimationPlaying()
        {
            if( meshAnimation )
            {
                return meshAnimation.isPlaying;
            }

            return false;
        }
        private bool GetMeshAnimationPlaying( string animationName )
		{
			if( meshAnimation )
			{
				return meshAnimation.IsPlaying( animationName );
			}

			return false;
		}

        /// <summary>
        /// Runs every frame, so cursor changes made elsewhere are overwritten: locked and hidden by
        /// default, free and visible when cursorEnabledInEditorMode is set.
        /// </summary>
        private void HandleCursor()
        {
            if( cursorEnabledInEditorMode )
            {
                if( !Cursor.visible ) Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                if( Cursor.visible ) Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
        }

        /// <summary>
        /// Re-arms the one-second repositioning lock checked by ReposionatePlayerToBase.
        /// </summary>
        public void RepositionatePlayerDisabledThisFrame()
        {
            repositionatePlayerDisabledThisFrameCounter = 1;
        }

        private void OnEnable()
        {
            justEnabled = true;
        }
        /// <summary>
        /// Teleports back to the spawn pose captured in Load unless the lock counter is still zero
        /// or above; the log line is written even when the move is refused.
        /// </summary>
        public void ReposionatePlayerToBase( string zone )
        {
            Debug.Log( "ReposionatePlayerToBase in " + zone );

            if( repositionatePlayerDisabledThisFrameCounter >= 0 )
            {
                return;
            }

            transform.position = basePosition;
            transform.rotation = baseRotation;
            

            BasicFunctions.ShowBasicMessage("REPOSIONATED!", 2);
        }

        //-------------------------------------------------------------
        //-- Basics Functions -----------------------------------------
        //-------------------------------------------------------------
        private void CreateContainers()
        {
            misilsContainer = new GameObject("_MISILS");
        }

        public void UpdateTimers()
        {
            // Clamping before the subtraction keeps the cooldown at most one frame's deltaTime
            // below zero, which still passes ReceiveAttack's <= 0 test.
            if( timerBetweenReceivedAttacks <= 0 )
            {
                timerBetweenReceivedAttacks = 0;
            }

            timerBetweenReceivedAttacks -= Time.deltaTime;

            // These two counters are not clamped and keep falling; only their sign is read
            // elsewhere.
            repositionatePlayerDisabledThisFrameCounter -= Time.deltaTime;

            lastTimeShootCounter -= Time.deltaTime;


        }

        public GameObject GetCharacterRigidBodyObject()
        {
            return CharacterRigidBody;
        }

        /// <summary>
        /// The weapon-type queries all read weaponList[selectedWeapon], so they need CreateWeapons
        /// to have produced at least one weapon.
        /// </summary>
        private bool GetBasicGunSelected()
        {
            return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.basicGun;
        }
        private bool GetShotGunSelected()
        {
            return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.shotgun;
        }
        private bool GetGrenadeLauncherSelected()
        {
            return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.grenadeLauncher;
        }
        private bool GetNoWeaponSelected()
        {
            return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.noWeapon;
        }
        private bool GetBazookaSelected()
        {
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.bazooka;
        }
		private bool GetRifleSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.rifle;
		}
		private bool GetMachineGunSelected()
		{
			return weaponList[selectedWeapon].weaponType == GenericWeapon.WeaponType.machinegun;
		}

        /// <summary>
        /// Makes the visible weapon meshes match the selection. In third person the selected type
        /// alone chooses the WeaponBase to show. In first person the clip family
        /// (actualAnimationName) chooses, so during a lower and raise the old mesh stays until
        /// GoToActualGuardAnimation switches the name.
        /// </summary>
        private void EnableOrDisableRenderers()
        {
			// The first-person weapon mesh hides on death and for the noWeapon type.
			MainMesh.SetActive( !GetDeadState() && GetActualWeaponIsAWeapon() );

			if( ThirdPersonCharacter )
			{
				WeaponBase_Rifle.gameObject.SetActive( GetRifleSelected() || GetGrenadeLauncherSelected() );
				WeaponBase_MachineGun.gameObject.SetActive( GetMachineGunSelected() );
				WeaponBase_Bazooka.gameObject.SetActive( GetBazookaSelected() );
				WeaponBase_BasicGun.gameObject.SetActive( GetBasicGunSelected() );
				WeaponBase_ShotGun.gameObject.SetActive( GetShotGunSelected() );
			}
			else
			{
				WeaponBase_Rifle.gameObject.SetActive( actualAnimationName == RIFLE_NAME && !GetBasicGunSelected() && !GetShotGunSelected() );
				WeaponBase_MachineGun.gameObject.SetActive( actualAnimationName == MACHINEGUN_NAME );
				WeaponBase_Bazooka.gameObject.SetActive( actualAnimationName == BAZOOKA_NAME );
				WeaponBase_BasicGun.gameObject.SetActive( actualAnimationName == RIFLE_NAME && GetBasicGunSelected() );
				WeaponBase_ShotGun.gameObject.SetActive( actualAnimationName == RIFLE_NAME && GetShotGunSelected() );
			}

            // Only the instantiated GenericWeapon at selectedWeapon stays active.
            for( int i = 0; i < weaponList.Count; i++ )
            {
                weaponList[i].gameObject.SetActive( selectedWeapon == i );
            }


            // The Bullet child shows only for the first-person rifle proper, not for the basic gun
            // or shotgun that share the rifle clips; FlashOne also hides for those two.
            Bullet.gameObject.SetActive( actualAnimationName == RIFLE_NAME && !GetBasicGunSelected() && !GetShotGunSelected() && !ThirdPersonCharacter );
            FlashOne.gameObject.SetActive( !GetBasicGunSelected() && !GetShotGunSelected() );

            // The basic gun puts secondaryTexture on the shared mesh; every other type uses
            // mainTexture.
            if( !GetBasicGunSelected() )
            {
                MeshToTexturize.GetComponent<Renderer>().material.mainTexture = mainTexture;
            }
            else
            {
                MeshToTexturize.GetComponent<Renderer>().material.mainTexture = secondaryTexture;
            }

            // MeshToTexturize is hidden whenever the machine-gun base is shown.
            MeshToTexturize.GetComponent<Renderer>().enabled = !WeaponBase_MachineGun.gameObject.activeSelf;
        }

		/// <summary>
		/// Builds the weapon mesh pose each frame from WeaponPosition (moved by the leave and take
		/// states) plus the recoil position spline, and from sway plus recoil rotation on top of
		/// the rest rotation.
		/// </summary>
		private void UpdateMainMeshLocalPosition()
		{
			//the sway asked by the movement this frame fades back to rest
			mainMeshActualRotation = Vector3.Lerp( mainMeshActualRotation, mainMeshTargetRotation, 5 * Time.deltaTime );
			// HandleMainMeshMovement runs before this in UpdateExtended, so its request is applied
			// in the same frame it is made.
			mainMeshTargetRotation = Vector3.zero;

			// Example: at the recoil spline's (0, 0, -0.16) point, the mesh sits 0.16 units back
			// along local z from WeaponPosition.
			MainMesh.transform.localPosition = WeaponPosition + splineForRecoilPosition.GetActualPoint();
			MainMesh.transform.localRotation = mainMeshBaseRotation * Quaternion.Euler( mainMeshActualRotation + splineForRecoilRotation.GetActualPoint() );
		}

        /// <summary>
        /// Turns off shadow casting for every renderer under src, recursing through children;
        /// skipped for third-person characters, so their bodies and weapons keep casting shadows.
        /// </summary>
        private void DisableAllShadows( Transform src )
        {
			if( ThirdPersonCharacter )
			{
				return;
			}

            if( src.GetComponent<Renderer>() )
            {
                src.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }

            foreach( Transform child in src )
            {
                // Looks the child up again by name under src before recursing into it.
                Transform t = src.Find( child.name );
                if( t )
                {
                    DisableAllShadows( child );
                }
            }
            
        }

        //-------------------------------------------------------------
        //-- Damage and Life ------------------------------------------ 
        //------------------------------------------------------------- 
        
        public float GetLife()
        {
            return life;
        }
        /// <summary>
        /// Sets life directly, with no clamp and no death check; setting 0 here does not enter the
        /// dead state, unlike ReceiveAttack.
        /// </summary>
        public void SetLife( float l )
        {
            life = l;
        }
        /// <summary>
        /// Heals and caps at 100, so 85 + 30 gives 100. Life rises even while dead; only Resurrect
        /// leaves the dead state.
        /// </summary>
        public void AddLife( float l )
        {
            BasicFunctions.ShowBasicMessage("LIFE RESTORED!", 2);
            life += l;

            if( life >= 100 )
            {
                life = 100;
            }
        }

        /// <summary>
        /// Builds three reusable curves: camera tremor, recoil position and recoil rotation.
        /// ForceEnd puts each in its finished state, so nothing plays until Restart and the recoil
        /// gates that wait for EndState start open.
        /// </summary>
        private void CreateCameraAndOthersSpline()
        {
            cameraTremorSpline = new GenericSplineFunction();

            cameraTremorSpline.AddPoint( new Vector3( 0, 0, 0 ) );
            cameraTremorSpline.AddPoint( new Vector3( 0, -1, -1 ) );
            cameraTremorSpline.AddPoint( new Vector3( 0, -0.5f, 1 ) );
            cameraTremorSpline.AddPoint( new Vector3( 0, 0, 0 ), true );
            cameraTremorSpline.ForceEnd();

            //---

            splineForRecoilPosition = new GenericSplineFunction();

            splineForRecoilPosition.AddPoint( new Vector3( 0, 0, 0 ) );
            splineForRecoilPosition.AddPoint( new Vector3( 0, 0, -0.16f ) );
            splineForRecoilPosition.AddPoint( new Vector3( 0, 0, 0 ), true );
            splineForRecoilPosition.ForceEnd();

            //---

            splineForRecoilRotation = new GenericSplineFunction();

            // All rotation points are zero, so the recoil rotation offset is zero; the curve must
            // still reach its end before the rifle's recoil gate reopens.
            splineForRecoilRotation.AddPoint( new Vector3( 0, 0, 0 ) );
            splineForRecoilRotation.AddPoint( new Vector3( 0, 0, 0 ) );
            splineForRecoilRotation.AddPoint( new Vector3( 0, 0, 0 ), true );
            splineForRecoilRotation.ForceEnd();
        }
        private void GenerateNewTremor()
        {
            cameraTremorSpline.Restart();
        }
        /// <summary>
        /// Applies damage only while alive and outside the 0.5-second cooldown; hits inside the
        /// cooldown are dropped, not queued. It plays a random hit sound, and for the player only
        /// it restarts the camera tremor and notifies the HUD. It flags the third-person hit clip
        /// and enters the dead state at zero life.
        /// </summary>
        public void ReceiveAttack( float damage, string zone )
        {
			if( !GetDeadState() )
            {
				if( timerBetweenReceivedAttacks <= 0 )
				{
					int numberOfSounds = HitReceivedSoundList.Count;
					// The integer Random.Range excludes its upper bound, giving 0..count-1; with
					// an empty list no sound plays.
					int soundIndex = Random.Range( 0, numberOfSounds );

					if( numberOfSounds > 0 )
					{
						RALNEVAN.Basics.BasicFunctions.PlaySound( FirstPersonCamera.GetComponent<AudioSource>(), HitReceivedSoundList[soundIndex] );
					}
                    
                    if( !AIEnabled )
					{
						GenerateNewTremor();
					}

                    receivingShoot = true;

                    if(!AIEnabled && MainHUD.Singleton)
                    {
                        MainHUD.Singleton.NewStrike();
                    }

                    // Example: two 30-damage hits 0.3 seconds apart, from life 100, leave 70, not
                    // 40.
                    timerBetweenReceivedAttacks = 0.5f;
                    life -= damage;

                    if( life <= 0 )
                    {
                        life = 0;
                        GoToDeadState( "ReceiveAttack in " + zone );
                    }
                }
                
            }
        }
		/// <summary>
		/// Restores full life and re-enables the agent. The camera and weapon come back over the
		/// next frames through UpdateDead and the leave and take weapon states.
		/// </summary>
		public void Resurrect( string zone )
        {
            if( deadState )
            {
				Debug.Log("Resurrect in " + zone);
                life = 100;
				deadState = false;

				if( AIAgent ) AIAgent.enabled = true;
            }
        }
        /// <summary>
        /// Runs once per death: logs by AI type, plays the death sound, picks the camera roll
        /// direction and sends the weapon to leaveWeapon; the per-frame methods then react to
        /// deadState.
        /// </summary>
        public void GoToDeadState( string zone )
        {
            if( !deadState )
            {
				switch( AIType )
				{
					case cAIType.noAI:
					Debug.Log( "WeAreDead in " + zone + " in position " + transform.position );
					break;
					case cAIType.partner:
					Debug.Log( "Partner died " + zone + " in position " + transform.position );
					break;
					case cAIType.enemy:
					Debug.Log( "Enemy died " + zone + " in position " + transform.position );
					break;
				}
				
				RALNEVAN.Basics.BasicFunctions.PlaySound( FirstPersonCamera.GetComponent<AudioSource>(), sound_weDead, 0.4f );

                // Random.Range(0, 100) gives 0..99, so values below 50 make an even chance of
                // rolling the other way.
                cameraRotationSign = 1;

                if( Random.Range( 0, 100 ) < 50 )
                {
                    cameraRotationSign = -1;
                }
                deadState = true;       
                // In first person the weapon then stays down, because LeaveWeapon waits for the
                // camera to come back to rest, which happens only after Resurrect.
                weaponState = WeaponState.leaveWeapon;
            }
        }

        public bool GetDeadState()
        {
            return deadState;
        }

        /// <summary>
        /// Third person always reports true, whatever the death camera values. In first person the
        /// exact comparison works because UpdateDead clamps both values to exactly 0.
        /// </summary>
        private bool GetCameraInZeroPosition()
        {
            if( ThirdPersonCameraEnabled ) return true;

            return cameraYOffset == 0 && cameraRotation == 0;
        }
        /// <summary>
        /// Eases the death camera between rest and fallen: down 4 units per second to -1.61 (about
        /// 0.4 s) and rolled 160 degrees per second to 80 (0.5 s), then back at the same rates once
        /// alive.
        /// </summary>
        private void UpdateDead()
        {
            if( deadState )//++
            {
                cameraYOffset -= 4 * Time.deltaTime;

                if( cameraYOffset <= -1.61f )
                {
                    cameraYOffset = -1.61f;
                }

                cameraRotation += 160 * Time.deltaTime;

                if( cameraRotation >= 80 )
                {
                    cameraRotation = 80;
                }
            }
            else//--
            {
                cameraYOffset += 4 * Time.deltaTime;
                if( cameraYOffset >= 0 )
                {
                    cameraYOffset = 0;
                }

                cameraRotation -= 160 * Time.deltaTime;

                if( cameraRotation <= 0 )
                {
                    cameraRotation = 0;
                }
            }
        }

        //-------------------------------------------------------------
        //-- Camera Tremor , Camera Height and Sway ---------------------
        //-------------------------------------------------------------

        private void UpdateCameraAndOthers()
        {
            // ReceiveAttack restarts the tremor curve; scaled by tremorMultiplier 0.1, its (0, -1,
            // -1) point moves the player container 0.1 down and 0.1 back.
            cameraTremorSpline.UpdateUntilEnd( 10000 * Time.deltaTime );

            if( !ThirdPersonCameraEnabled )
            {
                PlayerContainer.transform.localPosition = PlayerContainerBasePosition + tremorMultiplier * cameraTremorSpline.GetActualPoint();
            }

            if( GetDeadState() )
            {
                // The death pose is rebuilt from the base values every frame while dead, so
                // nothing accumulates; the roll is about the camera's own forward axis. While
                // alive this leaves the camera transform alone.
                FirstPersonCamera.transform.localPosition = cameraBasePosition + new Vector3( 0, cameraYOffset, 0 );

                FirstPersonCamera.transform.localRotation = Quaternion.identity;

                FirstPersonCamera.transform.Rotate( new Vector3( 0, 0, cameraRotationSign * cameraRotation ), Space.Self );
            }


            //Disable some components if we are dead
            if( actualRALNEVANFirstPersonController )
            {
                // The movement controller, the character controller and the body collider object
                // are switched off while dead and on while alive, every frame.
                actualRALNEVANFirstPersonController.enabled = !deadState;
            }

            if( actualCharacterController )
            {
                actualCharacterController.enabled = !deadState;
            }

            if( CharacterRigidBody )
            {
                CharacterRigidBody.gameObject.SetActive( !deadState );
            }

            // The recoil curves advance in proportion to the weapon's RecoilSpeed; a higher value
            // ends the kick sooner and reopens RifleShoot's gate sooner.
            splineForRecoilPosition.UpdateUntilEnd( GetActualWeaponRecoilSpeed() * 4000 * Time.deltaTime );
            splineForRecoilRotation.UpdateUntilEnd( GetActualWeaponRecoilSpeed() * 4000 * Time.deltaTime );
        }

		//-------------------------------------------------------------
		//-- Debug  ---------------------------------------------------
		//------------------------------------------------------------- 
		private void UpdateDebug()
		{
		}

        

        //-------------------------------------------------------------
        //-- Main Mesh Movement  --------------------------------------
        //-------------------------------------------------------------
        private void FindSomeImportantObjects()
        {
            // Caches children by name. Each named child must exist, because the results are
            // dereferenced at once, and every later user of these fields depends on this running
            // first, which Load ensures.
            actualRALNEVANFirstPersonController = GetComponent<RALNEVANFirstPersonController>();
            actualCharacterController = GetComponent<CharacterController>();
            

            FirstPersonCamera = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "FirstPersonCamera").gameObject;
            PlayerContainer = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "PlayerContainer");
            PlayerAim = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "PlayerAim");

            //Other
            PlayerContainerBasePosition = PlayerContainer.transform.localPosition;
			// Rest positions are captured here, before any effect has moved them.
			cameraBasePosition = FirstPersonCamera.transform.localPosition;
			PlayerAimOriginalLocalPosition = PlayerAim.localPosition;

			CharacterRigidBody = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "CharacterRigidBody").gameObject;

			MainMesh = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "MainMesh").gameObject;
			meshAnimation = MainMesh.GetComponent<Animation>();
			WeaponBase_Rifle = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeaponBase_Rifle").gameObject;
			WeaponBase_BasicGun = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeaponBase_BasicGun").gameObject;
			WeaponBase_ShotGun = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeaponBase_ShotGun").gameObject;
			WeaponBase_MachineGun = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeaponBase_MachineGun").gameObject;
			WeaponBase_Bazooka = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeaponBase_Bazooka").gameObject;
			Bullet = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "Bullet").gameObject;
			FlashOne = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "FlashOne").gameObject;
			MeshToTexturize = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "MeshToTexturize").gameObject;
			WeapongLight = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "WeapongLight").GetComponent<Light>();
			// Base intensity is captured once, and UpdateLights rescales from it each frame, so
			// the multiplier never compounds.
			baseWeapongLightIntensity = WeapongLight.intensity;
			spotlight = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "Spotlight").GetComponent<Light>();

            // First depth-of-field lookup; UpdateExtended repeats it every frame until it
            // succeeds.
            TestIfPostProcessAreAsignedToCamera();
        }
		/// <summary>
		/// Records the weapon mesh's rest pose: WeaponPosition becomes the live position moved by
		/// the leave and take states, and weaponBasePositionY the height they return to.
		/// </summary>
		private void LoadMainMeshMovementHandle()
		{
			mainMeshBaseRotation = MainMesh.transform.localRotation;
			WeaponPosition = MainMesh.transform.localPosition;
			weaponBasePositionY = WeaponPosition.y;
		}

        /// <summary>
        /// Copies the inspector flags into the first-person controller every frame, so runtime
        /// changes apply on the next frame; the gyroscope is switched on each time, whatever the
        /// flag says.
        /// </summary>
        private void UpdateInputVariables()
        {
			Input.gyro.enabled = true;

            actualRALNEVANFirstPersonController.enableManualJoystickToMoveCamera = enableManualJoystickToMoveCamera;
            actualRALNEVANFirstPersonController.enableGyroscopeToMoveCamera = enableGyroscopeToMoveCamera;

            actualRALNEVANFirstPersonController.enableManualJoystickToMoveCharacter = enableManualJoystickToMoveCharacter;
			actualRALNEVANFirstPersonController.AIEnabled = AIEnabled;
            actualRALNEVANFirstPersonController.automaticForwardMovement = automaticForwardMovement;
            actualRALNEVANFirstPersonController.automaticShootOnEnemies = automaticShootOnEnemies;
        }

        /// <summary>
        /// Maps the on-screen joystick to sway targets: horizontal gives ±5 degrees of yaw,
        /// vertical ±1 degree of pitch.
        /// </summary>
        private void CatchNewJoystickActions()
        {
            if( RALNEVANNewJoystick.Singleton )
            {
                if( RALNEVANNewJoystick.Singleton.JoystickInput.x < 0 )
                {
                    mainMeshTargetRotation.y = -5;
                }

                if( RALNEVANNewJoystick.Singleton.JoystickInput.x > 0 )
                {
                    mainMeshTargetRotation.y = 5;
                }                

				if( RALNEVANNewJoystick.Singleton.JoystickInput.y > 0 )
				{
					mainMeshTargetRotation.x = 1;
				}

				if( RALNEVANNewJoystick.Singleton.JoystickInput.y < 0 )
				{
					mainMeshTargetRotation.x = -1;
				}
            }
        }

        private void HandleMainMeshMovement()
        {
            // Only a player-controlled character reads input here; the axis checks run after the
            // joystick, so the axes win when both are active.
            if( ( !AIEnabled && enableManualJoystickToMoveCharacter ) )
            {
                CatchNewJoystickActions();
				
                if( RALNEVANCrossPlatformInputManager.GetAxis( "Horizontal" ) < 0 )
                {
                    mainMeshTargetRotation.y = -5;
                }

				if( RALNEVANCrossPlatformInputManager.GetAxis( "Horizontal" ) > 0 )
                {
                    mainMeshTargetRotation.y = 5;
                }

				// The pitch sign is the reverse of the joystick's: a positive Vertical axis gives
				// -1, while a positive joystick y gives +1.
				if( RALNEVANCrossPlatformInputManager.GetAxis( "Vertical" ) < 0 )//-
				{
					mainMeshTargetRotation.x = 1;
				}

				if( RALNEVANCrossPlatformInputManager.GetAxis( "Vertical" ) > 0 )//-
				{
					mainMeshTargetRotation.x = -1;
				}
			}

            // Turns off the controller's FOV kick once the 0.5-second delay set by weapon
            // switching has passed and the camera is at rest.
            if( timeBeforeChangeAim <= 0 && GetCameraInZeroPosition() )
            {
                actualRALNEVANFirstPersonController.m_UseFovKick = false;
            }

            timeBeforeChangeAim -= Time.deltaTime;
        }

        //-------------------------------------------------------------
        //-- Weapon Selections ----------------------------------------
        //-------------------------------------------------------------    
        private void HandleWeaponSelection()
        {

            // Player only: cycles to the next weapon when ChangeWeapon is released. With three
            // weapons, index 2 becomes 3, past the last index, and wraps to 0.
            if(!AIEnabled && RALNEVANCrossPlatformInputManager.GetButtonUp( "ChangeWeapon" ) && timerBetweenWeaponChange <= 0 )
            {
                timeBeforeChangeAim = 0.5f;

                selectedWeapon++;
                if( selectedWeapon > weaponList.Count - 1 )
                {
                    selectedWeapon = 0;
                }

                // The guard states see this flag, lower the old weapon and raise the new one;
                // shooting is blocked until LeaveWeapon clears it.
                haveToGoToGuardState = true;

                BasicFunctions.ShowBasicMessage( GetSelectedWeaponName() + " SELECTED!", 2);
            }

            timerBetweenWeaponChange -= Time.deltaTime;

            if( timerBetweenWeaponChange <= 0 )
            {
                timerBetweenWeaponChange = 0;
            }
        }

        //-------------------------------------------------------------
        //-- Weapon Aim -----------------------------------------------
        //------------------------------------------------------------- 

        public bool AimEnabled
        {
			get
			{
				return aimEnabled;
			}
        }

		/// <summary>
		/// Third-person mode is on exactly when LoadThirdPersonCamera found a ThirdPersonCharacter
		/// child; the Transform converts to bool through Unity's existence check.
		/// </summary>
		public bool ThirdPersonCameraEnabled
		{
			get
			{
				return ThirdPersonCharacter;
			}
		}

        private Vector3 GetActualWeaponAimOffset()
        {
			return weaponList[selectedWeapon].aimOffset;
        }
		private Vector3 GetActualWeaponAimRotation()
		{
			return weaponList[selectedWeapon].aimRotation;
		}
        /// <summary>
        /// Toggles aim when the Aim button is released, with a 0.5-second cooldown. Every frame it
        /// moves PlayerAim by the weapon's aim offset and narrows the FOV at 200 degrees per second
        /// toward the weapon's aimFOV, or widens it back to defaultFov. Example: from 40 to an
        /// aimFOV of 20 takes 0.1 seconds.
        /// </summary>
        private void HandleWeaponAim()
        {
            bool aimHasOrderTochange = false;

            if( RALNEVANCrossPlatformInputManager.GetButtonUp( "Aim" ) )
            {
                aimHasOrderTochange = true;
            }

            if( aimHasOrderTochange && timeBetweenAims <= 0 )
            {
                // When AIM_ALLOWED is false this always gives false, so the toggle can only switch
                // aiming off.
                aimEnabled = !aimEnabled && AIM_ALLOWED;
                timeBetweenAims = 0.5f;
            }

            timeBetweenAims -= Time.deltaTime;

            if( AIM_ALLOWED )
            {
                Camera cam = FirstPersonCamera.GetComponent<Camera>();

                // Dying while aiming zooms out without clearing aimEnabled, so the zoom returns
                // after Resurrect.
                if( aimEnabled && !GetDeadState() )
                {
					//New
					Vector3 offset = GetActualWeaponAimOffset();

					// Recomputed from the original position each frame, so switching weapons while
					// aiming moves straight to the new weapon's offset.
					PlayerAim.localPosition = PlayerAimOriginalLocalPosition + offset;

                    //Fov
					cam.fieldOfView -= aimSpeed * Time.deltaTime;
                    if( cam.fieldOfView <= GetSelectedWeaponFov() )
                    {
                        cam.fieldOfView = GetSelectedWeaponFov();
                    }

                    //Depth of field
                    EnableDepthOfFieldScatterIfItsPossible( true );
                }
                else
                {
					PlayerAim.localPosition = PlayerAimOriginalLocalPosition;

                    //Fov
                    cam.fieldOfView += aimSpeed * Time.deltaTime;
                    if( cam.fieldOfView >= defaultFov )
                    {
                        cam.fieldOfView = defaultFov;
                    }

                    EnableDepthOfFieldScatterIfItsPossible( false );
                }
                
            }

        }

		/// <summary>
		/// Finds the effect by its type name string, so this code needs no compile-time reference
		/// to it; once found it is kept.
		/// </summary>
		private void TestIfPostProcessAreAsignedToCamera()
		{
			if( !depthOfFieldScatter )
			{
				depthOfFieldScatter = FirstPersonCamera.GetComponent( "DepthOfField" ) as MonoBehaviour;
			}
		}
		private void EnableDepthOfFieldScatterIfItsPossible(bool e)
		{
			if( depthOfFieldScatter != null )
			{
				depthOfFieldScatter.enabled = e;
			}
		}

        /// <summary>
        /// Muzzle-flash timer; every shot calls this with 0.05 seconds.
        /// </summary>
        private void ShowLight( float time )
        {
			lightShowingCounter = time;
		}
        private void UpdateLights()
        {
            // Enable state, intensity and shadow mode are reapplied every frame, so inspector
            // changes show at once.
            WeapongLight.enabled = lightShowingCounter > 0;
            WeapongLight.intensity = baseWeapongLightIntensity * weaponLightIntensityMultiplier;
            WeapongLight.shadows = weapongLightShadowsEnabled ? LightShadows.Hard : LightShadows.None;

            lightShowingCounter -= Time.deltaTime;
        }
        

        //-------------------------------------------------------------
        //-- Protections ---------------
        //------------------------------------------------------------- 
        private void LoadProtections()
        {
			// Applies the scene's night flag to the spotlight at load; HandleSpotlight repeats
			// this every frame.
			if( GenericSceneConfiguration.Singleton )
			{
				SetSpotLightState( GenericSceneConfiguration.Singleton.NightScene );
			}
        }

		/// <summary>
		/// Makes this character the Singleton unless it is AI-driven, and resets the controller's
		/// look rotations.
		/// </summary>
		public void ChangeCharacter()
		{
			if( !AIEnabled )
			{
				Singleton = this;
			}

            actualRALNEVANFirstPersonController.RestartRotations();
		}

		//-------------------------------------------------------------
		//-- Protections ----------------------------------------------
		//------------------------------------------------------------- 
		private bool GetFalling()
		{
			return notGroundedCounter > timeNotGroundedBeforeDie;
		}
        /// <summary>
        /// Keeps Singleton on this player every frame and enforces the fall rule: more than 2
        /// seconds airborne followed by a landing deals 100000 damage, which kills from full life.
        /// With several non-AI characters, the last one updated in a frame holds Singleton.
        /// </summary>
        private void UpdateProtections()
        {
			if( !AIEnabled )
			{
				Singleton = this;
			}

			//Ground
			if( !GetDeadState() )
			{
				if( actualRALNEVANFirstPersonController.IsGrounded )
				{
					if( GetFalling() )
					{
						timerBetweenReceivedAttacks = 0; //a lethal fall is not skipped by a hit just taken
						ReceiveAttack( 100000, "UpdateProtections" );
					}

                    // Landing after a shorter fall only resets the airborne counter.
                    notGroundedCounter = 0;
				}
                else
                {
                    notGroundedCounter += Time.deltaTime;
                }
			}
        }

        //-------------------------------------------------------------
        //-- Weapon controller  ---------------------------------------
        //-------------------------------------------------------------

        private void PlayWeaponShootSound()
        {
            // Hands the shot feedback to the selected GenericWeapon through NewShoot.
            weaponList[selectedWeapon].NewShoot( this );
        }

        /// <summary>
        /// Picks the guard state for the selected weapon's family; every type except machinegun and
        /// bazooka, including noWeapon, uses the rifle states.
        /// </summary>
        private void GoToActualGuardState()
        {
            GoToActualGuardAnimation();

            switch( GetActualWeapon().weaponType )
            {
                case GenericWeapon.WeaponType.machinegun:
                weaponState = WeaponState.machinegun_guard;
                break;
                case GenericWeapon.WeaponType.bazooka:
                weaponState = WeaponState.bazooka_guard;
                break;
                default:
                weaponState = WeaponState.rifle_guard;
                break;
            }
        }

		/// <summary>
		/// Sets the clip family and the Guard suffix for the selected weapon, then refreshes
		/// renderers so the visible meshes match the new family.
		/// </summary>
		private void GoToActualGuardAnimation()
		{
			actionSufix = GUARD_ANIMATION_SUFIX;

			switch( GetActualWeapon().weaponType )
			{
				case GenericWeapon.WeaponType.machinegun:
				actualAnimationName = MACHINEGUN_NAME;
				break;
				case GenericWeapon.WeaponType.bazooka:
				actualAnimationName = BAZOOKA_NAME;
				break;
				default:
				actualAnimationName = RIFLE_NAME;
				break;
			}

			EnableOrDisableRenderers();
		}

        /// <summary>
        /// Raises the weapon at GetHideLeaveWeaponSpeed units per second and enters the guard state
        /// on reaching rest height; from 4 units below at 9 per second this takes about 0.44
        /// seconds.
        /// </summary>
        private void TakeWeapon()
        {
            WeaponPosition.y += GetHideLeaveWeaponSpeed() * Time.deltaTime;

            if( WeaponPosition.y >= weaponBasePositionY )
            {
                WeaponPosition.y = weaponBasePositionY;
                GoToActualGuardState();
            }
        }

        private float GetHideLeaveWeaponSpeed()
        {
            // In third person the lower and raise each finish in a single frame.
            if( ThirdPersonCameraEnabled ) return 9999;
            return 9;
        }

        /// <summary>
        /// Lowers the weapon to weaponOffsetPositionY below rest. At the bottom it waits for the
        /// camera to be at rest, then clears haveToGoToGuardState, switches to the new weapon's
        /// clip family and starts raising.
        /// </summary>
        private void LeaveWeapon()
        {
            WeaponPosition.y -= GetHideLeaveWeaponSpeed() * Time.deltaTime;

            if( WeaponPosition.y <= weaponBasePositionY + weaponOffsetPositionY )
            {
                WeaponPosition.y = weaponBasePositionY + weaponOffsetPositionY;

				if( GetCameraInZeroPosition() )
				{
					haveToGoToGuardState = false;
					GoToActualGuardAnimation();
					weaponState = WeaponState.takeWeapon;
				}
            }
        }

        /// <summary>
        /// Lowers the weapon like LeaveWeapon but never changes state.
        /// </summary>
        private void HideWeapon()
        {
            WeaponPosition.y -= GetHideLeaveWeaponSpeed() * Time.deltaTime;

            if( WeaponPosition.y <= weaponBasePositionY + weaponOffsetPositionY )
            {
                WeaponPosition.y = weaponBasePositionY + weaponOffsetPositionY;
            }
        }

        private bool HideWeaponIfWeNeedAmmo()
        {
            return false;
        }
		/// <summary>
		/// Player only: true while Action is held, so AI characters shoot only through
		/// forceShootThisFrame.
		/// </summary>
		public bool GetWeWantAction()
		{
			if( AIEnabled ){ return false;}

			if( RALNEVANCrossPlatformInputManager.GetButton( "Action" ) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Requests one shot for this frame's weapon update.
		/// </summary>
		public void ForceShoot()
		{
			forceShootThisFrame = true;
		}
        /// <summary>
        /// Weapon state machine, run once per frame. It first decides whether to shoot: a forced
        /// shot, or for the player a held Action button with the camera at rest, and never while a
        /// weapon change is pending. It then advances the current state and plays the legacy clip
        /// for the resulting state. With force set, as from SetSelectedWeapon, it refreshes
        /// renderers instead of falling back to Weapon_All.
        /// </summary>
        private void UpdateWeaponStates( bool force )
        {
			// Speed for this frame's clip: 1, or the weapon's ShootSpeed in the firing phases.
			float deltaMultiplier = 1;
			bool weShoot = forceShootThisFrame;
			forceShootThisFrame = false;

            if( GetWeWantAction() && !GetDeadState() )
			{
                TestIfWeHaveAmmoToShowTheMessage();

                // A player's shot also needs the camera at rest, so a dead or dying player cannot
                // fire; this overrides any forced shot. AI never enters this branch because
                // GetWeWantAction is false for it.
                if( !AIEnabled ) weShoot = GetCameraInZeroPosition();
			}

            if( haveToGoToGuardState ){ weShoot = false; }


            switch( weaponState )
            {
                case WeaponState.leaveWeapon:
                LeaveWeapon();
                break;
                case WeaponState.takeWeapon:
                TakeWeapon();
                break;

                // Rifle-family idle: a press fires at once (grenade launchers wait for
                // RifleShoot), provided both recoil curves have finished.
                case WeaponState.rifle_guard:

				actualAnimationName = RIFLE_NAME;
                actionSufix = GUARD_ANIMATION_SUFIX;

                if( HideWeaponIfWeNeedAmmo() )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( haveToGoToGuardState )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( weShoot && splineForRecoilPosition.EndState && splineForRecoilRotation.EndState )
                {
					if( !GetGrenadeLauncherSelected() )
					{
						ShootSimpleBullets( "rifle_guard" );
					}
                    // From here the trigger counts as held; RifleShoot handles repeated fire.
                    weaponState = WeaponState.RifleShoot;
                }
                break;
                // Rifle-family firing. With recoil enabled, or for AI, each shot waits for both
                // recoil curves to finish and, for the player, the legacy clip to stop; it then
                // fires once ShootMinTime has passed (grenade launchers skip that wait) and
                // restarts the recoil. Without recoil, only the clip and ShootMinTime gate the
                // shot. Releasing the trigger stops the clip and returns to guard.
                case WeaponState.RifleShoot:

                deltaMultiplier = GetShootSpeed();
                actualAnimationName = RIFLE_NAME;
                actionSufix = SHOOT_ANIMATION_SUFIX;

                if( HideWeaponIfWeNeedAmmo() )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else
                {
                    if( weShoot )
                    {
                        
						//If the gun need to be at the same position for rotation/recoil
						if( GetActualWeaponRecoilEnabled() || AIEnabled )
						{

							if( splineForRecoilPosition.EndState && splineForRecoilRotation.EndState )
							{
								if( !GetMeshAnimationPlaying() || AIEnabled )
								{
									if( counterBetweenShoots >= GetMinTimeBetweenShoots() || GetGrenadeLauncherSelected() )
									{
										if( GetGrenadeLauncherSelected() )
										{
											ShootGrenade( "RifleShoot" );
										}
										else
										{
											ShootSimpleBullets( "RifleShoot" );
										}
									}
								
									// The recoil restarts whenever the gates are open, even when
									// ShootMinTime held the shot back.
									splineForRecoilPosition.Restart();
									splineForRecoilRotation.Restart();
								}
                            
							}
						}
						else//If the gun don't need to be still
						{
							if( !GetMeshAnimationPlaying() && counterBetweenShoots >= GetMinTimeBetweenShoots() )
							{
								if( GetGrenadeLauncherSelected() )
								{
									ShootGrenade( "RifleShoot 2" );
								}
								else
								{
									ShootSimpleBullets( "RifleShoot 2" );
								}
							}
						}
                        // Grows only while the trigger is held, and each shot resets it, so firing
                        // repeats no faster than ShootMinTime.
                        counterBetweenShoots += Time.deltaTime;

                    }
                    else
                    {
                        if( meshAnimation ) meshAnimation.Stop();
                        weaponState = WeaponState.rifle_guard;
                    }
                }
                break;


                // Machine-gun idle: a press fires at once, with no recoil gate, and enters
                // machinegun_shoot.
                case WeaponState.machinegun_guard:

				actualAnimationName = MACHINEGUN_NAME;
                actionSufix = GUARD_ANIMATION_SUFIX;

                if( HideWeaponIfWeNeedAmmo() )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( haveToGoToGuardState )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( weShoot )
                {
					if( GetGrenadeLauncherSelected() )
					{
						ShootGrenade( "machinegun_guard" );
					}
					else
					{
						ShootSimpleBullets( "machinegun_guard" );
					}
                    weaponState = WeaponState.machinegun_shoot;
                }
                break;
                // Machine-gun firing is limited only by ShootMinTime; with no recoil or clip gate
                // it keeps firing while the trigger is held.
                case WeaponState.machinegun_shoot:
                deltaMultiplier = GetShootSpeed();

				actualAnimationName = MACHINEGUN_NAME;
                actionSufix = SHOOT_ANIMATION_SUFIX;

                if( HideWeaponIfWeNeedAmmo() )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
				else if( weShoot )
                {
                    if( counterBetweenShoots >= GetMinTimeBetweenShoots() )
                    {
						if( GetGrenadeLauncherSelected() )
						{
							ShootGrenade( "machinegun_shoot" );
						}
						else
						{
							ShootSimpleBullets( "machinegun_shoot" );
						}
                    }
                    counterBetweenShoots += Time.deltaTime;
                }
                else
                {
                    if( meshAnimation ) meshAnimation.Stop();
                    weaponState = WeaponState.machinegun_guard;
                }
                break;

                // Bazooka idle: a press does not fire directly; it resets the launch timers and
                // switches to bazooka_shoot.
                case WeaponState.bazooka_guard:

				actualAnimationName = BAZOOKA_NAME;
                actionSufix = GUARD_ANIMATION_SUFIX;

                if( HideWeaponIfWeNeedAmmo() )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( haveToGoToGuardState )
                {
                    weaponState = WeaponState.leaveWeapon;
                }
                else if( weShoot )
                {

                    //Start shot
                    counterBeforeShotingMisil = 0;
                    misilHasToBeShooted = true;

                    actualAnimationName = BAZOOKA_NAME;
                    actionSufix = SHOOT_ANIMATION_SUFIX;

                    counterShootingBazooka = 0;

                    weaponState = WeaponState.bazooka_shoot;
                }
                break;
                // Bazooka firing follows its clip: the missile leaves after 0.35 seconds, once,
                // and the state returns to guard when the clip stops or after 0.8 seconds,
                // whichever comes first. A held trigger then starts a new shot from guard on the
                // next frame.
                case WeaponState.bazooka_shoot:

				actualAnimationName = BAZOOKA_NAME;
                actionSufix = SHOOT_ANIMATION_SUFIX;

                string cName = MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX + actualAnimationName + actionSufix;

				// The clip was started by the animation step at the end of the frame that entered
				// this state; if the fallback clip played instead, this state returns to guard at
				// once.
				if( GetMeshAnimationPlaying(cName) && counterShootingBazooka <= 0.8f )
                {
                    //phase to shoot misil
                    if( counterBeforeShotingMisil > 0.35f )
                    {
                        if( misilHasToBeShooted )
                        {
                            misilHasToBeShooted = false;
                            ShootPhyMisil();
                        }

                        // The clip speeds up to ShootSpeed only after the missile has left.
                        deltaMultiplier = GetShootSpeed();
                    }

                    counterBeforeShotingMisil += Time.deltaTime;
                }
                else
                {
                    if( meshAnimation ) meshAnimation.Stop();
                    weaponState = WeaponState.bazooka_guard;
                }

                counterShootingBazooka += Time.deltaTime;
                break;
            }

            //Animations

            string name = MAIN_CHARACTER_WEAPONS_ANIMATION_PREFIX + actualAnimationName + actionSufix;

			// Falls back to Weapon_All when the weapon is more than 1 unit below rest, the camera
			// is away from rest (dead or dying), the bazooka shoot clip is asked for with another
			// weapon, or this is the first update after OnEnable, which also clears justEnabled.
			bool weaponLowered = WeaponPosition.y < weaponBasePositionY - 1;
			bool cameraOutOfZeroPosition = !GetCameraInZeroPosition();
			// This literal equals prefix + BAZOOKA_NAME + SHOOT_ANIMATION_SUFIX.
			bool bazookaShootWithoutBazooka = name == "Weapon_BazookaShoot" && !( GetActualWeapon().weaponType == GenericWeapon.WeaponType.bazooka );
			if( force )
			{
				EnableOrDisableRenderers();
			}
			else if( weaponLowered || cameraOutOfZeroPosition || bazookaShootWithoutBazooka || justEnabled )
			{
                justEnabled = false;

                name = MAIN_CHARACTER_WEAPONS_ANIMATION_ALL;
            }

			if( meshAnimation )
			{
				meshAnimation[name].speed = deltaMultiplier;
				meshAnimation.Play( name );
				meshAnimation.Stop("Weapon_RifleGuard");
			}
        }

        //-------------------------------------------------------------
        //-- Others ---------------------------------------------------
        //-------------------------------------------------------------
		private void LoadThirdPersonCamera()
		{
			// Looks for the optional ThirdPersonCharacter child. When found, it gets an
			// AnimatedModelEventReceiver, its Animator is cached and its child rigidbodies are
			// deactivated until death; without it the character stays purely first person.
			downPartAnimationName = ANIMATION_IDLE_NORMAL;
			upPartAnimationName = ANIMATION_IDLE_NORMAL;

			ThirdPersonCharacter = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName( transform, "ThirdPersonCharacter" );

			if( ThirdPersonCharacter )
			{
				ThirdPersonCharacterModel = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName( ThirdPersonCharacter, "Model" );

				ThirdPersonCharacter.gameObject.AddComponent<AnimatedModelEventReceiver>();

				thirdPersonAnimator = ThirdPersonCharacter.GetComponent<Animator>();
				RALNEVAN.Basics.BasicFunctions.DeactivateChildsRigidBody( ThirdPersonCharacter.transform );
			}
		}

		private bool GetWeaponInHands()
		{
			return true;
		}
		private bool GetMovingStrafeLeft()
		{
			return actualRALNEVANFirstPersonController.LastMovementVector.x < 0;
		}
		private bool GetMovingStrafeRight()
		{
			return actualRALNEVANFirstPersonController.LastMovementVector.x > 0;
		}
		/// <summary>
		/// For AI, horizontal agent speed at or above walking speed minus 0.5 (1.5 with the
		/// defaults) counts as forward; below that, the controller's last movement vector decides.
		/// </summary>
		private bool GetMovingForward()
		{
			if( AIEnabled )
			{
				Vector3 horizontalVelocity = AIAgent.velocity;
				horizontalVelocity.y = 0;
				if( horizontalVelocity.magnitude >= AIWalkingSpeed - 0.5f )
				{
					return true;
				}
			}
			return actualRALNEVANFirstPersonController.LastMovementVector.y > 0;
		}
		private bool GetMovingBackward()
		{
			return actualRALNEVANFirstPersonController.LastMovementVector.y < 0;
		}
		/// <summary>
		/// Running means, for AI, horizontal speed at or above running speed minus 0.5 (3.5 with
		/// the defaults), or otherwise a forward input of 0.5 or more.
		/// </summary>
		private bool GetRunning()
		{
			if( AIEnabled )
			{
				Vector3 horizontalVelocity = AIAgent.velocity;
				horizontalVelocity.y = 0;
				if( horizontalVelocity.magnitude >= AIRunningSpeed - 0.5f )
				{
					return true;
				}
			}
			return actualRALNEVANFirstPersonController.LastMovementVector.y >= 0.5f;
		}
        /// <summary>
        /// Chooses the third-person Animator clips each frame. On death it stops the agent,
        /// Animator and controllers and calls ActivateChildsRigidBody on the body. While alive it
        /// picks a legs clip from movement and an upper-body clip from the weapon type, then hands
        /// both to HandleAnimations.
        /// </summary>
        private void UpdateThirdPersonCamera()
		{
			if( ThirdPersonCharacter )
			{
				if( GetDeadState() )
                {
					if( AIAgent ) AIAgent.enabled = false;

					thirdPersonAnimator.enabled = false;
					actualRALNEVANFirstPersonController.enabled = false;

					actualCharacterController.enabled = false;
					CharacterRigidBody.gameObject.SetActive( false );

                    RALNEVAN.Basics.BasicFunctions.ActivateChildsRigidBody( ThirdPersonCharacter.transform );
                }
                else
                {
                    // Both layers start each frame from idle, and later checks overwrite earlier
                    // ones: running beats strafing and walking, and moving backward beats all of
                    // them.
                    ThirdPersonCharacter.gameObject.SetActive( true );

                    //Reset animation (in case one don't activate )
                    downPartAnimationName = ANIMATION_IDLE_NORMAL;
					upPartAnimationName = ANIMATION_IDLE_NORMAL;

					if( GetMovingStrafeLeft() )
					{
						SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_WALKING_LEFT_NORMAL );
					}
					if( GetMovingStrafeRight() )
					{
						SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_WALKING_RIGHT_NORMAL );
					}


					if( GetRunning() )
					{
						SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_RUNNING_FORWARD_NORMAL );
					}
					else if( GetMovingForward() )
					{
						SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_WALKING_FORWARD_NORMAL );
					}

					if( GetMovingBackward() )
					{
						SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_WALKING_BACKWARD_NORMAL );
					}



					// Pistols use the pistol pose and bazookas their own; the other long guns
					// share the rifle pose, and an unarmed character mirrors the legs' running or
					// idle clip.
					switch( GetActualWeapon().weaponType )
					{
						case GenericWeapon.WeaponType.basicGun:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_PISTOL_ARMED );
						break;
						case GenericWeapon.WeaponType.shotgun:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RIFLE_ARMED );
						break;
						case GenericWeapon.WeaponType.rifle:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RIFLE_ARMED );
						break;
						case GenericWeapon.WeaponType.machinegun:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RIFLE_ARMED );
						break;
						case GenericWeapon.WeaponType.grenadeLauncher:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RIFLE_ARMED );
						break;
						case GenericWeapon.WeaponType.bazooka:
						SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_BAZOOKA_ARMED );
						break;
						case GenericWeapon.WeaponType.noWeapon:

						if( GetRunning() )
						{
							SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RUNNING_FORWARD_NORMAL );
						}
						else
						{
							SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_IDLE_NORMAL );
						}

						break;
					}

					HandleAnimations();
                }
            }
		}
		/// <summary>
		/// Runs in LateUpdate, after the Animator has posed the skeleton for the frame, so the
		/// spine rotation lands on top of the animated pose.
		/// </summary>
		private void LateUpdate()
		{
			if( ThirdPersonCameraEnabled )
			{
				CheckSpineIK();
			}
		}
		/// <summary>
		/// Alive players only: bends the spine to follow the camera. The negated mouse-look pitch
		/// goes on the axis chosen by MainSpineRotationType, plus a correction that depends on
		/// movement.
		/// </summary>
		private void CheckSpineIK()
		{
            if( !GetDeadState() && !AIEnabled && MainSpine )
			{
				switch( MainSpineRotationType )
				{
					case cMainSpineRotationType.X:
					MainSpineRotation.x = -actualRALNEVANFirstPersonController.GetMouseLook().CameraRotation.x;
					break;
					case cMainSpineRotationType.Y:
					MainSpineRotation.y = -actualRALNEVANFirstPersonController.GetMouseLook().CameraRotation.x;
					break;
					case cMainSpineRotationType.Z:
					MainSpineRotation.z = -actualRALNEVANFirstPersonController.GetMouseLook().CameraRotation.x;
					break;
				}

                Vector3 actualRotation = MainSpineRotation;

                //fix depende animation
                float fix = spineFixForForward;
                // Correction choice: backward uses the forward fix, strafing the lateral fix,
                // running the running fix, anything else the forward fix.
                if( GetWeaponInHands() )
                {
                    if( GetMovingBackward() || GetMovingBackward() )
                    {
                        fix = spineFixForForward;
                    }
                    else if( GetMovingStrafeLeft() || GetMovingStrafeRight() )
                    {
                        fix = spineFixForLateral;
                    }
                    else if( GetRunning() )
                    {
                        fix = spineFixForRunning;
                    }
                }

				switch( MainSpineRotationType )
				{
					case cMainSpineRotationType.X:
					actualRotation.x += fix;
					break;
					case cMainSpineRotationType.Y:
					actualRotation.y += fix;
					break;
					case cMainSpineRotationType.Z:
					actualRotation.z += fix;
					break;
				}


				MainSpine.Rotate( actualRotation );
			}
		}
		/// <summary>
		/// Any layer index other than 0 or 1 is ignored.
		/// </summary>
		private void SetAnimationNameByLayer( int layer, string name )
		{
			switch( layer )
			{
				case DOWN_PART_LAYER:
				downPartAnimationName = name;
				break;
				case UP_PART_LAYER:
				upPartAnimationName = name;
				break;
			}
		}
		public float AnimationSpeed
		{
			set
			{
				animationSpeed = value;
			}
			get
			{
				return animationSpeed;
			}
		}

		/// <summary>
		/// Acts only when actorAlwaysVissibleRenderer is set and a model exists. A dead, off-screen
		/// model keeps animating for 4 frames, then alternates between the two culling modes frame
		/// by frame while it stays off screen; living models cull completely.
		/// </summary>
		private void HandleCulling()
		{
			if( actorAlwaysVissibleRenderer && ThirdPersonCharacterModel )
			{
				if( GetDeadState() )
				{
					if( !ThirdPersonCharacterModel.GetComponent<Renderer>().isVisible && cullingProtectionCounter > 0 )
					{
						cullingProtectionCounter--;
						thirdPersonAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
					}
					else
					{
						cullingProtectionCounter = 1;
						thirdPersonAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
					}
				}
				else
				{
					cullingProtectionCounter = 1;
					thirdPersonAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
				}
			}
		}
		/// <summary>
		/// Applies the chosen clips to the Animator. Overrides run in order and the last one wins:
		/// hit reaction on the upper body, falling legs while jumping, attack clips, then the
		/// long-fall clip on both layers. The legs layer cross-fades only when it is neither in its
		/// clip nor in a transition; the upper layer is played every frame.
		/// </summary>
		private void HandleAnimations()
		{
			thirdPersonAnimator.applyRootMotion = false;


			thirdPersonAnimator.enabled = !GetDeadState();

			HandleCulling();


			//try receive dmg animation
			if( receivingShoot )
			{
				SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_RECEIVING_HIT );
			}


			//Jumping animation
			if( actualRALNEVANFirstPersonController.IsJumping )
			{
				SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_FALLING );
			}


			//Try attack animation
			if( doingAnAttack )
			{
				//UPPER BODY
				switch( strikeAnimationIndex )
				{
					case 0:
					SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_ATTACK_1 );
					break;
					case 1:
					SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_ATTACK_2 );
					break;
					case 2:
					SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_ATTACK_3 );
					break;
				}
			}

			if( GetFalling() )
			{
                SetAnimationNameByLayer( DOWN_PART_LAYER, ANIMATION_FALLING );
                SetAnimationNameByLayer( UP_PART_LAYER, ANIMATION_FALLING );
            }


			thirdPersonAnimator.speed = animationSpeed;

			//DOWN AND UP----------------------------------
			AnimatorStateInfo baseLayerInfo = thirdPersonAnimator.GetCurrentAnimatorStateInfo( DOWN_PART_LAYER );//DOWN

			if( !thirdPersonAnimator.IsInTransition( DOWN_PART_LAYER ) )
			{
				if( alwaysPlayAnimations )
				{
					thirdPersonAnimator.Play( upPartAnimationName, DOWN_PART_LAYER );
				}
				else if( !baseLayerInfo.IsName( downPartAnimationName ) )
				{
					thirdPersonAnimator.CrossFade( downPartAnimationName, transitionDuration, DOWN_PART_LAYER, normalizedTime );
				}

			}


			AnimatorStateInfo upLayerInfo = thirdPersonAnimator.GetCurrentAnimatorStateInfo( UP_PART_LAYER );//UPPER



            bool alwaysPlayUpPart = true;
			if( alwaysPlayUpPart || alwaysPlayAnimations || doingAnAttack || receivingShoot )
			{
				// Once the upper clip is past 99% of its length, the one-shot hit and attack flags
				// are cleared, so the next frame picks the weapon pose again.
				if( upLayerInfo.normalizedTime > 0.99f )
				{
					doingAnAttack = false;
					receivingShoot = false;
				}

				thirdPersonAnimator.Play( upPartAnimationName, UP_PART_LAYER );
			}
			else if( !thirdPersonAnimator.IsInTransition( UP_PART_LAYER ) )
			{
				if( !upLayerInfo.IsName( upPartAnimationName ) )
				{
					thirdPersonAnimator.CrossFade( upPartAnimationName, transitionDuration, UP_PART_LAYER, normalizedTime );
				}
			}
		   
		}



        //-------------------------------------------------------------
        //-- Misils and other -------------------------------------
        //-------------------------------------------------------------
        private void CreateWeapons()
        {
            // One instance per prefab, parented under PlayerAim so aim offsets move them; the list
            // order defines the selectedWeapon indices.
            for( int i = 0; i < weaponPrefabList.Count; i++ )
            {
                weaponList.Add( Instantiate( weaponPrefabList[i], PlayerAim ) );
            }
        }

        //------------------------------------------------
		//-- Lights ---------------------------------------
        //------------------------------------------------
        private void HandleSpotlight()
        {
            //the spotlight is only on in night scenes
            if( GenericSceneConfiguration.Singleton )
            {
                SetSpotLightState( GenericSceneConfiguration.Singleton.NightScene );
            }
        }

		/// <summary>
		/// Needs the Spotlight child found in FindSomeImportantObjects.
		/// </summary>
		public void SetSpotLightState( bool sps )
		{
			spotlight.enabled = sps;
		}

        //------------------------------------------------
        //-- Time ------------------------------
        //------------------------------------------------

        private void HandleBulletTime()
        {
            // Player only: toggled by Q or the BulletTime button. While on, time runs at half
            // speed and the meter drains 50 per scaled second, so a full meter lasts 2 scaled or 4
            // real seconds. When off, it refills at 20 per second after a 9-second delay, 5
            // seconds from empty to full.
            if( !AIEnabled )
            {
                if( Input.GetKeyDown( KeyCode.Q ) || RALNEVANCrossPlatformInputManager.GetButtonUp( "BulletTime" ) )
                {
                    bulletTimeEnabled = !bulletTimeEnabled;
                }

                float newTimeScale = 1;

                // Runs after the toggle, so switching on with an empty meter is cancelled in the
                // same frame.
                if( bulletTimePower <= 0 )
                {
                    bulletTimePower = 0;
                    bulletTimeEnabled = false;
                }

                if( GetDeadState() )
                {
                    bulletTimeEnabled = false;
                }

                if( bulletTimeEnabled )
                {
                    newTimeScale = 0.5f;
                    bulletTimePower -= 50 * Time.deltaTime;
                    timeBeforeReloadingBulletTime = 9;//Restart counter
                }
                else
                {
                    if( timeBeforeReloadingBulletTime <= 0 )
                    {
                        timeBeforeReloadingBulletTime = 0;
                        bulletTimePower += 20 * Time.deltaTime;
                        if( bulletTimePower > 100 )
                        {
                            bulletTimePower = 100;
                        }
                    }

                    timeBeforeReloadingBulletTime -= Time.deltaTime;
                }

                // Scaling fixedDeltaTime with the time scale keeps physics steps per real second
                // constant, 0.01 at half speed; for the player this rewrites Time.timeScale every
                // frame.
                Time.timeScale = newTimeScale;
                Time.fixedDeltaTime = 0.02F * newTimeScale;
            }
        }
        public bool GetBulletTimeEnabled()
        {
            return bulletTimeEnabled;
        }
        public float GetBulletTimePower()
        {
            return bulletTimePower;
        }

        //------------------------------------------------
        //-- Weapon Changing -------------
        //------------------------------------------------
        public void ReloadAllWeapons()
        {
            BasicFunctions.ShowBasicMessage("ALL WEAPONS REALOADED!", 2);
			for( int i = 0; i < weaponList.Count; i++ )
			{
				weaponList[i].Reload();
			}
        }
        /// <summary>
        /// Reloads only the rifle weapon type.
        /// </summary>
        public void ReloadAKTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("RIFLE TYPE REALOADED!", 2);

            for( int i = 0; i < weaponList.Count; i++ )
            {
                if( weaponList[i].weaponType == GenericWeapon.WeaponType.rifle )
                {
                    weaponList[i].Reload();
                }
            }
        }
        public void ReloadGrenadeLauncherTypeWeapons()
        {
			BasicFunctions.ShowBasicMessage( "GRENADE LAUNCHER TYPE REALOADED!", 2 );

			for( int i = 0; i < weaponList.Count; i++ )
			{
				if( weaponList[i].weaponType == GenericWeapon.WeaponType.grenadeLauncher )
				{
					weaponList[i].Reload();
				}
			}
        }
        public void ReloadBasicGunTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("BASIC GUN TYPE REALOADED!", 2);

			for( int i = 0; i < weaponList.Count; i++ )
			{
				if( weaponList[i].weaponType == GenericWeapon.WeaponType.basicGun )
				{
					weaponList[i].Reload();
				}
			}
        }
        public void ReloadShotGunTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("SHOTGUN TYPE REALOADED!", 2);

            for( int i = 0; i < weaponList.Count; i++ )
            {
                if( weaponList[i].weaponType == GenericWeapon.WeaponType.shotgun )
                {
                    weaponList[i].Reload();
                }
            }
        }
        public void ReloadMachineGunTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("MACHINEGUN TYPE REALOADED!", 2);

            for( int i = 0; i < weaponList.Count; i++ )
            {
				if( weaponList[i].weaponType == GenericWeapon.WeaponType.machinegun )
                {
                    weaponList[i].Reload();
                }
            }
        }
        public void ReloadBazookaTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("BAZOOKA TYPE REALOADED!", 2);

            for( int i = 0; i < weaponList.Count; i++ )
            {
                if( weaponList[i].weaponType == GenericWeapon.WeaponType.bazooka )
                {
                    weaponList[i].Reload();
                }
            }
        }
        /// <summary>
        /// Adds one round to each bazooka through ReloadOne instead of a full reload.
        /// </summary>
        public void AddANewMisilToBazookaTypeWeapons()
        {
            BasicFunctions.ShowBasicMessage("NEW MISIL REALOADED!", 2);

            for( int i = 0; i < weaponList.Count; i++ )
            {
                if( weaponList[i].weaponType == GenericWeapon.WeaponType.bazooka )
                {
                    weaponList[i].ReloadOne();
                }
            }
        }

        private string GetSelectedWeaponName()
        {
            return weaponList[selectedWeapon].weaponName;
        }

		/// <summary>
		/// Sets the weapon and its bullet count directly. A different index skips the lowering: it
		/// jumps to takeWeapon and runs one forced state update, which refreshes renderers. The
		/// bullet count is written even when the index is unchanged.
		/// </summary>
		public void SetSelectedWeapon( int weapon, int actualBullets )
		{
			if( weapon != selectedWeapon )
			{
				selectedWeapon = weapon;

				weaponState = WeaponState.takeWeapon;
				UpdateWeaponStates( true );
			}

			weaponList[selectedWeapon].ActualBullets = actualBullets;
		}
		public int GetSelectedWeapon()
		{
			return selectedWeapon;
		}
		/// <summary>
		/// Shooting methods call this once per shot, not once per projectile; NO AMMO shows once
		/// the magazine is dry.
		/// </summary>
		private void DecreaseActualWeaponActualBullets(string zone)
		{
			weaponList[selectedWeapon].DecreaseActualWeaponActualBullets( "DecreaseActualWeaponActualBullets in " + zone );

            TestIfWeHaveAmmoToShowTheMessage();
        }

		/// <summary>
		/// False only for the noWeapon type.
		/// </summary>
		public bool GetActualWeaponIsAWeapon()
		{
			return weaponList[selectedWeapon].weaponType != GenericWeapon.WeaponType.noWeapon;
		}
        public int GetActualWeaponActualBullets()
        {
            return weaponList[selectedWeapon].ActualBullets;
        }
        public int GetActualWeaponBulletsPerShoot()
        {
            //an empty magazine shoots nothing (AI soldiers never run dry)
            if( !AIEnabled && weaponList[selectedWeapon].GetWeNeedAmmo() ) return 0;
            return weaponList[selectedWeapon].BulletsPerShoot;
        }
        public int GetActualWeaponMaxBullets()
        {
            return weaponList[selectedWeapon].MaxBullets;
        }

		private float GetActualWeaponDamage()
		{
			return weaponList[selectedWeapon].Damage;
        }

        public bool GetActualWeaponRecoilEnabled()
        {
			return weaponList[selectedWeapon].RecoilEnabled;
        }
        public float GetActualWeaponRecoilSpeed()
        {
            return weaponList[selectedWeapon].RecoilSpeed;
        }

        public Transform GetActualWeaponLaunchZone()
        {
			return weaponList[selectedWeapon].LaunchZone;
        }

        private float GetSelectedWeaponFov()
        {
            return weaponList[selectedWeapon].aimFOV;
        }

        private GenericWeapon GetActualWeapon()
        {
            return weaponList[selectedWeapon];
        }

        public float GetActualWeaponDispersion()
        {
			return weaponList[selectedWeapon].Dispersion;
        }

        private float GetMinTimeBetweenShoots()
        {
            return weaponList[selectedWeapon].ShootMinTime;
        }
        private float GetShootSpeed()
        {
            return weaponList[selectedWeapon].ShootSpeed;
        }

        /// <summary>
        /// Moves to the next weapon, wrapping to 0, and starts the leave and take sequence; the
        /// loop exits after its first pass.
        /// </summary>
        private void TryToChangeWeapon()
        {
            for( int i = 0; i < 2 * weaponList.Count; i++ )
            {
                selectedWeapon++;
                if( selectedWeapon > weaponList.Count - 1 )
                {
                    selectedWeapon = 0;
                }
                break;
            }
            haveToGoToGuardState = true;

            weaponState = WeaponState.leaveWeapon;
        }

        /// <summary>
        /// Player only, and never for the empty-handed type.
        /// </summary>
        private void TestIfWeHaveAmmoToShowTheMessage()
        {
            if( !AIEnabled && GetActualWeaponIsAWeapon() && GetActualWeapon().GetWeNeedAmmo() )
            {
                BasicFunctions.ShowBasicMessage( "NO AMMO!", 2 );
            }
        }


        //-------------------------------------------------------------
        //------------ PHYSIC MISILS CONTROLLER -----------------------
        //-------------------------------------------------------------
        private void CreatePhyMisils()
        {
            // Missile pool of GenericPhyMisil.MAX_MISIL_NUMBER objects kept active under _MISILS;
            // GetIsWorking tells a free missile from one in flight.
            for( int i = 0; i < GenericPhyMisil.MAX_MISIL_NUMBER; i++ )
            {
                GameObject misil = Instantiate( genericMisil );
                misil.transform.parent = misilsContainer.transform;
                misil.SetActive( true );
                misilList.Add( misil );
            }
        }
        /// <summary>
        /// Fires one bazooka missile from the weapon's LaunchZone. The sound, light and ammo
        /// decrement happen even when the magazine is empty or every pooled missile is busy, in
        /// which case no missile leaves.
        /// </summary>
        private void ShootPhyMisil()
        {
            lastTimeShootCounter = 2;

            PlayWeaponShootSound();
            ShowLight( 0.05f );

            if( GetActualWeaponBulletsPerShoot() > 0 )
            {
                //the first missile that is not flying
                for( int i = 0; i < misilList.Count; i++ )
                {
                    GenericPhyMisil misil = misilList[i].GetComponent<GenericPhyMisil>();

                    if( !misil.GetIsWorking() )
                    {
                        Transform launchZone = GetActualWeaponLaunchZone();
                        misil.ThrowMisil( this, GetActualWeapon(), launchZone.position, launchZone.rotation, launchZone.forward );
                        break;
                    }
                }
            }
            DecreaseActualWeaponActualBullets( "ShootPhyMisil" );
        }



        //-------------------------------------------------------------
        //------------ PHYSIC GRENADES CONTROLLER---- -----------------------------
        //-------------------------------------------------------------
        private void CreatePhyGrenades()
		{
			// Grenade pool sized by GenericPhyGrenade.MAX_MISIL_NUMBER; unlike missiles, grenades
			// are reused round-robin without checking whether they are still flying.
			for( int i = 0; i < GenericPhyGrenade.MAX_MISIL_NUMBER; i++ )
			{
				GameObject grenade = Instantiate( genericGrenade );
				grenade.transform.parent = misilsContainer.transform;
				grenade.SetActive( true );
				phyGrenadeList.Add( grenade.GetComponent<GenericPhyGrenade>() );
			}
		}

        /// <summary>
        /// Launches BulletsPerShoot grenades (0 for an empty player magazine) and spends one shot.
        /// </summary>
        private void ShootGrenade(string zone)
        {
            lastTimeShootCounter = 2;
            counterBetweenShoots = 0;

            int bullets = GetActualWeaponBulletsPerShoot();

            PlayWeaponShootSound();
            ShowLight( 0.05f );

            ShootNewPhyGrenade(this, bullets, zone);
            DecreaseActualWeaponActualBullets("ShootGrenade");
        }

        private void ShootNewPhyGrenade(MainCharacter shooter, int numberOfGrenadesOfTheShoot, string zone )
		{
			for( int i = 0; i < numberOfGrenadesOfTheShoot; i++ )
			{
				// Example: pool of 10, cursor at 8, 3 grenades per shot; grenades 8, 9 and 0
				// launch and the cursor ends at 1.
				phyGrenadeList[actualPhyGrenadeIndex].LaunchGrenade( shooter, GetActualWeapon() );

				actualPhyGrenadeIndex++;

				if( actualPhyGrenadeIndex >= phyGrenadeList.Count )
				{
					actualPhyGrenadeIndex = 0;
				}
			}
		}

        /// <summary>
        /// Bullet pool of 50, created inactive; ShootSimpleBullets activates each bullet as it
        /// fires.
        /// </summary>
        private void CreatePhyBullets()
		{
			for( int i = 0; i < 50; i++ )
			{
				GameObject bullet = Instantiate( genericBullet );
				bullet.transform.parent = misilsContainer.transform;
				bullet.SetActive( false );
				phyBulletList.Add( bullet.GetComponent<GenericPhyBullet>() );
			}
		}

		/// <summary>
		/// Hit feedback for a RaycastHit: surfaces carrying DecalAndParticleType get a particle
		/// from ParticleHandler, all others a generic spark and a decal. Each handler is skipped
		/// when its Singleton is missing.
		/// </summary>
		public void CatchBulletHit( RaycastHit hit )
		{
			if( hit.collider.gameObject.GetComponent<DecalAndParticleType>() )
			{
				if( ParticleHandler.Singleton ) ParticleHandler.Singleton.AddParticle( hit );
			}
			else
			{
				if( ParticleHandler.Singleton ) ParticleHandler.Singleton.NewSpark( hit.point, hit.normal );
				if( DecalHandler.Singleton ) DecalHandler.Singleton.AddDecal( hit );
			}
		}

        

        /// <summary>
        /// Fires BulletsPerShoot pooled bullets using the launch zone's rotation and the weapon's
        /// dispersion, then spends one shot. Example: cursor 48 and 4 bullets fire 48, 49, 0 and 1,
        /// leaving the cursor at 2. With an empty player magazine the count is 0, so only the sound
        /// and light play.
        /// </summary>
        private void ShootSimpleBullets(string zone)
        {
            lastTimeShootCounter = 2;
            counterBetweenShoots = 0;

            int bullets = GetActualWeaponBulletsPerShoot();

            PlayWeaponShootSound();
            ShowLight( 0.05f );

            for( int i = 0; i < bullets; i++ )
            {
                GenericPhyBullet phyBullet = phyBulletList[actualPhyBulletIndex];

                // A pooled bullet destroyed elsewhere is skipped with a log, but the cursor still
                // advances past its slot.
                if( phyBullet && phyBullet.gameObject )
                {
                    phyBullet.gameObject.SetActive( true );

                    phyBullet.ShootBullet( this, GetActualWeapon(), 4, GetActualWeaponDispersion(), GetActualWeaponLaunchZone().rotation );
                }
                else
                {
                    Debug.Log( "NOTE -> phy bullet already destroyed -> actualPhyBulletIndex: " + actualPhyBulletIndex );
                }

                actualPhyBulletIndex++;

                if( actualPhyBulletIndex >= phyBulletList.Count )
                {
                    actualPhyBulletIndex = 0;
                }
            }
            DecreaseActualWeaponActualBullets("ShootSimpleBullets in " + zone);
        }

        /// <summary>
        /// Registers the character, claims Singleton when it is player-driven, then builds
        /// everything through Load.
        /// </summary>
        private void Start()
        {
            MainCharacterList.Add( this );

            if( !AIEnabled )
            {
                Singleton = this;
            }

            Load();
        }
        /// <summary>
        /// Releases Singleton only if it still points here, so destroying a bot never clears the
        /// player's reference.
        /// </summary>
        private void OnDestroy()
        {
            if( Singleton == this )
            {
                Singleton = null;
            }
            MainCharacterList.Remove( this );
        }


        /// <summary>
        /// One-time setup in dependency order: the _MISILS container before the pools parented to
        /// it, child lookups before weapons (parented to PlayerAim), the mesh rest pose and AI, and
        /// the third-person lookup before DisableAllShadows, which checks it. Later calls return at
        /// once.
        /// </summary>
        public void Load()
        {
            if( !needsToBeLoaded ) return;
            needsToBeLoaded = false;

			basePosition = transform.position;
			baseRotation = transform.rotation;

			CreateContainers();
			FindSomeImportantObjects();

			CreateCameraAndOthersSpline();

			CreateWeapons();
			CreatePhyMisils();
			CreatePhyGrenades();
			CreatePhyBullets();

			LoadThirdPersonCamera();


			DisableAllShadows( transform );

			LoadMainMeshMovementHandle();
			LoadProtections();
			LoadAI();

			//Input
			UpdateInputVariables();
        }

		/// <summary>
		/// Per-frame driver, overriding GenericMainCharacter's UpdateExtended. Pause freezes time
		/// and skips everything but the input sync. Otherwise order matters: UpdateAI raises shot
		/// requests before UpdateWeaponStates consumes them, selection sets its flag before the
		/// states read it, and sway and weapon height are written before
		/// UpdateMainMeshLocalPosition applies them. UpdateDead also moves the death camera values
		/// before UpdateCameraAndOthers uses them.
		/// </summary>
		protected override void UpdateExtended()
		{
			//Set variables in firstPersonScript
			UpdateInputVariables();

			if( GenericSceneConfiguration.PAUSE_MODE )
			{
				Time.timeScale = 0;
				// Keeps fixedDeltaTime proportional to the time scale, which makes it 0 while
				// paused.
				Time.fixedDeltaTime = 0.02F * Time.timeScale;
			}
			else
			{
				//Non important
				UpdateAI();
				HandleCursor();
				HandleSpotlight();
				HandleBulletTime();

				//Control weapon functions
				HandleWeaponSelection();
				HandleWeaponAim();
				UpdateWeaponStates(false);
				HandleMainMeshMovement();

				//Miscelaneous
				UpdateLights();
				TestIfPostProcessAreAsignedToCamera();

				//Manage dead
				UpdateDead();


				//Update Camera and WeaponPos
				UpdateCameraAndOthers();


				UpdateMainMeshLocalPosition();


				UpdateThirdPersonCamera();

				// Timers tick after everything else has read them this frame.
				UpdateTimers();

				// Fall protection runs last, after this frame's weapon and camera updates.
				UpdateProtections();

				//Debug
				UpdateDebug();
			}
		}
    }
}
