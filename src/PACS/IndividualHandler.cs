/*
 * Runs the pedestrians of one scene. Every individual registers itself in genericObjectList when
 * it starts, and tells the handler through NewIndividualKilling when it is killed, which does
 * nothing here. scaryRadious is the size of the scary zones the handler makes. Subclasses add
 * their setup and their work for each frame through AwakeExtended and UpdateExtended.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Generic;

namespace RALNEVAN.PACS{
	public class IndividualHandler : MonoBehaviour {

		public float scaryRadious=20f;

		[HideInInspector]
		public List<GenericObjectBase> genericObjectList=new List<GenericObjectBase>();

		void Awake () {
			AwakeExtended();
		}

		void Update () {
			UpdateExtended();
		}

		protected virtual void AwakeExtended () {
		}

		protected virtual void UpdateExtended () {
		}

		public virtual void NewIndividualKilling (GameObject actualIndividual, string hudName) {
		}
	}
}
