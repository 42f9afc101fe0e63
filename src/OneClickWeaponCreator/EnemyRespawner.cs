/*
 * Spawns a fixed group of enemies at this object's position and brings them back there as they
 * become respawnable. Start creates maxEnemies instances under the _ENEMIES container. Update
 * resurrects all of them on its first frame, and afterwards each one whenever it reports
 * GetCanBeRespawned while allowRespawn is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class EnemyRespawner : MonoBehaviour
	{
		private GameObject enemyContainer;
		public RALNEVAN.Generic.GenericEnemyBase enemyPrefab = null;
		public int maxEnemies =4;

		private List<RALNEVAN.Generic.GenericEnemyBase> enemyList = new List<RALNEVAN.Generic.GenericEnemyBase>();
		public Vector3 generalTarget=Vector3.zero;
		public bool hasGeneralTarget=false;
		public float timerBeforeTakePlayerAsTarget;
		public Vector2 waveIndexRange=Vector2.zero;

		/// <summary>
		/// Seconds each enemy waits before respawning, picked uniformly between x and y after every
		/// resurrection; the default (2,2) always gives 2.
		/// </summary>
		public Vector2 respawnTimeRange=new Vector2(2,2);

		private bool firstTime=true;

		[HideInInspector]
		public bool allowRespawn=true;

        // Use this for initialization
		void Start ()
		{



			enemyContainer = RALNEVAN.Basics.BasicFunctions.CreateContainerIfNotExists("_ENEMIES");
			// The spawner's own mesh is hidden at runtime; only its position is used.
			GetComponent<Renderer>().enabled=false;
			for(int i=0;i<this.maxEnemies;i++){
				RALNEVAN.Generic.GenericEnemyBase thisEnemy= GameObject.Instantiate(enemyPrefab, transform.position, Quaternion.identity);
				thisEnemy.name= enemyPrefab.name;
				thisEnemy.detectionDistance=5000;
				thisEnemy.transform.parent= enemyContainer.transform;
				thisEnemy.respawnTime=this.respawnTimeRange.x;
				enemyList.Add(thisEnemy);
			}
		}


		// Update is called once per frame
		void Update ()
		{


			for(int i=0;i<this.enemyList.Count;i++){

				if(allowRespawn){
						enemyList[i].detectionDistance=5000;
				}else{
						enemyList[i].detectionDistance=1;
				}

				// firstTime sends every enemy through Resurrect on the first Update even when
				// allowRespawn is false, which places the freshly spawned group.
				if((allowRespawn&&enemyList[i].GetCanBeRespawned())||firstTime)
				{

					enemyList[i].Resurrect(transform.position);
					enemyList[i].SetGeneralTarget(this.hasGeneralTarget,this.generalTarget, this.timerBeforeTakePlayerAsTarget);
					enemyList[i].respawnTime=Random.Range(respawnTimeRange.x,respawnTimeRange.y);

				}


			}


			firstTime=false;
			
		}

	}
}
