/*
 * Deals damage to a MainCharacter when one of its colliders enters this trigger, scaling the
 * damage by the difficulty multiplier. AI-driven characters are only hit if allowAIKilling is set.
 * Start hides the renderer unless show is on.
 */
namespace RALNEVAN.OneClickWeaponCreator
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.AI;
    using RALNEVAN.Basics;

    //--------------------------------------------------------------------------
    
    public class EnemyKillerElement : MonoBehaviour // MAIN CLASS TO END WITH THE CHARACTER LIFE
    {
        public bool show;

        public float damageWhenAttack = 10; // ... set the amount of damage inflicted on the player when attacking

        public bool allowAIKilling = true;
        
        void Start()
        {
            if (GetComponent<Renderer>())
                GetComponent<Renderer>().enabled = show;
        }

        public void SetDamageWhenAttack(float d)
        {
            damageWhenAttack = d;
        }

        void OnTriggerEnter(Collider c)
        {
            MainCharacter mc = BasicFunctions.GetParentMainCharacter(c.transform);

            if (mc)
            {
                // A player-controlled character (AIType noAI) is always hit. For example, 10
                // damage with a multiplier of 1.5 deals 15.
                if (mc.AIType == MainCharacter.cAIType.noAI || allowAIKilling)
                    mc.ReceiveAttack(damageWhenAttack * BasicFunctions.GetDifficultyMultiplier(), 
                                 "EnemyKillerElement: " + this.gameObject.name + " -> OnTriggerEnter");
            }
        }
    }
}
