/*
 * Base of the individuals of a crowd (pedestrians). On Start it registers itself with the scene's
 * IndividualHandler. Each hit takes its force from life, and a shot that reaches ReceiveHit twice
 * (a lethal bullet arrives as the hit and again as the kill) takes it only once. At 0 life the
 * individual is dead and the handler hears of the killing; Resurrect gives it full life back.
 */
using UnityEngine;

namespace RALNEVAN.Generic
{
    public class GenericIndividual : GenericObjectBase
    {
        public string hudName = "GENERIC INDIVIDUAL";

        private float life = 100;

        private int lastHitFrame = -1;
        private Vector3 lastHitOrigin = Vector3.zero;

        private RALNEVAN.PACS.IndividualHandler actualIndividualHandler = null;

        protected override void StartExtended()
        {
            actualIndividualHandler = FindObjectOfType<RALNEVAN.PACS.IndividualHandler>();

            if (actualIndividualHandler)
                actualIndividualHandler.genericObjectList.Add(this);
            else
                Debug.Log("Warning: There is no IndividualHandler in the scene!");
        }

        public bool GetDead()
        {
            return life <= 0;
        }

        public void ReceiveHit(GenericWeaponBase actualWeapon, Vector3 o, Vector3 p, float force, float strikeSpeed)
        {
            if (GetDead())
                return;

            // The same shot (same frame, same origin) takes life only once
            if (lastHitFrame == Time.frameCount && lastHitOrigin == o)
                return;

            lastHitFrame = Time.frameCount;
            lastHitOrigin = o;

            life -= force;

            if (life <= 0)
            {
                life = 0;

                if (actualIndividualHandler)
                    actualIndividualHandler.NewIndividualKilling(gameObject, hudName);
            }
        }

        public override void Resurrect(string zone)
        {
            life = 100;
        }
    }
}
