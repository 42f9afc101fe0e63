/*
 * Each frame, passes the main camera's transform to the minimap handler as its player transform,
 * when both exist.
 */
using UnityEngine;

namespace RALNEVAN.RFPSMP2
{
	public class MiniMapInformer : MonoBehaviour
	{
		void Update ()
		{
			if (MiniMapHandler.Singleton && Camera.main) {			
				MiniMapHandler.Singleton.playerTransform = Camera.main.transform;
			}
		}
	}
}
