/*
 * A MonoBehaviour with a static Singleton field and empty constructor, Awake and Update.
 */
using UnityEngine;
using RALNEVAN.SpecialInput;
namespace RALNEVAN.OneClickWeaponCreator
{
	public class GlobalInputHandler: MonoBehaviour
	{
		public GlobalInputHandler()
		{


		}
		
		public static GlobalInputHandler Singleton; 
		void Awake()
		{

		}
		void Update()
		{



		}
		
	}
}
