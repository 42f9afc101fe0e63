/*
 * Plain save-data holder: player money, a distance record and nine spare integers, all zeroed,
 * plus a list of unlock flags and the last scene and starting point. The trailing numbers on the
 * integer fields give each one's slot position from 0 to 10.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN;
using RALNEVAN.Generic;


namespace RALNEVAN.OneClickMissionCreator
{
    public class ConfigurationType
    {
        public List<int> listOfItemsToUnlock = new List<int>();
        public string lastLoadedScene = string.Empty;
        public int lastLoadedStartingPoint = -1;

        public int playerMoney; //0
        public int distanceRecord; //1
        public int placeHolder_1; //2
        public int placeHolder_2; //3
        public int placeHolder_3; //4
        public int placeHolder_4; //5
        public int placeHolder_5; //6
        public int placeHolder_6; //7
        public int placeHolder_7; //8
        public int placeHolder_8; //9
        public int placeHolder_9; //10

        public ConfigurationType()
        {
            playerMoney = 0;
            distanceRecord = 0;
            placeHolder_1 = 0;
            placeHolder_2 = 0;
            placeHolder_3 = 0;
            placeHolder_4 = 0;
            placeHolder_5 = 0;
            placeHolder_6 = 0;
            placeHolder_7 = 0;
            placeHolder_8 = 0;
            placeHolder_9 = 0;

            //---------------------------------------------------
            for (int i = 0; i < BasicDefines.MAX_ITEMS_TO_SAVE; ++i)
            {
                // Fills one zero per slot, so indices 0 to MAX_ITEMS_TO_SAVE - 1 (0 to 39) are
                // valid right after construction.
                listOfItemsToUnlock.Add(0);
            }
            lastLoadedScene = string.Empty;
            // -1 and an empty scene name are the values a fresh configuration starts with.
            lastLoadedStartingPoint = -1;
        }
    }
}
