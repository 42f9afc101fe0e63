using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.RFPSMP2
{
	public class WaveHandler: MonoBehaviour
	{
	
		public static WaveHandler Singleton = null;
		
		/// <summary>
		/// The number of waves. Note: The enemies are killed in two phases, first we kill normal enemies and when we kill a minimun
		/// then the bosses are spawned!
		/// </summary>
		public int waveNumber = 4;
		
		/// <summary>
		/// The minimun enemies to kill per wave.
		/// </summary>
		public List<int> minEnemiesToKillPerWaveList = new List<int>();
		
		/// <summary>
		/// The time between waves.
		/// </summary>
		public float timeBetweenWaves = 30f;
		
		/// <summary>
		/// Set the scene list that will automatically changed when we end a wave
		/// </summary>
		public List<UnityEngine.Object> waveSceneList = new List<UnityEngine.Object>();
		
		/// <summary>
		/// The time to next wave.
		/// </summary>
		private float timeToNextWave;
		
		
		/// <summary>
		/// The time in final mode.
		/// </summary>
		private float timeInFinal;
		
		
		private List<EnemyRespawner> enemyRespawnerList = new List<EnemyRespawner>();
		
		
		private enum WaveState
		{
			loading = 0,
			waitingForNext = 1,
			inWave = 2,
			finishedActualWave = 3,
			final = 4
		};
		
		private static WaveState WAVE_STATE;
		private static int ACTUAL_WAVE_INDEX = 0;
		
		
		
		/// <summary>
		/// Refers to the actual index inside waveSceneList
		/// </summary>
		private int actualSceneIndex = 0;
		
		
		void Start ()
		{
		
			if(Singleton)
			{
				DestroyImmediate(gameObject); // We destroy immediately because we want to spawn just one allways
			}
			else
			{
				DontDestroyOnLoad(this);
				
				Singleton = this;
				
				
				while(minEnemiesToKillPerWaveList.Count < waveNumber)
				{
					minEnemiesToKillPerWaveList.Add(1);
				}
			
				Reset();
			}
		}
		
		/// <summary>
		/// Reset after change a level
		/// </summary>
		private void Reset()
		{
			ACTUAL_WAVE_INDEX = 0;
			
			
			BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE = 0;
			BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE = 0;
			
			timeToNextWave = timeBetweenWaves;
		}
		
		/// <summary>
		/// Finds all the enemy spawn instances and hide them all, we enable these when necesary!
		/// </summary>
		private void GetActualEnemySpawnerList()
		{
			enemyRespawnerList.Clear();
			
			enemyRespawnerList = (FindObjectsOfType(typeof(EnemyRespawner)) as EnemyRespawner[]).ToList();
			
			for(int i = 0 ; i < enemyRespawnerList.Count ; i++)
			{
				enemyRespawnerList[i].allowRespawn = false;
			}
		}
		
		/// <summary>
		/// Handles the waves.
		/// </summary>
		private void HandleWaves()
		{
			switch(WAVE_STATE)
			{
			case WaveState.loading:
				
				MainHUD.Singleton.WaveBG.gameObject.SetActive(true);
				
				MainHUD.Singleton.WaveBG.IncrementFading();
				
				if(MainHUD.Singleton.WaveBG.fading >= 1f)
				{
					WAVE_STATE = WaveState.waitingForNext;
					ACTUAL_WAVE_INDEX = 0;
					
					ChangeScene ();
				}
				
				break;
				
			case WaveState.waitingForNext:
				
				MainHUD.Singleton.WaveBG.DecrementFading();
				
				if(MainHUD.Singleton.WaveBG.fading <= 0f)
				{
					MainHUD.Singleton.WaveBG.gameObject.SetActive(false);
				}
				
				
				GetActualEnemySpawnerList();
				
				
				if(timeToNextWave > 0f)
				{
					MainHUD.Singleton.ShowSecondaryMessage((((int)timeToNextWave)).ToString() + " seconds left to next wave", 1f);
					timeToNextWave -= Time.deltaTime;
				}
				else
				{
					MainHUD.Singleton.ShowSecondaryMessage("WAVE " + (ACTUAL_WAVE_INDEX + 1).ToString() + "!",4f);
					
					BasicCounters.NUM_KILLED_ENEMIES_PER_SCENE = 0;
					BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE = 0;
					
					WAVE_STATE = WaveState.inWave;
				}
				break;
				
			case WaveState.inWave:
				
				
				for(int i = 0 ; i < enemyRespawnerList.Count ; i++)
				{
					enemyRespawnerList[i].allowRespawn = ((enemyRespawnerList[i].waveIndexRange.x <= ACTUAL_WAVE_INDEX) && (enemyRespawnerList[i].waveIndexRange.y >= ACTUAL_WAVE_INDEX));
				}
				
				if(BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE >= minEnemiesToKillPerWaveList[ACTUAL_WAVE_INDEX])
				{
					MainHUD.Singleton.ShowSecondaryMessage("WAVE " + (ACTUAL_WAVE_INDEX + 1).ToString() + " FINISHED!",2f);
					
					WAVE_STATE = WaveState.finishedActualWave;
				}
				break;
				
			case WaveState.finishedActualWave:
				
				BasicCounters.NUM_KILLED_ENEMIES_PER_WAVE = 0; // Reset the wave count!
				timeToNextWave = timeBetweenWaves;
				
				ACTUAL_WAVE_INDEX ++;
				
				if(ACTUAL_WAVE_INDEX >= waveNumber)
				{
					timeInFinal = 4f;
					WAVE_STATE = WaveState.final;
				}
				else
				{
					WAVE_STATE = WaveState.waitingForNext;
				}
				
				
				
				break;
				
			case WaveState.final:
				
				if(timeInFinal <= 2f)
				{
					MainHUD.Singleton.ShowSecondaryMessage("NEW CHALLENGE ACCEPTED!",4f);
				}
				
				if(timeInFinal <= 0f)
				{
					WAVE_STATE = WaveState.loading;
				}
				
				timeInFinal -= Time.deltaTime;
				
				break;
				
			}
		}
		
		/// <summary>
		/// Changes the scene to next level
		/// </summary>
		private void ChangeScene()
		{
			actualSceneIndex++;
			
			if(actualSceneIndex >= waveSceneList.Count)
			{
				actualSceneIndex = 0;
			}
			
			MainHUD.Singleton.WaveBG.gameObject.SetActive(true);
			MainHUD.Singleton.WaveBG.fading = 1f;
			
			if(waveSceneList.Count > 0)
			{
				SceneManager.LoadScene(waveSceneList[actualSceneIndex].name);
			}
			
			Reset();
		}
		
		void Update ()
		{
			
			if(!MainHUD.Singleton)
			{
				return;
			}
			
			if(!MainHUD.Singleton.WaveBG)
			{
				return;
			}
			
			HandleWaves();
		}
		
	}
}
