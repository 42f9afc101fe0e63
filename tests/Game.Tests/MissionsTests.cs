/*
 * Checks the mission flow in xvr5: a marker shows its description, the button or M starts it while
 * no other mission runs, and states move from inactive to working, finishing and done, with a text
 * and a sound at each step. Run clears the three static singletons before each load, and Begin
 * stands the player on a mission's marker and presses M. Money and mission state are checked both
 * in memory and in the save files under persistentDataPath; the last saved state is read back on a
 * later run. Settings changed on the static ads defines and the console are restored in finally
 * blocks, since tests share them.
 */
using System;
using System.IO;
using System.Linq;
using RALNEVAN.Generic;
using RALNEVAN.OneClickAdvertising;
using AdDefines = RALNEVAN.OneClickAdvertising.BasicDefines;
using RALNEVAN.OneClickMissionCreator;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.RFPSMP2;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionsTests
    {
        /// <summary>xvr5 in a new process: the two savers and the ad handler are static singletons a process loads once.</summary>
        static void Run(bool first = true)
        {
            // Clearing the singletons before loading lets the new scene's instances take their
            // place instead of the previous run's; NextRun is used when a test needs what the
            // earlier run saved.
            MissionDiskSaver.Singleton = null;
            SavegamesHandler.Singleton = null;
            AdversitingHandler.Singleton = null;
            if (first) Play.FirstRun("xvr5"); else Play.NextRun("xvr5");
        }

        /// <summary>
        /// Returns the first matching mission in the scene, or null if there is none.
        /// </summary>
        static T Mission<T>() where T : GenericMission => UnityEngine.Object.FindObjectOfType<T>();

        static void Stand(Vector3 at)
        {
            MainCharacter.Singleton.transform.position = at;
            // Three frames let the marker trigger see the player before anything is checked.
            Play.Do("frames 3");
        }

        static T Begin<T>() where T : GenericMission
        {
            T mission = Mission<T>();
            Stand(mission.transform.position);
            // Begin returns the mission after one frame, before any of its later timed steps.
            Play.Do("key M", "frames 1");
            return mission;
        }

        static string Info => Play.Text("MisisionSpecificInformationText");
        static int Money => SavegamesHandler.Singleton.parameters.playerMoney;
        /// <summary>
        /// Reads a save file as text; it throws if the file was never written.
        /// </summary>
        static string SaveFile(string name) => File.ReadAllText(Application.persistentDataPath + "/RALNEVAN/[____SAVE]/" + name);

        [Fact]
        public void MissionMarkerShowsTheDescriptionAndTheButtonOrMStartsItWhenNoOtherRuns()
        {
            Run();
            Mission_GetCash cash = Mission<Mission_GetCash>();
            Stand(cash.transform.position);
            Assert.Equal("GET 200$ MORE", Play.Text("MissionDescriptionText"));
            Stand(Vector3.zero);
            // Away from the marker, the description is gone after 0.3 s.
            Play.Do("wait 0.3");
            Assert.Null(Play.Text("MissionDescriptionText"));

            Stand(cash.transform.position);
            Play.Do("press MissionStartingButton", "frames 2");
            Assert.Equal(GenericMission.cState.working, cash.state);
            Assert.Equal("Mission starting", Info);
            // The description stays hidden while the mission runs, even with the player on its
            // marker.
            Assert.Null(Play.Text("MissionDescriptionText"));

            Mission_Story story = Mission<Mission_Story>();
            Stand(story.transform.position);
            Assert.Equal("LISTEN TO THE STORY", Play.Text("MissionDescriptionText"));
            // Pressing M at a second marker while the cash mission works leaves that mission
            // inactive.
            Play.Do("key M", "frames 1");
            Assert.Equal(GenericMission.cState.inactive, story.state);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MissionLifecycleAnnouncesWithSoundsPaysIntoTheSavedMoneyAndSavesBoth()
        {
            // Advertising is switched off only for this test and set back on in finally.
            AdDefines.ADVERTISING_ENABLED = false;
            try
            {
                Run();
                AudioSource sound = Play.Find("MissionHandler").GetComponent<AudioSource>();
                Mission_GetCash cash = Begin<Mission_GetCash>();
                Assert.Equal("Mission starting", Info);
                Assert.Equal("MissionStarted", sound.clip.name);
                Assert.True(sound.isPlaying);

                // 600 exceeds the 200 asked for; the stages then come about 2 s apart: finishing
                // at 2.1 s, "Well done" at 4.2 s and the payout at 6.3 s.
                MissionHandler.Singleton.IncreasePlayerMoney(600);
                Play.Do("wait 2.1");
                Assert.Equal(GenericMission.cState.finishing, cash.state);
                Play.Do("wait 2.1");
                Assert.Equal("Well done", Info);
                Assert.Equal("MissionCompleted", sound.clip.name);
                // The reward is not paid until the last stage: money is 600 at "Well done" and
                // 1100, that is 600 plus 500, once done.
                Assert.Equal(600, Money);
                Play.Do("wait 2.1");
                Assert.Equal("You win 500$", Info);
                Assert.Equal("GetMoney", sound.clip.name);
                Assert.Equal(GenericMission.cState.done, cash.state);
                Assert.Equal(1100, Money);
                // The savegame's first line holds the money, and the mission file marks Mission_2
                // as 0, meaning done.
                Assert.StartsWith("1100\n", SaveFile("Savegames/_Savegame.dat"));
                Assert.Contains("Mission_2 = 0\n", SaveFile("Missions/_Missions.dat"));
                // showAdsOnEnd asked for a video, which with advertising disabled pays at once
                Assert.Equal(2500, AdversitingHandler.Singleton.actualPlayerMoney);
                Assert.Empty(Engine.Errors);
            }
            finally { AdDefines.ADVERTISING_ENABLED = true; }
        }

        [Fact]
        public void DriveToPlaceInACarShowsTheYardsLeftAndFinishesWithinFour()
        {
            Run();
            Mission_DriveToPlace drive = Begin<Mission_DriveToPlace>();
            Play.Do("frames 1");
            // Before a car is entered, the target stays hidden and the text asks for a car.
            Assert.Equal("Take a car", Info);
            Assert.False(drive.placeToGo.gameObject.activeSelf);

            // (8, 0, 2) is close enough to the car named Real for EnterVehicle.
            Stand(new Vector3(8, 0, 2));
            Play.Do("press EnterVehicle", "frames 2");
            Transform car = Play.Find("Real").transform;
            // 10 units from the target gives "10 yards left", and the target and its minimap
            // indicator appear.
            car.position = drive.placeToGo.position + new Vector3(0, 0, 10);
            Play.Do("frames 2");
            Assert.Equal("10 yards left", Info);
            Assert.True(drive.placeToGo.gameObject.activeSelf);
            Assert.True(drive.placeToGo.GetComponent<MiniMapIndicator>().isActive);
            // 3 units from the target is within four, so the mission moves to finishing and the
            // target is hidden again.
            car.position = drive.placeToGo.position + new Vector3(3, 0, 0);
            Play.Do("frames 2");
            Assert.Equal(GenericMission.cState.finishing, drive.state);
            Assert.False(drive.placeToGo.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DriveToPlaceInTheWrongVehicleSaysSoAndLeavingItDoesNotFailButLeavingTheCarAfterASecondDoes()
        {
            Run();
            Mission_DriveToPlace drive = Begin<Mission_DriveToPlace>();
            Stand(new Vector3(8, 0, 2));
            Play.Do("press EnterVehicle", "frames 1");
            GenericMainCharacter seat = Play.Find("Real").GetComponent<GenericMainCharacter>();
            // Switching the vehicle type to air while the player is inside makes the mission
            // reject it.
            seat.controllableType = GenericMainCharacter.cControllableType.air;
            Play.Do("frames 2");
            Assert.Equal("This is not a car", Info);
            Assert.False(drive.placeToGo.gameObject.activeSelf);
            // Leaving the wrong vehicle after 1.1 s resets the text to "Take a car" and keeps the
            // mission working.
            Play.Do("wait 1.1", "press LeaveVehicle", "frames 2");
            Assert.Equal("Take a car", Info);
            Assert.Equal(GenericMission.cState.working, drive.state);

            seat.controllableType = GenericMainCharacter.cControllableType.land;
            Stand(new Vector3(8, 0, 2));
            // In a land vehicle, leaving after 1.1 s fails the mission and returns it to inactive.
            Play.Do("press EnterVehicle", "wait 1.1", "press LeaveVehicle", "frames 2");
            Assert.Equal("Mission failed", Info);
            Assert.Equal(GenericMission.cState.inactive, drive.state);
        }

        [Fact]
        public void GetCashShowsTheMoneyLeftAndFinishesWhenThePlayerWalksIntoTwoMoneyDrops()
        {
            Run();
            // With 100 already held, the cash mission shows "200$ left!" after 2.1 s.
            MissionHandler.Singleton.IncreasePlayerMoney(100);
            Mission_GetCash cash = Begin<Mission_GetCash>();
            Play.Do("wait 2.1");
            Assert.Equal("200$ left!", Play.Text("MissionMinimalInformationText"));
            // A probability of 100 makes each hit pedestrian drop an item.
            RALNEVAN.SMS.CatchableItemsHandler.Singleton.probabilityToThrowSomething = 100;
            for (int i = 1; i <= 2; i++)
            {
                Play.Find("Pedestrian" + i).GetComponent<RALNEVAN.PACS.PedestrianIndividual>().ReceiveHit(null, Vector3.zero, Vector3.zero, 100, 0);
                // Takes the newest drop and stands on it at ground level; two pickups are needed
                // to finish.
                Vector3 drop = UnityEngine.Object.FindObjectOfType<RALNEVAN.SMS.CatchableItem>().transform.position;
                Stand(new Vector3(drop.x, 0, drop.z));
            }
            Assert.Equal(GenericMission.cState.finishing, cash.state);
        }

        [Fact]
        public void KillSomeoneBringsTheSoldiersBackWithIconsCountsThemAndFinishesWhenAllAreDead()
        {
            Run();
            Mission_KillSomeone kill = Begin<Mission_KillSomeone>();
            // Starting the mission activates every soldier with a minimap indicator, and every
            // crowd member.
            Assert.All(kill.enemyList, e => Assert.True(e.gameObject.activeSelf && e.GetComponent<MiniMapIndicator>() != null));
            Assert.All(kill.crowdList, c => Assert.True(c.gameObject.activeSelf));
            Play.Do("frames 1");
            Assert.Equal("2 ENEMIES STILL ALIVE!", Info);

            MainCharacter first = kill.enemyList[0];
            // Once dead, the soldier's indicator is removed from the minimap list and from the
            // soldier, and the count shows one enemy left.
            Assert.Contains(first.GetComponent<MiniMapIndicator>(), MiniMapHandler.Singleton.indicatorList);
            first.ReceiveAttack(1000, "test");
            Play.Do("frames 2");
            Assert.Equal("1 ENEMY STILL ALIVE!", Info);
            Assert.Null(first.GetComponent<MiniMapIndicator>());

            kill.enemyList[1].ReceiveAttack(1000, "test");
            // With both soldiers dead, the mission is finishing 4.1 s later and the soldiers are
            // deactivated.
            Play.Do("wait 4.1");
            Assert.Equal(GenericMission.cState.finishing, kill.state);
            Assert.All(kill.enemyList, e => Assert.False(e.gameObject.activeSelf));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AKilledCrowdMemberFailsTheMissionWhichCanBeTriedAgainWithEveryoneBack()
        {
            Run();
            Mission_KillSomeone kill = Begin<Mission_KillSomeone>();
            Play.Do("frames 1");
            kill.enemyList[0].ReceiveAttack(1000, "test");
            // the basic gun takes 25 a shot: the fourth kills the crowd member ahead, who runs towards the dead soldier
            Vector3 crowd = kill.crowdList[0].transform.position;
            // Stands 8 units behind the crowd member in z so the shots hit it.
            Stand(new Vector3(crowd.x, 0, crowd.z - 8));
            // Presses are spaced 0.35 s apart so each fires a separate shot.
            for (int i = 0; i < 4; i++) Play.Do("press Action", "wait 0.35");
            Assert.True(kill.crowdList[0].GetDead());
            Assert.Equal("Mission failed", Info);
            Assert.Equal(GenericMission.cState.inactive, kill.state);
            Assert.All(kill.enemyList, e => Assert.False(e.gameObject.activeSelf));

            // Starting again brings the crowd member and the soldiers back alive, with the count
            // at 2.
            Begin<Mission_KillSomeone>();
            Play.Do("frames 1");
            Assert.Equal(GenericMission.cState.working, kill.state);
            Assert.False(kill.crowdList[0].GetDead());
            Assert.False(kill.enemyList[0].GetDeadState());
            Assert.Equal("2 ENEMIES STILL ALIVE!", Info);
        }

        [Fact]
        public void StoryStepFinishesAsSoonAsItStartsSilentlyAndPaysNothing()
        {
            Run();
            Mission_Story story = Begin<Mission_Story>();
            Play.Do("frames 1");
            // The story step goes straight to finishing with no text and no sound, and is done 4.1
            // s later.
            Assert.Equal(GenericMission.cState.finishing, story.state);
            Assert.Null(Info);
            Assert.False(Play.Find("MissionHandler").GetComponent<AudioSource>().isPlaying);
            Play.Do("wait 4.1");
            Assert.Equal(GenericMission.cState.done, story.state);
            Assert.Null(Info);
            // No money is paid, yet index 3 of the to-do list is set to 0.
            Assert.Equal(0, Money);
            Assert.Equal(0, MissionDiskSaver.Singleton.listOfMissionsToBeDone[3]);
        }

        [Fact]
        public void MissionsOnDiskAreReadBackOnTheNextRunAndRestartMissionsSetsThemAllToDo()
        {
            Run();
            Begin<Mission_Story>();
            Play.Do("wait 4.2");
            // Empty entries are dropped, so a trailing newline does not add a line.
            string[] lines = SaveFile("Missions/_Missions.dat").Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(200, lines.Length);
            // Line index 3 holds Mission_4, the same index 3 checked in listOfMissionsToBeDone;
            // the other 199 lines stay 1, still to do.
            Assert.Equal("Mission_4 = 0", lines[3]);
            Assert.Equal(199, lines.Count(l => l.EndsWith(" = 1")));

            Run(first: false);
            // The next run reads the 0 back, so M at the story marker leaves it inactive.
            Assert.Equal(0, MissionDiskSaver.Singleton.listOfMissionsToBeDone[3]);
            Mission_Story story = Begin<Mission_Story>();
            Assert.Equal(GenericMission.cState.inactive, story.state);

            // RestartMissions writes every mission back to 1, after which M starts the story
            // again.
            MissionDiskSaver.Singleton.RestartMissions();
            Assert.DoesNotContain(" = 0", SaveFile("Missions/_Missions.dat"));
            Play.Do("key M", "frames 1");
            Assert.NotEqual(GenericMission.cState.inactive, story.state);
        }

        [Fact]
        public void AdsRunEveryFrameOfTheGameFirstAfterNineSecondsThenEveryPeriodWithNothingShowing()
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            // Counts log lines equal, after trimming, to the ShowVideo call from Update for the
            // given line name.
            Func<string, int> count = line => log.ToString().Split('\n').Count(l => l.Trim() == "ShowVideo -> AdversitingHandler:Update " + line);
            Console.SetOut(log);
            // A period of 10 instead of 180 keeps the test short; it is set back to 180 in
            // finally.
            AdDefines.TIME_PERIOD_TO_SHOW_ADVERTISING = 10f;    // 180 s in the game
            try
            {
                Run();
                // Nothing is shown by 8.9 s; between 8.9 and 9.1 s the "A2" call happens once.
                Play.Do("wait 8.9");
                Assert.DoesNotContain("ShowVideo", log.ToString());
                Play.Do("wait 0.2");
                Assert.Equal(1, count("A2"));
                Play.Do("wait 1");
                // The first "B" call comes by 10.1 s; the second comes between 19.9 and 20.1 s,
                // one period later, while "A2" stays at one.
                Assert.Equal(1, count("B"));
                Play.Do("wait 9.8");
                Assert.Equal(1, count("B"));
                Play.Do("wait 0.2");
                Assert.Equal(2, count("B"));
                Assert.Equal(1, count("A2"));
                // The ad handler's money stays 0.
                Assert.Equal(0, AdversitingHandler.Singleton.actualPlayerMoney);
            }
            finally
            {
                // Console output is restored even if an assertion fails, so later tests write to
                // the real console.
                Console.SetOut(console);
                AdDefines.TIME_PERIOD_TO_SHOW_ADVERTISING = 180f;
            }
        }
    }
}
