/*
 * Extends the traffic handler so each registered car gets the components this game needs. A car
 * without one gains a ManageableVehicleExtended flagged as traffic and a DecalAndParticleType set
 * to metal particles with no decal. Every ManageableVehicle in the list receives the handler's
 * runner probability. As in the individual handler, the list is rescanned whenever its count
 * changes, and the presence checks keep components from being added twice.
 */
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using RALNEVAN.FTS;

namespace RALNEVAN.SMS
{
    public class TrafficVehicleHandlerExtended : TrafficVehicleHandler
	{
		bool weHaveToAddComponents = true;
		int handledGenericObjectCount = 0;

		protected override void UpdateExtended()
		{
			// Pooled vehicles register only when first switched on, so a changed list has new ones.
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
					if (genericObjectList[i].GetComponent<CarTrafficVehicle>() && !genericObjectList[i].GetComponent<SandboxMegaSystem.ManageableVehicleExtended>())
					{
						SandboxMegaSystem.ManageableVehicleExtended actualManageableVehicleExtended = genericObjectList[i].gameObject.AddComponent<SandboxMegaSystem.ManageableVehicleExtended>();
						// The flag is set right after AddComponent, before the new component's
						// Start runs.
						actualManageableVehicleExtended.isATrafficVehicle = true;
					}

					// This comes after the add above, so a freshly added
					// ManageableVehicleExtended, which derives from ManageableVehicle, also
					// receives the probability. Every scan writes it again.
					if (genericObjectList[i].GetComponent<RALNEVAN.RFPSMP2.ManageableVehicle>())
					{
						genericObjectList[i].GetComponent<RALNEVAN.RFPSMP2.ManageableVehicle>().probabilityToBeARunner = probabilityToGetRunnerCars;
					}

					if (genericObjectList[i].GetComponent<CarTrafficVehicle>() && !genericObjectList[i].GetComponent<DecalAndParticleType>())
					{
						DecalAndParticleType actualDecalAndParticleType = genericObjectList[i].gameObject.AddComponent<DecalAndParticleType>();
						actualDecalAndParticleType.decalType = DecalAndParticleType.DecalType.noDecal;
						actualDecalAndParticleType.particleType = DecalAndParticleType.ParticleType.metal;
					}
				}
			}
		}
	}
}
