/*
 * Declares an empty MonoBehaviour with no fields and no per-frame work.
 */
using RALNEVAN.Basics;
using UnityEngine;

namespace RALNEVAN.FTS {
	public class TrafficPathRoad : MonoBehaviour
	{
	}
}
