/*
 * Lets a 2D button hand itself to the menu handler singleton when it is detected, after the base
 * detection has run.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.Basics;
using RALNEVAN.OneClickCarCreator;
using RALNEVAN.PACS;

namespace RALNEVAN.RFPSMP2
{
    public class MenuButton2D : Button2D
    {
        protected override void Load()
        {
            base.Load();
        }

		protected override void DoWhenDetected()
		{
			base.DoWhenDetected();
			// Skipped when no handler exists.
			if (MenuHandler.Singleton != null) MenuHandler.Singleton.HandleButton(this);
		}
    }
}
