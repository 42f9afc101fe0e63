/*
 * Story mission with no start or end text or sound and no payment; DoWorkingThings calls Finish on
 * the first working frame, so it is marked done on disk after the finishing and paying delays.
 */
using UnityEngine;
using RALNEVAN.RFPSMP2;
using RALNEVAN.PACS;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.OneClickMissionCreator
{
    public class Mission_Story : GenericMission
    {
        protected override void LoadGenericSpecifics()
        {
            startingTextOn = false;
            startingSoundOn = false;

            endingTextOn = false;
            endingSoundOn = false;

            missionPayment = 0;
        }

        protected override void DoWorkingThings()
        {
            Finish();
        }
    }
}
