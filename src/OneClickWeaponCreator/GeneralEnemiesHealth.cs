namespace RALNEVAN.OneClickWeaponCreator
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.AI;
    using RALNEVAN.Generic;
    using RALNEVAN.Basics;

    //--------------------------------------------------------------------------

    public class GeneralEnemiesHealth : MonoBehaviour
    {
        // CLASS ELEMENTS TO SET

        public int currentHealth;            
        public AudioClip deathClip;                 
        public GameObject deadExplosionParticle;     
        public bool showOptionalWarnings = false;

        //----------------------------------------------------------------------

        public int startingHealth = 100;                           
        public float sinkSpeed = 2.5f;                             

        public int scoreValue = 10;                                
        public bool disableCapsuleColliders = true;
        public bool dissapearOnDead = true;

        //----------------------------------------------------------------------

        private Animator actualAnimator;                              
        private AudioSource enemyAudioSource;   
        private CapsuleCollider capsuleCollider;            
        private NavMeshAgent actualAgent;                          
        private Rigidbody actualRigidBody;                         

        private float deadTime = 0;
        private bool isDead;                                      
        private bool isSinking;

        private Vector3 restorePosition = Vector3.zero;

        //----------------------------------------------------------------------

        public bool IsDead
        {
            get { return isDead; }
        }

        //----------------------------------------------------------------------

        public float DeadTime
        {
            get { return deadTime; }
        }

        //----------------------------------------------------------------------

        void Awake()                                                             // at the beginning of the aplication
        {
            actualAnimator = GetComponent<Animator>();
            enemyAudioSource = GetComponent<AudioSource>();
            capsuleCollider = GetComponent<CapsuleCollider>();
            actualAgent = GetComponent<NavMeshAgent>();
            actualRigidBody = GetComponent<Rigidbody>();

            CheckBasicObjects();                                                 // check basic objects to avoid crashes
            if (!gameObject.activeSelf)                                          // an enemy without them is switched off..
                return;                                                          // ... and goes no further
            
            currentHealth = startingHealth;                                      // current health is the enemy start health

            restorePosition = transform.position;

            if (disableCapsuleColliders)
                capsuleCollider.isTrigger = true;

            actualRigidBody.isKinematic = true;
        }

        //----------------------------------------------------------------------

        public void Restore()                                                    // restore the enemy
        {
            transform.position = restorePosition;

            currentHealth = startingHealth;

            Alive();
        }

        //----------------------------------------------------------------------

        private void CheckBasicObjects()
        {
            // THIS NOT ALWAYS IS AN ERROR

            if (!actualAnimator && showOptionalWarnings)
                Debug.Log("WARNING: there is no actualAnimator component for this enemy");

            if (!enemyAudioSource && showOptionalWarnings)
                Debug.Log("WARNING: there is no enemyAudioSource component for this enemy");

            if (!deadExplosionParticle && showOptionalWarnings)
                Debug.Log("WARNING: there is no deadExplosionParticle for this enemy");


            // RECOMENDED!!!!!!!

            if (!capsuleCollider)
            {
                Debug.Log("WARNING: you need a capsuleCollider component for this enemy");
                this.gameObject.SetActive(false);
            }

            // CRITICAL!!!!!!!!!!

            if (!actualAgent)
            {
                Debug.Log("WARNING: you need a actualAgent component for this enemy");
                this.gameObject.SetActive(false);
            }

            // CRITICAL!!!!!!!!!!

            if (!actualRigidBody)
            {
                Debug.Log("WARNING: you need a actualRigidBody component for this enemy");
                this.gameObject.SetActive(false);
            }
        }

        //----------------------------------------------------------------------

        void Update()
        {

            if (isSinking)                                              // if the enemy should be sinking
                transform.Translate(-Vector3.up * sinkSpeed * Time.deltaTime);  // ... sink the enemy by all sink speed

            deadTime += Time.deltaTime;

        }

        //----------------------------------------------------------------------

        public void TakeDamage(int amount, Vector3 hitPoint, string zone)                     // if the enemy is shooted by the player
        {
            if (isDead)                                                 // if the enemy is dead...
                return;                                                 // ... no damage is taken
            
            if (enemyAudioSource)
                enemyAudioSource.Play ();                               // play the hurt sound effect

            currentHealth -= amount;                                    // reduce the current health by amount

            if (currentHealth <= 0)                                     // if the current health is less or equals at 0...
                Death();                                                // ... the enemy is dead
        }

        //----------------------------------------------------------------------

        void Alive()                                               // when the enemy is restored
        {
            isDead = false;                                            // the enemy is alive again

            actualAgent.enabled = true;

            if (disableCapsuleColliders)
                capsuleCollider.isTrigger = true;                        // capsule collider back to trigger

            actualRigidBody.isKinematic = true;                                 // rigidbody back to kinematic

        }

        //----------------------------------------------------------------------

        void Death()                                               // when the enemy is killed
        {
            isDead = true;                                            // the enemy is dead

            deadTime = 0;

            if (disableCapsuleColliders)
                capsuleCollider.isTrigger = false;                        // capsule collider is no longer a trigger
            
            if (actualAnimator)
                actualAnimator.SetTrigger("Dead");                  // activate the dead animation

            if (enemyAudioSource)                                       // if enemyAudioSource is not null
            {
                enemyAudioSource.clip = deathClip;                      // change the current AudioClip
                enemyAudioSource.Play ();                               // play the enemy death sound
            }

            if (deadExplosionParticle)
            {
                GameObject exp;            
                
                exp = Instantiate(deadExplosionParticle,transform.position,Quaternion.identity);
                
                Destroy(exp,4.0f);
            }

            if (dissapearOnDead)
                transform.position = BasicDefines.TOO_FAR_POSITION;

            actualRigidBody.isKinematic = false;       
        }

        //----------------------------------------------------------------------

        public void StartSinking()
        {
           

        }
    }
}
