namespace RALNEVAN.OneClickWeaponCreator
{
    using RALNEVAN.Generic;
    using RALNEVAN.Basics;
    using UnityEngine;

    // SCRIPT WITH THE LOGIC FOR A GENERAL ENEMY

    public class GeneralEnemy : GenericEnemyBase
    {
        private GeneralEnemiesHealth enemyHealth;                
        private Animator actualAnimator;                          // reference to the animator component.
        bool playerInRange;                                 // whether or not the player is in range.
        float timer;                                        // timer for counting up to the next attack.
        public bool showOptionalWarnings = false;

        public float timeBetweenAttacks = 0.5f;

        //----------------------------------------------------------------------

        protected override void AwakeExtended()
        {
            enemyHealth = GetComponent<GeneralEnemiesHealth>();
            actualAnimator = GetComponent<Animator>();
            
            CheckBasicObjects();            
        }

        //----------------------------------------------------------------------

        protected override void GetShootedExtended(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, float lifeDamage)
        {            
            enemyHealth.TakeDamage((int)lifeDamage, o, "GeneralEnemy -> GetShootedExtended");
        }

        //----------------------------------------------------------------------
        
        public override void Resurrect(Vector3 position)
        {
            enemyHealth.Restore();
        }

        //----------------------------------------------------------------------

        public override bool GetCanBeRespawned()
        {
            return enemyHealth.IsDead && (enemyHealth.DeadTime >= respawnTime);
        }

        //----------------------------------------------------------------------

        public override bool GetDead()
        {
            return enemyHealth.IsDead;
        }

        //----------------------------------------------------------------------

        private void CheckBasicObjects()
        {
            // CRITICAL!!!!!!!!!!

            if (!enemyHealth)                            
            {
                Debug.Log("WARNING: you need a enemyHealth component for this enemy");
                this.gameObject.SetActive(false);
            }       

            // THIS NOT ALWAYS IS AN ERROR
            
            if (!actualAnimator && showOptionalWarnings)
                Debug.Log("WARNING: there is no actualAnimator component for this enemy");           
        }

        //----------------------------------------------------------------------

        void OnTriggerEnter(Collider col)                       // called when another object enters the enemy trigger
        {
            if (!MainCharacter.Singleton)                       // if character doesn't exist
                return;                                         // ... ignore this

            //----------------------------------------------------------------------

            // check if the player is colliding with this enemy
            if (col.gameObject.Equals(MainCharacter.Singleton.gameObject)     || 
               (MainCharacter.Singleton.CharacterRigidBodyCollider && 
                col.Equals(MainCharacter.Singleton.CharacterRigidBodyCollider)))            
            {
                playerInRange = true;                                       // the player is in range
            }

            //----------------------------------------------------------------------

            // check if the collider is a bullet from character and damage enemy if is true
            GenericPhyBullet gpb = col.gameObject.GetComponent<GenericPhyBullet>();
            if (gpb && gpb.LinkedWeapon)
            {
                lastGenericWeaponBase = gpb.LinkedWeapon;

                enemyHealth.TakeDamage((int)gpb.LinkedWeapon.Damage, gpb.transform.position, "GeneralEnemy -> OnTriggerEnter");
            }
        }

        //----------------------------------------------------------------------

        public override void Kill(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float strikeSpeed, bool forceEnemyExplosion)
        {
            enemyHealth.TakeDamage(100,o,"GeneralEnemy -> Kill");
        }  

        //----------------------------------------------------------------------

        void OnTriggerExit (Collider col)                       // called when another object leaves the enemy trigger
        {        
            if (!MainCharacter.Singleton)                       // if character doesn't exist
                return;                                         // ... ignore this

            // check if the player isn't colliding with this enemy anymore
            if (col.gameObject.Equals(MainCharacter.Singleton.gameObject) || 
                (MainCharacter.Singleton.CharacterRigidBodyCollider && 
                 col.Equals(MainCharacter.Singleton.CharacterRigidBodyCollider)))    
            {
                // ... the player is not in range
                playerInRange = false;
            }
        }

        //----------------------------------------------------------------------

        void Update ()                                          // called when frame is refreshed
        {            
            if (!MainCharacter.Singleton)                       // if character doesn't exist
                return;                                         // ... ignore this
            // add the time since Update was last called to the timer
            timer += Time.deltaTime;

            //----------------------------------------------------------------------
            // check if player is in range and there is a valid timeBetweenAttacks value
            if (timer >= timeBetweenAttacks && playerInRange) 
                Attack("General Enemy -> Update");
            
            // check if the player is dead
            if (MainCharacter.Singleton.GetLife() <= 0 && actualAnimator)
                actualAnimator.SetTrigger("PlayerDead");             
        }

        //----------------------------------------------------------------------

        void Attack(string zone)                                       // attacks the player
        {
            if (!MainCharacter.Singleton)                                     // if character doesn't exist
                return;                                                       // ... ignore this

            timer = 0;                                                      // reset character timer
                                                                            
            // if the player has health to lose && enemy does not have zero health...
            if (MainCharacter.Singleton.GetLife() > 0 && enemyHealth.currentHealth > 0)
            {
                // ... damage the player.
                MainCharacter.Singleton.ReceiveAttack(damageWhenAttack, "Attack in " + zone);  
            }
        }        
    }
}
