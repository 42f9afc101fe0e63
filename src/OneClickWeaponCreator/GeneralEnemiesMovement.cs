/*
 * Steers a NavMesh enemy each frame toward the nearest decoy, or toward the main character when no
 * decoy is reported. It keeps doing so only while both the enemy (through GeneralEnemiesHealth)
 * and the character still have life. When the character is missing or either one is out of life,
 * the agent is switched off. It is not switched back on here; GeneralEnemiesHealth re-enables it
 * when the enemy is restored.
 */
namespace RALNEVAN.OneClickWeaponCreator
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.AI;
    using RALNEVAN.Basics;

    //--------------------------------------------------------------------------

    public class GeneralEnemiesMovement : MonoBehaviour
    {       

        NavMeshAgent actualAgent;                 // reference to the nav mesh agent

        GeneralEnemiesHealth enemyHealth;         // reference to the enemy health

        void Awake()                                                             // at the beginning of the aplication
        {
            actualAgent = GetComponent<NavMeshAgent>();
            enemyHealth = GetComponent<GeneralEnemiesHealth>();
            
            // A missing NavMeshAgent or health component deactivates the whole GameObject, which
            // stops Update from running.
            CheckBasicObjects();
        }

        //----------------------------------------------------------------------

        private void CheckBasicObjects()
        {
            // CRITICAL!!!!!!!!!!

            if (!actualAgent)
            {
                Debug.Log("WARNING: you need a NavMeshAgent component for this enemy");
                this.gameObject.SetActive(false);
            }

            // CRITICAL!!!!!!!!!!

            if (!enemyHealth)
            {
                Debug.Log("WARNING: you need a EnemyHealth component for this enemy");
                this.gameObject.SetActive(false);
            }
        }

        //----------------------------------------------------------------------

        void Update()
        {

            if (!MainCharacter.Singleton)
            {
                actualAgent.enabled = false;
                return;
            }

            // currentHealth is read straight from the health component, so an enemy at zero or
            // below stops chasing in the same frame.
            if ((enemyHealth.currentHealth > 0) && (MainCharacter.Singleton.GetLife() > 0))   // if the player and agent are alive...
            {
                if (actualAgent.enabled)
                {
                    // TOO_FAR_POSITION doubles as the no-decoy marker: if it comes back unchanged,
                    // the main character is chased instead.
                    Vector3 nearDecoyPosition = BasicDefines.TOO_FAR_POSITION;
                    
                    if (DecoyHandler.Singleton)
                        nearDecoyPosition = DecoyHandler.Singleton.GetNearDecoyPosition(transform.position);

                    if (nearDecoyPosition != BasicDefines.TOO_FAR_POSITION)
                        actualAgent.SetDestination(nearDecoyPosition);
                    else
                        actualAgent.SetDestination(MainCharacter.Singleton.transform.position);  // ... set the destination of the nav mesh agent to the player                 
                }
            }      
            else                                                                                    // otherwise...       
                actualAgent.enabled = false;                                                        // ... disable the nav mesh agent

        }
    }
}
