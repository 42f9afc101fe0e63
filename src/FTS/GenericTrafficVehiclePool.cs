/*
 * Prefills one pool of inactive copies of a vehicle prefab, parented under a shared traffic
 * container, and hands them out to paths that were linked to it. The number of copies comes from
 * TrafficVehicleHandler.Singleton.maxPool, so the handler's Awake must run before a pool is built,
 * or the pool stays empty. A vehicle counts as free only while its GameObject is inactive, so a
 * caller has to activate what it gets back.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;

namespace RALNEVAN.FTS {
	public class GenericTrafficVehiclePool
	{
		/// <summary>
		/// Shared by all pools and raised once per pool, so each pool's container name ends in a
		/// different number.
		/// </summary>
		static int GENERIC_TRAFFIC_VEHICLE_POOL_INDEX = 0;

		public GenericTrafficVehicle basePrefab;
		List<GenericTrafficVehicle> GenericTrafficVehicleList = new List<GenericTrafficVehicle>();
		List<TrafficVehiclePath> linkedTrafficVehiclePath = new List<TrafficVehiclePath>();

		public GenericTrafficVehiclePool(GenericTrafficVehicle bp)
		{
			if (bp)
			{
				GENERIC_TRAFFIC_VEHICLE_POOL_INDEX ++;
				basePrefab = bp;

				Transform containerTransform = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists(BasicDefines.TRAFFIC_VEHICLES_CONTAINER_NAME).transform;
				Transform containerTransformpool = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists(basePrefab.gameObject.name + "_Pool_" + GENERIC_TRAFFIC_VEHICLE_POOL_INDEX.ToString()).transform;
				containerTransformpool.parent = containerTransform;
							
				if (TrafficVehicleHandler.Singleton)
				{
					for (int i = 0; i < TrafficVehicleHandler.Singleton.maxPool; i++)
					{
						GenericTrafficVehicle gtv = GameObject.Instantiate(basePrefab);
						gtv.gameObject.name = bp.gameObject.name + "_" + (i + 1).ToString();
						gtv.transform.parent = containerTransformpool;
						gtv.gameObject.SetActive(false);
					
						GenericTrafficVehicleList.Add(gtv);
					}
				}
				else
				{
					Debug.Log("Warning: There is no TrafficVehicleHandler in the scene!");
				}
			}
			else
			{
				Debug.Log("Warning: bp is null");
			}
		}

		public void AddLinkedTrafficVehiclePath(TrafficVehiclePath cpp)
		{
			linkedTrafficVehiclePath.Add(cpp);
		}

		/// <summary>
		/// Unlinks the path; true when no path is linked any more.
		/// </summary>
		public bool RemoveLinkedTrafficVehiclePath(TrafficVehiclePath cpp)
		{
			linkedTrafficVehiclePath.RemoveAll(path => path == cpp);
			return linkedTrafficVehiclePath.Count == 0;
		}

		/// <summary>
		/// Returns the first inactive vehicle, but only for a path that was passed to
		/// AddLinkedTrafficVehiclePath before; returns null if the path is not linked or every
		/// vehicle is active.
		/// </summary>
		public GenericTrafficVehicle GetFreeGenericTrafficVehiclePool(TrafficVehiclePath cp, bool showDebug)
		{
			bool isLinked = false;

			for (int i = 0; i < linkedTrafficVehiclePath.Count; i ++)
			{
				if (linkedTrafficVehiclePath[i].Equals(cp))
				{
					isLinked = true;
					break;
				}
			}

			if (isLinked)
			{
				for (int i = 0; i < GenericTrafficVehicleList.Count; i ++)
				{
					if (!GenericTrafficVehicleList[i].gameObject.activeSelf)
					{
						return GenericTrafficVehicleList[i];
					}
				}
			}

			return null;
		}
	}
}
