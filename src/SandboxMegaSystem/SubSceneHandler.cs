/*
 * Holds the list that each SubScene adds itself to in Start and exposes the handler through a
 * static Singleton set in Awake, which must run before those Start calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.SandboxMegaSystem
{
	public class SubSceneHandler : MonoBehaviour
	{
		public List<SubScene> subSceneList = new List<SubScene>();
		public static SubSceneHandler Singleton = null;

		void Awake ()
		{
			Singleton = this;		
		}
	}
}
