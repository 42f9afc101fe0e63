/*
 * A Catmull-Rom curve through the added points, walked by arc length in the same units as the
 * points. The curve is built when a point is added with last set: it is sampled at about steps
 * points in all (at least one per segment) and the lengths between samples are summed, so
 * TotalLength is the length of the curve and GetPoint(length) is the point that far along it. A
 * caller advances ActualLength with UpdateUntilEnd, which stops at the end and raises EndState, or
 * with Update, which loops back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEVAN.Generic
{
	public class GenericSplineFunction
	{
		List<Vector3>	pointList			= new List<Vector3>();
		List<Vector3>	sampleList			= new List<Vector3>();
		List<float>		sampleLengthList	= new List<float>();

		int		steps			= 100;
		float	actualLength	= 0;
		float	totalLength		= 0;
		bool	endState		= false;

		public GenericSplineFunction ()
		{
		}

		public GenericSplineFunction (int steps)
		{
			this.steps = steps;
		}

		public void AddPoint (Vector3 point, bool last = false)
		{
			pointList.Add(point);

			if(last)
				Build();
		}

		/// <summary>
		/// Removes the points and the curve; ActualLength is kept.
		/// </summary>
		public void Clear ()
		{
			pointList.Clear();
			sampleList.Clear();
			sampleLengthList.Clear();
			totalLength = 0;
		}

		/// <summary>
		/// Example: three points give two segments, so the default 100 steps sample each one 50
		/// times. The end points stand in for the missing neighbours of the first and last
		/// segments.
		/// </summary>
		void Build ()
		{
			sampleList.Clear();
			sampleLengthList.Clear();

			int segments = pointList.Count - 1;
			int stepsPerSegment = Mathf.Max(1, steps / Mathf.Max(1, segments));

			for(int i = 0; i < segments; i++)
			{
				Vector3 p0 = pointList[Mathf.Max(i - 1, 0)];
				Vector3 p1 = pointList[i];
				Vector3 p2 = pointList[i + 1];
				Vector3 p3 = pointList[Mathf.Min(i + 2, segments)];

				for(int s = 0; s < stepsPerSegment; s++)
					sampleList.Add(CatmullRom(p0, p1, p2, p3, (float)s / stepsPerSegment));
			}
			sampleList.Add(pointList[pointList.Count - 1]);

			totalLength = 0;
			sampleLengthList.Add(0);
			for(int i = 1; i < sampleList.Count; i++)
			{
				totalLength += Vector3.Distance(sampleList[i - 1], sampleList[i]);
				sampleLengthList.Add(totalLength);
			}
		}

		Vector3 CatmullRom (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			return 0.5f * ((2.0f * p1) + ((-p0 + p2) * t)
				+ (((2.0f * p0) - (5.0f * p1) + (4.0f * p2) - p3) * (t * t))
				+ ((-p0 + (3.0f * p1) - (3.0f * p2) + p3) * (t * t * t)));
		}

		public float TotalLength
		{
			get
			{
				return totalLength;
			}
		}

		public float ActualLength
		{
			get
			{
				return actualLength;
			}
			set
			{
				actualLength = value;
			}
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

		public void ForceEnd ()
		{
			actualLength = totalLength;
			endState = true;
		}

		/// <summary>
		/// Lengths below 0 give the first point and lengths past TotalLength the last one; with
		/// no curve built it returns Vector3.zero.
		/// </summary>
		public Vector3 GetPoint (float length)
		{
			if(sampleList.Count == 0)
				return Vector3.zero;

			if(length <= 0)
				return sampleList[0];

			if(length >= totalLength)
				return sampleList[sampleList.Count - 1];

			// First sample whose summed length reaches the given length.
			int low = 1;
			int high = sampleList.Count - 1;
			while(low < high)
			{
				int middle = (low + high) / 2;
				if(sampleLengthList[middle] < length)
					low = middle + 1;
				else
					high = middle;
			}

			float proportion = (length - sampleLengthList[low - 1]) / (sampleLengthList[low] - sampleLengthList[low - 1]);

			return Vector3.Lerp(sampleList[low - 1], sampleList[low], proportion);
		}

		public Vector3 GetActualPoint ()
		{
			return GetPoint(actualLength);
		}

		/// <summary>
		/// Clamps at TotalLength and raises EndState there; a curve of length 0 ends at once.
		/// </summary>
		public void UpdateUntilEnd (float amount)
		{
			actualLength += amount;

			if(actualLength >= totalLength)
			{
				actualLength = totalLength;
				endState = true;
			}
			else
			{
				endState = false;
			}
		}

		/// <summary>
		/// Loops: past TotalLength it wraps, so a length of 12 on a curve of 10 goes on from 2.
		/// </summary>
		public void Update (float amount)
		{
			actualLength += amount;

			if(actualLength > totalLength)
				actualLength = (totalLength > 0) ? actualLength % totalLength : 0;
		}
	}
}
