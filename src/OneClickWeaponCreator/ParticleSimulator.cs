/*
 * On Awake, runs a legacy ParticleEmitter ahead by 100 simulated seconds, so its particles already
 * exist when it is first seen.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class ParticleSimulator : MonoBehaviour
	{
		public void Awake()
		{
			if(GetComponent<ParticleEmitter>())
			{
				GetComponent<ParticleEmitter>().emit = true;
				for (int i = 0; i < 100; i++)
				{
					GetComponent<ParticleEmitter>().Simulate(1.0f);
				}
			}
		}
	}
}
