/*
 * A pickup that applies its effect and then deactivates itself when an object the shared helper
 * accepts as the main character enters its trigger. For the money type, it rolls a weighted random
 * amount and adds it to the player's money through the mission handler. It is deactivated instead
 * of destroyed, so the pooling handler can place it and switch it on again.
 */
using UnityEngine;
using RALNEVAN.OneClickMissionCreator;
using RALNEVAN.Basics;

namespace RALNEVAN.SMS
{
	public class CatchableItem : MonoBehaviour
	{
		public enum cCatchableItem
		{
			money,
			firstaidkit,
			ammunition
		}

		public cCatchableItem itemType;
		public bool disableOnDistance = true;
		public float healthToRestore = 100f;

        void Start()
        {
            switch (itemType)
            {
                case cCatchableItem.money:
                    break;
                case cCatchableItem.firstaidkit:
                    break;
                case cCatchableItem.ammunition:
                    break;
            }
        }

        void OnEnable()
        {
            switch (itemType)
            {
                case cCatchableItem.money:
                    break;
                case cCatchableItem.firstaidkit:
                    break;
                case cCatchableItem.ammunition:
                    break;
            }
        }

        void OnTriggerEnter(Collider col)
        {
            // The check receives only the collider's name, not the object itself.
            if (BasicFunctions.GetIsMainCharacter(col.name))
            {

                HandleItemType();

                // Deactivating the object also stops further trigger events until the pool
                // reactivates it.
                gameObject.SetActive(false);
            }

        }

        public void HandleItemType()
        {
            switch (itemType)
            {
                case cCatchableItem.money:
                    int amountToReceive = 0;
                    // Random.Range with int arguments excludes the upper bound, so rolls run from
                    // 0 to 99. The thresholds pay 100 with a 40% chance, 200 with 30%, 300 with
                    // 20% and 500 with 10%, an average of 210. For example, a roll of 75 pays 300.
                    int probability = Random.Range(0, 100);
                    // 0 -- 40
                    if (probability < 40)
                        amountToReceive = 100;
                    // 40 -- 70
                    else if (probability < 70)
                        amountToReceive = 200;
                    // 70 -- 90
                    else if (probability < 90)
                        amountToReceive = 300;
                    // 90 -- 100
                    else
                        amountToReceive = 500;

                    // With no mission handler the amount is rolled but never credited.
                    if (MissionHandler.Singleton)
                        MissionHandler.Singleton.IncreasePlayerMoney(amountToReceive);
                    break;
                case cCatchableItem.firstaidkit:
                    break;
                case cCatchableItem.ammunition:
                    break;
            }
        }


    }
}
