/*
 * Destroys its GameObject m_TimeOut seconds after Awake. If m_DetachChildren is set, children are
 * detached first so they survive.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class TimedObjectDestructor : MonoBehaviour
	{
		[SerializeField] bool m_DetachChildren = false;
		[SerializeField] float m_TimeOut = 1.0f;
		
		private void Awake()
		{
			Invoke("DestroyNow", m_TimeOut);
		}
		
		
		private void DestroyNow()
		{
			if (m_DetachChildren)
			{
				transform.DetachChildren();
			}
			DestroyObject(gameObject);
		}
	}
}
