/*
 * The scene's mission hub. Awake makes it the Singleton and loads the mission flags
 * (MissionDiskSaver) and the saved game (SavegamesHandler) before any mission can read them. It
 * remembers the mission started last, so only one runs at a time, plays the mission sounds on its
 * AudioSource, adds collected money to the saved game and holds the minimap icon for enemies.
 * It also creates the ad handler, a plain class, and runs its Update every frame.
 */
using UnityEngine;

namespace RALNEVAN.OneClickMissionCreator
{
    public class MissionHandler : MonoBehaviour
    {
        public static MissionHandler Singleton = null;

        public Sprite genericEnemiesIndicator;

        public AudioClip missionStartedSound;
        public AudioClip missionCompletedSound;
        public AudioClip getMoneySound;

        GenericMission actualEnabledMission = null;

        AudioSource audioSource;

        void Awake()
        {
            Singleton = this;

            MissionDiskSaver.LoadIfNotExists();
            SavegamesHandler.LoadIfNotExists();
            RALNEVAN.OneClickAdvertising.AdversitingHandler.LoadIfNotExists("MissionHandler");

            audioSource = GetComponent<AudioSource>();

            if (!audioSource)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        void Update()
        {
            RALNEVAN.OneClickAdvertising.AdversitingHandler.Singleton.Update();
        }

        void OnDestroy()
        {
            Singleton = null;
        }

        public bool GetActualMissionWorking()
        {
            return actualEnabledMission && actualEnabledMission.GetActualMissionWorking();
        }

        public void SetActualEnabledMission(GenericMission mission)
        {
            actualEnabledMission = mission;
        }

        public void PlayMissionStartedSound()
        {
            RALNEVAN.Basics.BasicFunctions.PlaySound(audioSource, missionStartedSound);
        }

        public void PlayMissionCompletedSound()
        {
            RALNEVAN.Basics.BasicFunctions.PlaySound(audioSource, missionCompletedSound);
        }

        public void PlayGetMoneySoundSound()
        {
            RALNEVAN.Basics.BasicFunctions.PlaySound(audioSource, getMoneySound);
        }

        public void IncreasePlayerMoney(int amount)
        {
            SavegamesHandler.Singleton.parameters.playerMoney += amount;
            SavegamesHandler.Singleton.SaveConfig();
        }
    }
}
