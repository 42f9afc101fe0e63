/*
 * Keeps a pool of nine inactive money pickups, created in Awake from a prefab under a shared
 * container, and exposes itself through a static Singleton. When an individual is killed,
 * ThrowNewCatchableItemMoney may take the next pooled pickup in round-robin order, place it near
 * that individual and activate it. After all nine slots have been used, the oldest pickup is moved
 * again even if it is still lying somewhere. OnDestroy clears the static reference.
 */
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using System.Collections.Generic;

namespace RALNEVAN.SMS
{
	public class CatchableItemsHandler : MonoBehaviour
	{
		public static CatchableItemsHandler Singleton = null;
		public CatchableItem CatchableItemMoney;
		List<CatchableItem> CatchableItemMoneyList = new List<CatchableItem>();
		int CatchableItemMoneyIndex = 0;
        public float probabilityToThrowSomething = 30f;

        void Awake()
		{
			Singleton = this;

			GameObject actualContainer = BasicFunctions.CreateContainerIfNotExists("_CATCHABLE_ITEMS");

			if (CatchableItemMoney)
			{
				// Nine copies cap how many money pickups can be active at once.
				for (int i = 0; i < 9; i++)
				{
					CatchableItem actualCatchableItem = Instantiate(CatchableItemMoney);
					actualCatchableItem.transform.SetParent(actualContainer.transform);
					actualCatchableItem.gameObject.SetActive(false);
					CatchableItemMoneyList.Add(actualCatchableItem);
				}
			}
		}

		public void ThrowNewCatchableItemMoney(GameObject actualIndividual)
        {
            // The percentage is compared with an integer roll from 0 to 99, so 30 drops with a 30%
            // chance. The count check skips the throw when no prefab was set and the pool is
            // empty.
            if (Random.Range(0, 100) < probabilityToThrowSomething && CatchableItemMoneyList.Count > 0)
            { 
			    BasicFunctions.IgnoreCollisionsWith(actualIndividual.transform, CatchableItemMoneyList[CatchableItemMoneyIndex].GetComponent<Collider>(), false);
			    // Places the pickup 2 units above and 2 units in front of the individual, along
			    // its own up and forward axes.
			    CatchableItemMoneyList[CatchableItemMoneyIndex].transform.position = actualIndividual.transform.position + 2f * actualIndividual.transform.up + 2f * actualIndividual.transform.forward;
			    CatchableItemMoneyList[CatchableItemMoneyIndex].gameObject.SetActive(true);

			    CatchableItemMoneyIndex++;
			    // Wraps the slot index, so after index 8 comes 0.
			    if (CatchableItemMoneyIndex >= CatchableItemMoneyList.Count)
			    {
				    CatchableItemMoneyIndex = 0;
			    }
            }
		}

        void OnDestroy()
        {
            Singleton = null;
        }

        void Update()
		{	

		}
	}
}
