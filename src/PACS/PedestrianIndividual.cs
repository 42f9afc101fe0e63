/*
 * A pedestrian. It walks the IndividualPath it was placed under, point after point, starting at
 * the nearest one. Inside a scary zone it runs straight away from the zone's centre, and a second
 * after the zone no longer touches it, it walks back to the nearest point of its path. A dead
 * pedestrian does not move.
 */
using UnityEngine;
using RALNEVAN.Generic;

namespace RALNEVAN.PACS{
	public class PedestrianIndividual : GenericIndividual {

		private float walkingSpeed=1.5f;
		private float runningSpeed=5f;

		private IndividualPath actualIndividualPath;
		private int actualPathPointIndex=-1;

		private Vector3 scaryPosition=Vector3.zero;
		private float scaredTimer=0f;

		void Awake () {
			// Taken now, because a mission may move the pedestrian out of its path later
			actualIndividualPath=BasicFunctions.GetParentIndividualPath(transform);
		}

		void OnTriggerStay (Collider col) {
			if (col.GetComponent<GenericScaryZone>()) {
				scaryPosition=col.transform.position;
				scaredTimer=1f;
			}
		}

		void Update () {
			if (GetDead()) {
				return;
			}

			if (scaredTimer>0f) {
				scaredTimer-=Time.deltaTime;
				actualPathPointIndex=-1;

				Vector3 awayDirection=transform.position-scaryPosition;
				awayDirection.y=0f;
				if (awayDirection==Vector3.zero) {
					awayDirection=transform.forward;
				}
				Move(transform.position+awayDirection.normalized*runningSpeed,runningSpeed);
				return;
			}

			if (!actualIndividualPath || actualIndividualPath.pathPointList.Count==0) {
				return;
			}

			if (actualPathPointIndex<0) {
				actualPathPointIndex=GetNearestPathPointIndex();
			}

			Vector3 target=actualIndividualPath.pathPointList[actualPathPointIndex].position;
			target.y=transform.position.y;

			if (Vector3.Distance(transform.position,target)<0.5f) {
				actualPathPointIndex=(actualPathPointIndex+1)%actualIndividualPath.pathPointList.Count;
			}
			else {
				Move(target,walkingSpeed);
			}
		}

		int GetNearestPathPointIndex () {
			int nearestIndex=0;
			for (int i=1; i<actualIndividualPath.pathPointList.Count; i++) {
				if (Vector3.Distance(transform.position,actualIndividualPath.pathPointList[i].position)<Vector3.Distance(transform.position,actualIndividualPath.pathPointList[nearestIndex].position)) {
					nearestIndex=i;
				}
			}
			return nearestIndex;
		}

		void Move (Vector3 target,float speed) {
			Vector3 direction=target-transform.position;
			direction.y=0f;
			if (direction!=Vector3.zero) {
				transform.rotation=Quaternion.LookRotation(direction);
			}
			transform.position=Vector3.MoveTowards(transform.position,target,speed*Time.deltaTime);
		}
	}
}
