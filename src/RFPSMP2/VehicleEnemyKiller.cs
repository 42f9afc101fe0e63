/*
 * Handles solid and trigger hits on a vehicle part. Touching the player reports the
 * ManageableVehicle above this part as near, and touching an enemy kills it if the part moves fast enough.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class VehicleEnemyKiller : MonoBehaviour
    {
        private void OnCollisionEnter(Collision col)
        {
            DoOnColliderDetection(col.collider);
        }

        private void OnTriggerEnter(Collider col)
		{
            DoOnColliderDetection(col);
    	}

        private void DoOnColliderDetection(Collider col)
        {
            MainCharacter mc1 = col.gameObject.GetComponent<MainCharacter>();
            if (mc1 && VehicleHandler.Singleton)
            {
                VehicleHandler.Singleton.NewVehicleNear(BasicFunctions.GetParentManageableVehicle(transform));
            }
            else
            {
                GenericEnemyBase enemy = col.gameObject.GetComponent<GenericEnemyBase>();
                if (enemy)
                {
                    // Speed defaults to 100 when no CarController is on this part or above it, so such
                    // parts kill on any hit. With a CarController, CurrentSpeed must exceed 1; a speed
                    // of 0.5, for example, spares the enemy.
                    float s = 100.0f;
                    if (GetComponentInParent<CarController>())
                    {
                        s = GetComponentInParent<CarController>().CurrentSpeed;
                    }
                    if (s > 1)
                    {
                        enemy.Kill(null, transform.position, transform.position, 100, true);
                    }
                }
            }
        }
    }
}
