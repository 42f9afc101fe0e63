using UnityEngine;

using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;
using UnityEngine.UI;

using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.RFPSMP2
{
	public class VehicleHandler : MonoBehaviour
	{
	
		public static VehicleHandler Singleton = null;
		
		/// <summary>
		/// Check if we are inside vehicle.
		/// </summary>
		private bool insideVehicle = false;
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="RFPSMP2.VehicleHandler"/> is inside vehicle.
		/// </summary>
		/// <value><c>true</c> if is inside vehicle; otherwise, <c>false</c>.</value>
		public bool InsideVehicle
		{
			get
			{
				return insideVehicle;
			}
		}
		
		/// <summary>
		/// The lasVehicleNear complex manageable object
		/// </summary>
		private ManageableVehicle lastVehicleNear;
		
		
		/// <summary>
		/// The last used vehicle.
		/// </summary>
		private ManageableVehicle lastUsedVehicle;
		
		
		/// <summary>
		/// Check if super speed cars is active
		/// </summary>
		public bool superSpeedCars = true;
		
		
		/// <summary>
		/// The vehicle camera.
		/// </summary>
		private GenericVehicleCamera VehicleCamera;
		
		/// <summary>
		/// The buttons to enter and exit vehicle
		/// </summary>
		private GameObject EnterVehicleButton;
		
		/// <summary>
		/// The force to leave vehicle this frame without no repositioning.
		/// </summary>
		private bool forceToLeaveVehicleThisFrameWithoutNoRepositioning = false;
		
		void Awake ()
		{
			Singleton = this;
			
			VehicleCamera = gameObject.GetComponentInChildren<GenericVehicleCamera>();
			
			if(VehicleCamera)
			{
				VehicleCamera.gameObject.SetActive(false);
			}
			else
			{
				Debug.Log("WARNING: There is no VehicleCamera as a child");
			}
		}
		
		void OnDestroy()
		{
			Singleton = null;
		}
		
		/// <summary>
		/// Set new vehicle near
		/// </summary>
		/// <returns>The vehicle near.</returns>
		/// <param name="c">The vehicle.</param>
		public void NewVehicleNear(ManageableVehicle c)
		{
			lastVehicleNear = c;
		}
	
		
		/// <summary>
		/// Gets the last position before enter the vehicle
		/// </summary>
		/// <returns>The last vehicle position.</returns>
		private Vector3 LastVehiclePosition()
		{
			return lastVehicleNear.transform.position + 9f * transform.right;
		}
		
		/// <summary>
		/// Leaves the vehicle near.
		/// </summary>
		public void LeaveVehicleNear()
		{
			if(insideVehicle)
			{
				MainCharacter.Singleton.transform.position = LastVehiclePosition();
				MainCharacter.Singleton.GetComponent<Rigidbody>().MovePosition(LastVehiclePosition());
			}
			
			lastVehicleNear = null;
		}
		
		public bool CheckIfWeHaveToLeaveThisVehicle(ManageableVehicle v)
		{
			if(lastUsedVehicle)
			if(v.Equals(lastUsedVehicle))
			{
				forceToLeaveVehicleThisFrameWithoutNoRepositioning = true;
				
				return true;
			}
			
			return false;
		}
		
	
		void Update () 
		{
			if(!MainCharacter.Singleton)
			{
				return;
			}
			
			
			if(!MainHUD.Singleton)
			{
				return;
			}
			
			
			if(!MainHUD.Singleton.PlayerButtons)
			{
				return;
			}
			
			EnterVehicleButton = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(MainHUD.Singleton.PlayerButtons.transform, "EnterVehicleButton").gameObject;
			
			
			bool pressed = false;
			
			
			
			if(RALNEVANCrossPlatformInputManager.GetButtonUp("EnterVehicle"))
			{
				pressed = true;
			}
			
			
			if(RALNEVANCrossPlatformInputManager.GetButtonUp("LeaveVehicle"))
			{
				pressed = true;
			}
			
			
			if(RALNEVANCrossPlatformInputManager.GetButtonUp("LeaveAirVehicle"))
			{
				pressed = true;
			}
			
			
			if(forceToLeaveVehicleThisFrameWithoutNoRepositioning)
			{
				pressed = true;
			}
			
			
			
			if(pressed) // We press key
			if(lastVehicleNear) // A car is near us
			{
				
				
				
				insideVehicle = !insideVehicle;
				
				
				lastVehicleNear.SetInsideVehicle(insideVehicle,"weWantToEnterOrLeaveVehicle");
				
				
				lastVehicleNear.GetVehicleController().useSuperEasySettings =  superSpeedCars;
				
				
				
				if(VehicleCamera)
				{
					bool previousState = VehicleCamera.gameObject.activeSelf;
					VehicleCamera.gameObject.SetActive(insideVehicle);
					VehicleCamera.GetComponent<GenericVehicleCamera>().vehicleController = lastVehicleNear.GetVehicleController();
					
					
					if(previousState != VehicleCamera.gameObject.activeSelf)
					{
						VehicleCamera.NormalUpdate(9999);
					}
				}
				
				
				
				MainCharacter.Singleton.gameObject.SetActive(!insideVehicle);
				
				if(MainHUD.Singleton)
				{
					MainHUD.Singleton.CrosshairAllowed = !insideVehicle;
				}
				
				
				if(!insideVehicle)
				{
					Vector3 newPos = lastVehicleNear.GetAvailablePosition();
					
					if(!forceToLeaveVehicleThisFrameWithoutNoRepositioning)
					{
						MainCharacter.Singleton.RepositionatePlayerDisabledThisFrame();
						MainCharacter.Singleton.transform.position = newPos;
					}
					
					lastVehicleNear = null;
				}
			}
			
			
			if(MainHUD.Singleton.PlayerButtons)
			{
				MainHUD.Singleton.PlayerButtons.SetActive(!insideVehicle);
				
				bool enterButtonEnabled = (!insideVehicle && lastVehicleNear);
				
				EnterVehicleButton.GetComponent<Image>().enabled = enterButtonEnabled;
			}
			
			if(MainHUD.Singleton.CarButtons)
			{
				MainHUD.Singleton.CarButtons.SetActive(insideVehicle && lastVehicleNear && lastVehicleNear.vehicleType == ManageableVehicle.VehicleType.car);
			}
			
			if(MainHUD.Singleton.AirButtons)
			{
				MainHUD.Singleton.AirButtons.SetActive(insideVehicle && lastVehicleNear && (lastVehicleNear.vehicleType == ManageableVehicle.VehicleType.copter || lastVehicleNear.vehicleType == ManageableVehicle.VehicleType.plane));
			}
			
			
			if(lastVehicleNear)
			{
				lastUsedVehicle = lastVehicleNear;
			}
			
			
			if(lastUsedVehicle)
			{
				GenericObjectBase last = lastUsedVehicle.GetComponent<GenericObjectBase>();
				
				if(last)
				{
					last.temporalInfiniteWorkingDistance = true;
				}
			}
			
				
			forceToLeaveVehicleThisFrameWithoutNoRepositioning = false;
		}
		
	
	}
}
