/*
 * Clears a TrailRenderer's existing trail by setting its time to zero for one frame, so the old
 * points expire, then restores the original time. The wait runs as a coroutine hosted by the given
 * MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

namespace RALNEVAN.OneClickWeaponCreator
{
	public static class TrailRendererExtensions
	{
	    public static void Reset (this  TrailRenderer trail, MonoBehaviour instance) 
		{
			instance.StartCoroutine( ResetTrail(trail));
		}
		
		private static IEnumerator ResetTrail (TrailRenderer trail)
		{
		    float trailTime = trail.time;
            trail.time = 0.0f;
		    yield return 0;
		    trail.time = trailTime;
	  	}
	}
}
