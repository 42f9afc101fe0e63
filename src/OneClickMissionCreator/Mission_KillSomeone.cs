/*
 * Mission in which every listed enemy must die while no crowd member does. At load the enemies and
 * crowd are moved under a shared container and their positions stored in index-aligned lists.
 * Reset hides them all and drops the enemies' minimap icons; the first working frame puts each
 * back at its stored spot, resurrects it and gives enemies a fresh icon. Afterwards each frame
 * fails on any dead crowd member, counts living enemies for the HUD and, at zero, waits about 4
 * seconds, hides the enemies and calls Finish.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.RFPSMP2;
using RALNEVAN.PACS;
using RALNEVAN.Generic;
using RALNEVAN.Basics;
using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.OneClickMissionCreator
{
    public class Mission_KillSomeone : GenericMission
    {
        // We need to work as if is a finite machine state

        enum cOwnState
        {
            putEnemies,
            lookForEnabledEnemies,
            finishing
        }

        //variables in the inspector
        public new List<MainCharacter> enemyList = new List<MainCharacter>();
        public List<GenericIndividual> crowdList = new List<GenericIndividual>();

        public string informationTextForOneEnemy = "1 ENEMY STILL ALIVE!";
        public string informationTextForMultipleEnemy = " ENEMIES STILL ALIVE!";

        //-------------------------------
        //specific stuff

        List<Vector3> enemyListBasePosition = new List<Vector3>();
        List<Vector3> crowdListBasePosition = new List<Vector3>();

        Mission_KillSomeone.cOwnState ownState = Mission_KillSomeone.cOwnState.putEnemies;
        float counterBeforeRealFinish = 4.0f;

        //-------------------------------------------------

        protected override void LoadGenericSpecifics()
        {
            //We need to save the base position of each enemy, because they must be removed at the start
            //inactive, and then try in some areas

            GameObject missionsStuff = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists("_MISSIONS_STUFF");

            for (int i = 0; i < enemyList.Count; ++i)
            {
                // Reparenting keeps world positions, so the stored base positions stay where the
                // designer placed them.
                enemyList[i].transform.parent = missionsStuff.transform;
                enemyListBasePosition.Add(enemyList[i].transform.position);
            }

            for (int i = 0; i < crowdList.Count; ++i)
            {
                crowdList[i].transform.parent = missionsStuff.transform;
                crowdListBasePosition.Add(crowdList[i].transform.position);
            }
        }

        public override void Reset()
        {
            counterBeforeRealFinish = 4.0f;

            for (int i = 0; i < enemyList.Count; ++i)
            {
                enemyList[i].gameObject.SetActive(false);
                // Removes the icon added by a previous run so putEnemies does not stack a second
                // one.
                GameObject.Destroy(enemyList[i].gameObject.GetComponent<MiniMapIndicator>());
            }

            for (int i = 0; i < crowdList.Count; ++i)
            {
                crowdList[i].gameObject.SetActive(false);
            }

            ownState = Mission_KillSomeone.cOwnState.putEnemies;
        }

        protected override void DoWorkingThings()
        {
            switch (ownState)
            {
                case Mission_KillSomeone.cOwnState.putEnemies:

                    for (int i = 0; i < enemyList.Count; ++i)
                    {
                        enemyList[i].gameObject.SetActive(true);
                        enemyList[i].transform.position = enemyListBasePosition[i];
                        enemyList[i].Resurrect("cOwnState.putEnemies A");
                        // A new icon is added on every run; Reset destroys it again before the
                        // next.
                        MiniMapIndicator miniMapIndicator = enemyList[i].gameObject.AddComponent<MiniMapIndicator>();
                        miniMapIndicator.indicatorTexture = MissionHandler.Singleton.genericEnemiesIndicator;
                    }

                    for (int i = 0; i < crowdList.Count; ++i)
                    {
                        crowdList[i].gameObject.SetActive(true);
                        crowdList[i].transform.position = crowdListBasePosition[i];
                        crowdList[i].Resurrect("cOwnState.putEnemies B");
                    }

                    ownState = Mission_KillSomeone.cOwnState.lookForEnabledEnemies;
                    break;

                case Mission_KillSomeone.cOwnState.lookForEnabledEnemies:
                    int count = 0;

                    for (int i = 0; i < crowdList.Count; ++i)
                    {
                        // Any dead crowd member fails the mission.
                        if (crowdList[i].GetDead() == true)
                        {
                            Fail();
                        }
                    }

                    for (int i = 0; i < enemyList.Count; ++i)
                    {
                        // Only active enemies that are not in the dead state count as alive; the
                        // rest lose their minimap icon.
                        if (enemyList[i].gameObject.activeSelf == true && enemyList[i].GetDeadState() == false)
                        {
                            ++count;
                        }
                        else
                        {
                            MiniMapHandler.Singleton.RemoveIndicator(enemyList[i].gameObject.GetComponent<MiniMapIndicator>());
                            GameObject.Destroy(enemyList[i].gameObject.GetComponent<MiniMapIndicator>());
                        }
                    }

                    // With 3 alive the HUD shows "3 ENEMIES STILL ALIVE!", with 1 the single-enemy
                    // text, and with 0 the finishing step starts.
                    if (count == 0)
                    {
                        ownState = Mission_KillSomeone.cOwnState.finishing;
                    }
                    else if (count > 1)
                    {
                        MainHUD.Singleton.ShowMisisionSpecificInformationText (count + informationTextForMultipleEnemy, 1.0f);
                    }
                    else
                    {
                        MainHUD.Singleton.ShowMisisionSpecificInformationText (informationTextForOneEnemy, 1.0f);
                    }
 
                    break;

                case Mission_KillSomeone.cOwnState.finishing:
                    // Waits about 4 seconds after the last kill before hiding the enemies and
                    // finishing.
                    if (counterBeforeRealFinish <= 0.0f)
                    {
                        for (int i = 0; i < enemyList.Count; ++i)
                        {
                            enemyList[i].gameObject.SetActive(false);
                        }

                        Finish();
                    }
                    //this value should left up in 4.0f
                    counterBeforeRealFinish -= Time.deltaTime;
                    break;
            }
        }
    }
}
