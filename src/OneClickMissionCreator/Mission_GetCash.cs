/*
 * Mission that completes once the player's money has risen by cashTarget over its value when the
 * run started. Reset and the saveActualCash step both snapshot the current money, then a 2-second
 * wait precedes the checks. After that each frame shows the remaining amount until it reaches 0,
 * then Finish is called. For example, 1000 money and a 2500 target give 3500; at 3000 the HUD
 * shows "500$ left!".
 */
using UnityEngine;
using RALNEVAN.RFPSMP2;
using RALNEVAN.PACS;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.OneClickMissionCreator
{
    public class Mission_GetCash : GenericMission
    {
        enum cOwnState
        {
            saveActualCash,
            takingMoreCash,
            finishing
        }

        //variables in the inspector
        public int cashTarget = 2500;

        //----------------------------
        //own
        Mission_GetCash.cOwnState ownState = Mission_GetCash.cOwnState.saveActualCash;
        float actualCash = 0.0f;
        float totalCashTarget = 0.0f;

        float timeBeforeTakingMoreCash = 0.0f;

        //--------------------------------

        protected override void LoadGenericSpecifics()
        {
        }

        public override void Reset()
        {
            SavegamesHandler.LoadIfNotExists();
            // LoadIfNotExists above makes sure the save handler exists before its money is read.
            actualCash = (float)SavegamesHandler.Singleton.parameters.playerMoney;
            totalCashTarget = actualCash + cashTarget;
            ownState = Mission_GetCash.cOwnState.saveActualCash;
        }

        protected override void DoWorkingThings()
        {
            switch (ownState)
            {
                case Mission_GetCash.cOwnState.saveActualCash:
                    actualCash = (float)SavegamesHandler.Singleton.parameters.playerMoney;
                    totalCashTarget = actualCash + cashTarget;

                    timeBeforeTakingMoreCash = 2.0f;

                    ownState = Mission_GetCash.cOwnState.takingMoreCash;
                    break;

                case Mission_GetCash.cOwnState.takingMoreCash:
                    if (timeBeforeTakingMoreCash <= 0.0f)
                    {
                        // Money earned before the snapshot does not count; only money above
                        // actualCash reduces this.
                        float leftCash = totalCashTarget - SavegamesHandler.Singleton.parameters.playerMoney;

                        //for shows porpouses
                        if (leftCash <= 0.0f)
                        {
                            leftCash = 0.0f;
                        }

                        if (leftCash > 0)
                        {
                            MainHUD.Singleton.ShowMissionMinimalInformationText(leftCash + "$ left!", 1.0f);
                        }
                        else
                        {
                            ownState = Mission_GetCash.cOwnState.finishing;
                        }
                    }
                    // The timer keeps falling past 0, so after the first 2 seconds the check runs
                    // every frame.
                    timeBeforeTakingMoreCash -= Time.deltaTime;
                    break;

                case Mission_GetCash.cOwnState.finishing:
                    // Finish moves the base state out of working, so this reset of ownState only
                    // matters if DoWorkingThings runs again.
                    ownState = Mission_GetCash.cOwnState.takingMoreCash;
                    Finish();
                    break;
            }
        }
    }
}
