/*
 * Offers animation-event handlers named ExecuteEvent, ItemUsed, footStep and similar, each taking
 * one float and doing nothing, so events with these names find a receiving method.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
	public class AnimatedModelEventReceiver : MonoBehaviour
	{
		public AnimatedModelEventReceiver ()
		{
		
		}

		public void ExecuteEvent (float theValue)
		{
		}

		public void ExecuteEventNoUpperTransition (float theValue)
		{
		}

		public void ItemUsed (float theValue)
		{
		}

		public void TurnoffCollider (float theValue)
		{
		}

		public void footStep (float theValue)
		{
		}
	}
}
