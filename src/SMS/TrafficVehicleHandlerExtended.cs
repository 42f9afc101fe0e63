using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using RALNEVAN.FTS;

namespace RALNEVAN.SMS
{
    public class TrafficVehicleHandlerExtended : TrafficVehicleHandler
	{
		bool weHaveToAddComponents = true;

		protected override void UpdateExtended()
		{
			if (weHaveToAddComponents)
			{
				for (int i = 0; i < genericObjectList.Count; i++)
				{
					if (genericObjectList[i].GetComponent<CarTrafficVehicle>() && !genericObjectList[i].GetComponent<SandboxMegaSystem.ManageableVehicleExtended>())
					{
						SandboxMegaSystem.ManageableVehicleExtended actualManageableVehicleExtended = genericObjectList[i].gameObject.AddComponent<SandboxMegaSystem.ManageableVehicleExtended>();
						actualManageableVehicleExtended.isATrafficVehicle = true;
					}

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
