using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;
using UnityEngine.UI;

using RALNEVAN.OneClickWeaponCreator;


namespace RALNEVAN.RFPSMP2
{
	public class IndicatorsHandler : MonoBehaviour
	{
	
		private RectTransform actualRect;
		
		public RectTransform ActualRect
		{
			get
			{
				if(!actualRect)
				{
					actualRect = GetComponent<RectTransform>();
				}
				
				return actualRect;
			}
		}
	
	}
	
	
	public class MiniMapHandler : MonoBehaviour
	{
	
		/// <summary>
		/// The singleton.
		/// </summary>
		private static MiniMapHandler singleton;
		
		/// <summary>
		/// The player transform.
		/// </summary>
		[HideInInspector]
		public Transform playerTransform;
		
		/// <summary>
		/// The distance from player.
		/// </summary>
		public float distanceFromPlayer = 3500;
		
		/// <summary>
		/// The maximun distance from player.
		/// </summary>
		public float maximunDistanceFromPlayer = 4000;
		
		
		
		/// <summary>
		/// Gets the singleton, searching the scene for it if it is not already set
		/// </summary>
		/// <value>The instance.</value>
		public static MiniMapHandler Singleton
		{
			get
			{
				return CreateIfNotExists();
			}
		}
		
		/// <summary>
		/// List with all indicators in this minimap!
		/// </summary>
		[HideInInspector]
		public List<MiniMapIndicator> indicatorList = new List<MiniMapIndicator>();
		
		
		/// <summary>
		/// Removes the indicator
		/// </summary>
		/// <param name="i">The indicator.</param>
		public void RemoveIndicator(MiniMapIndicator i)
		{
			indicatorList.Remove(i);
		}
		
		/// <summary>
		/// Finds the minimap in the scene if it is not already set
		/// </summary>
		private static MiniMapHandler CreateIfNotExists()
		{
			if(!singleton)
			{
				MiniMapHandler[] c = FindObjectsOfType<MiniMapHandler>();
				if(c.Length > 0)
				{
					if(c.Length == 1)
					{
						singleton = c[0];
					}
					else
					{
						Debug.Log("WARNING: Only one minimap allowed at the same time");
					}
				}
				else
				{
					Debug.Log("WARNING: There is no canvas for this minimap");
				}
			}
			
			return singleton;
		}
		
		/// <summary>
		/// The mini map base (needed to know some radious distances etc)
		/// </summary>
		private MinimapBase miniMapBase;
		
		/// <summary>
		/// Gets the mini map base.
		/// </summary>
		/// <returns>The mini map base.</returns>
		public MinimapBase GetMiniMapBase()
		{
			return miniMapBase;
		}
		
		
		
		
		/// <summary>
		/// The minimap rect
		/// </summary>
		private RectTransform mapRect;
		
		/// <summary>
		/// The actual indicators handler.
		/// </summary>
		private IndicatorsHandler indicatorsHandler;
		
		/// <summary>
		/// Gets the indicators handler.
		/// </summary>
		/// <value>The indicators handler.</value>
		public IndicatorsHandler IndicatorsHandler
		{
			get
			{
				return indicatorsHandler;
			}
		}
	
	
		/// <summary>
		/// Check if hide indicators if is beyond to radious!
		/// </summary>
		private bool hideIfIsBeyondRadious = true;
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="RFPSMP2.MiniMapHandler"/> hide indicators if is beyond to radious.
		/// </summary>
		/// <value><c>true</c> if hide indicators if is beyond to radious; otherwise, <c>false</c>.</value>
		public bool HideIndicatorsIfIsBeyondToRadious
		{	
			get
			{
				return hideIfIsBeyondRadious;
			}
			
			set
			{
				hideIfIsBeyondRadious = value;
			}
		}
		
