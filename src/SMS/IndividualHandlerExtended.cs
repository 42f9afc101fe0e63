/*
 * Extends the individual handler with three behaviours. First, an optional invisible trigger
 * sphere carrying ScaryZone follows the main character after it shoots. Second, a kill drops money
 * and shows a HUD message. Third, every registered pedestrian is given a MecanimPedestrian. The
 * sphere is built once in AwakeExtended and parked at the far position while inactive.
 * UpdateExtended rescans genericObjectList whenever its count changes, so pedestrians registered
 * later also receive the component.
 */
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.PACS;

namespace RALNEVAN.SMS
{
	public class IndividualHandlerExtended : IndividualHandler
	{
		public bool MainCharacterIsAScaryZoneWhenShoots = false;
		GameObject MainCharacterScaryZone;
		float MainCharacterScaryZoneTimer = 0f;
		/// <summary>
		/// Starts true so the first update scans the whole list.
		/// </summary>
		bool weHaveToAddComponents = true;
		/// <summary>
		/// Holds the list count at the last scan; a different count triggers a new scan.
		/// </summary>
		int handledGenericObjectCount = 0;

		protected override void AwakeExtended()
		{
			if (MainCharacterIsAScaryZoneWhenShoots)
			{
				GameObject actualContainer = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists("_SCARY_ZONES");

				MainCharacterScaryZone = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				MainCharacterScaryZone.gameObject.SetActive(false);
				MainCharacterScaryZone.name = "MainCharacterScaryZone";
				// A primitive sphere is one unit across, so this scale makes the zone scaryRadious
				// units across.
				MainCharacterScaryZone.transform.localScale = scaryRadious * Vector3.one;
				MainCharacterScaryZone.transform.position = RALNEVAN.Basics.BasicDefines.TOO_FAR_POSITION;

				MainCharacterScaryZone.transform.parent = actualContainer.transform;
				MainCharacterScaryZone.AddComponent<ScaryZone>();

				// The hidden renderer and trigger collider make the zone a pure detection volume.
				// The kinematic Rigidbody lets trigger events fire without physics moving the
				// sphere.
				MainCharacterScaryZone.GetComponent<Renderer>().enabled = false;
				MainCharacterScaryZone.GetComponent<Collider>().isTrigger = true;

				Rigidbody actualRigidbody = MainCharacterScaryZone.AddComponent<Rigidbody>();
				actualRigidbody.isKinematic = true;
			}
		}

		/// <summary>
		/// Drops money through the pickup pool when one exists, then shows a HUD message built from
		/// hudName, for example "YOU HAVE KILLED A PEDESTRIAN!".
		/// </summary>
		public override void NewIndividualKilling (GameObject actualIndividual, string hudName)
		{
			if (CatchableItemsHandler.Singleton)
			{
				CatchableItemsHandler.Singleton.ThrowNewCatchableItemMoney(actualIndividual);
			}

			if(MainHUD.Singleton)
            {
				MainHUD.Singleton.ShowBasicMessage("YOU HAVE KILLED A " + hudName + "!", 1f);
			}

		}

		protected override void UpdateExtended()
        {
            // The sphere exists only when this flag was set during AwakeExtended.
            if (MainCharacterIsAScaryZoneWhenShoots && GenericMainCharacter.GenericSingleton)
            {
				if (GenericMainCharacter.GenericSingleton.GetHaveRecenltyShooteed())
                {
					MainCharacterScaryZone.transform.position = GenericMainCharacter.GenericSingleton.transform.position;

					MainCharacterScaryZone.gameObject.SetActive(true);
					// Each shot moves the zone to the character and restarts a 22-second window.
					// The timer falls by frame time, and once it reaches zero or below the zone is
					// hidden and parked far away on every frame.
					MainCharacterScaryZoneTimer = 22f;
				}

				if (MainCharacterScaryZoneTimer <= 0f)
				{
					MainCharacterScaryZone.gameObject.SetActive(false);
					MainCharacterScaryZone.transform.position = RALNEVAN.Basics.BasicDefines.TOO_FAR_POSITION;
				}
				MainCharacterScaryZoneTimer -= Time.deltaTime;
			}

			// Pedestrians that register later (a mission's crowd) make a changed list.
			if (genericObjectList.Count != handledGenericObjectCount)
			{
				handledGenericObjectCount = genericObjectList.Count;
				weHaveToAddComponents = true;
			}

			if (weHaveToAddComponents)
			{
				weHaveToAddComponents = false;
				for (int i = 0; i < genericObjectList.Count; i++)
				{
					// Only pedestrians without the component get one, so repeated scans never add
					// a duplicate.
					if (genericObjectList[i].GetComponent<PedestrianIndividual>() && !genericObjectList[i].GetComponent<MecanimPedestrian>())
					{
						genericObjectList[i].gameObject.AddComponent<MecanimPedestrian>();
					}
				}
			}

		}

	}
}
