/*
 * Moves a point along the straight segment from pointA to pointB, measured in the same units as
 * the distance between them. A caller advances actualLength with UpdateUntilEnd, which clamps and
 * raises EndState, or with Update, which loops. The position is read with GetActualPoint, which
 * also sets totalLength to the current A–B distance. SetTarget starts a new segment from the last
 * position returned, so a retarget continues from wherever the last read left it.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericStrightFunction
	{
		Vector3 	pointA													= Vector3.zero;
		Vector3 	pointB													= Vector3.zero;
		Vector3		lastPosition											= Vector3.zero;
		
		float	actualLength	= 0;
		float 	totalLength		= 100;		
		bool 	endState		= false;
		
	    public GenericStrightFunction ()
		{
			pointA = Vector3.zero;
			pointB = Vector3.zero;
			
			lastPosition = pointA;
		}
		
		public void SetInitialPoint (Vector3 initial)
		{
			pointA = initial;
			lastPosition = pointA;
		}
		
		public void SetTarget (Vector3 target)
		{
			pointA = lastPosition;
			pointB = target;
		}
		
		public void setAB (Vector3 A, Vector3 B)
		{
			pointA = A;
			pointB = B;
			lastPosition = pointA;
		}
		
		public bool EndState
		{
		    get
		    {
		        return endState;
		    }
		}
		
		public void Restart ()
		{
			actualLength = 0;
			endState = false;
		}
		
		float amount	= 0;
		
		/// <summary>
		/// Uses whatever totalLength was last set by GetPoint, or 100 before that, so a length of
		/// 50 with the default gives the midpoint.
		/// </summary>
		public Vector3 GetPointPorLength (float length)
		{
			actualProportion = length/totalLength;
			
			lastPosition = actualProportion*pointB+(1.0f-actualProportion)*pointA;
			
			return lastPosition;
		}
		
		public bool MiddleStatePassed
		{
		    get
		    {
				return (actualLength/totalLength) > 0.5f;
		    }
		}
		
		float timePercentage	= 0;
		float actualDistance	= 0;
		
		float actualProportion	= 0;
		
		/// <summary>
		/// Example: with A=(0,0,0), B=(10,0,0) and actualLength 4, the proportion is 0.4 and the
		/// result is (4,0,0). If A and B coincide, it returns pointA and leaves totalLength
		/// unchanged.
		/// </summary>
		public Vector3 GetPoint (float length)
		{
			actualDistance = Vector3.Distance(pointA, pointB);
			if(actualDistance == 0)
				return pointA;
			
			totalLength = actualDistance;
			
			timePercentage = actualLength/totalLength;
			
			lastPosition = timePercentage*pointB+(1.0f-timePercentage)*pointA;
			
			return lastPosition;
		}
		
		public Vector3 GetActualPoint ()
		{
			return GetPoint(actualLength);
		}
		
		/// <summary>
		/// Clamps at totalLength and raises endState. The checks before and after let movement
		/// resume once a new target makes the segment longer.
		/// </summary>
		public void UpdateUntilEnd (float time)
		{
			if(actualLength < totalLength)
				endState = false;
			
			if(!endState)
			{
				amount = time;
				
				actualLength += amount;
				
				if(actualLength > totalLength)
				{
					actualLength = totalLength;
					endState = true;
				}
				else
				{
					endState = false;
				}
			}
			if(actualLength < totalLength)
				endState = false;
		}
		
		/// <summary>
		/// Loops: once actualLength comes within 1 unit of totalLength it restarts at 0, so the
		/// point jumps back to pointA.
		/// </summary>
		public void Update (float time)
		{
			amount = time;
			
			actualLength += amount;
			
			if(actualLength > (totalLength-1.0f))
				Restart();
		}
	}
}