		/// <summary>
		/// The actual radious of this minimap
		/// </summary>
		private float actualRadious;
		
		
		/// <summary>
		/// The time before show indicators first time.
		/// </summary>
		private float timeBeforeShowIndicatorsFirstTime = 0f;
		
		
		void Awake ()
		{
			mapRect = GetComponent<RectTransform>();
			
			miniMapBase = GetComponentInChildren<MinimapBase>();
			
			if(miniMapBase)
			{
				indicatorsHandler = GetComponentInChildren<IndicatorsHandler>();
				
				if(indicatorsHandler)
				{
					actualRadious = miniMapBase.GetMapRadius();
				}
				else
				{
					Debug.Log("WARNING: indicatorsHandler missing");
				}
			}
			else
			{
				Debug.Log("WARNING: miniMapBase missing");
			}
		}
		
		/// <summary>
		/// Get the distance to the player
		/// </summary>
		/// <returns>The to player.</returns>
		/// <param name="other">Other.</param>
		private float DistanceToPlayer(Vector3 other)
		{
			return Vector2.Distance(new Vector2(playerTransform.position.x,playerTransform.position.z),new Vector2(other.x,other.z)); // Take first x and then z because we ignoring y, mainly using a 3D vector for no issues
		}
		
		/// <summary>
		/// Updates the indicator
		/// </summary>
		/// <param name="actualIndicator">Actual indicator.</param>
		public void UpdateIndicator(MiniMapIndicator actualIndicator)
		{
			Camera cam = Camera.main;
			
			if(WeAreTheMainCamera.RealCamera)
			{
				cam = WeAreTheMainCamera.RealCamera;
			}
			
			if(!cam)
			{
				return;
			}
			
			playerTransform = cam.transform;
			
			if(playerTransform)
			{
				if(actualIndicator.isActive)
				{
					float distanceToPlayer = DistanceToPlayer(actualIndicator.GetIndicatorPosition());
					
					if(distanceToPlayer > distanceFromPlayer)
					{
						if(hideIfIsBeyondRadious)
						{
							if(actualIndicator.IsIndicatorVisible())
							{
								actualIndicator.HideIndicator("hideIfIsBeyondRadious");
							}
							
							return;
						}
						else
						if(distanceToPlayer > maximunDistanceFromPlayer)
						{
							if(actualIndicator.IsIndicatorVisible())
							{
								actualIndicator.HideIndicator("distance > maximunDistanceFromPlayer");
							}
							
							return;
						}
						
						
						distanceToPlayer = distanceFromPlayer;
					}
					
					if(!actualIndicator.IsIndicatorVisible())
					{
						actualIndicator.ShowIndicator();
					}
					
					Vector3 dif = actualIndicator.GetIndicatorPosition() - playerTransform.position;
					Vector3 difIndicatorOnMap = new Vector3(dif.x,dif.z,0f);
					difIndicatorOnMap.Normalize();
					
					float actualIndicatorSize = (actualIndicator.indicatorSize/2f); // Make a margin to see always the indicator
					float distancePercentual = (distanceToPlayer / distanceFromPlayer) * (actualRadious - actualIndicatorSize);
					difIndicatorOnMap *= distancePercentual;
					
					actualIndicator.SetIndicatorLocalPosition(difIndicatorOnMap);
				}
				else
				if(actualIndicator.IsIndicatorVisible())
				{
					actualIndicator.HideIndicator("actualIndicator.isActive");
				}
			}
		}
		
		
		
		
		void Update ()
		{
			if(timeBeforeShowIndicatorsFirstTime <= 0f)
			{
				for(int i = 0 ; i < indicatorList.Count ; i++)
				{
					indicatorList[i].UpdateIndicator();
				}
				
				if(playerTransform)
				{
					mapRect.rotation = Quaternion.Euler(new Vector3(0f,0f,playerTransform.eulerAngles.y)) ; // Set rotation like the player
				}
			}
			
			timeBeforeShowIndicatorsFirstTime -= Time.deltaTime;
			
		}
	}
}
