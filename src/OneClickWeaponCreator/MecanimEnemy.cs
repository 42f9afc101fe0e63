/*
 * Adds a rigged character body to GenericEnemy: randomized looks, a killer element, walking and
 * death sounds, child rigidbodies switched on at death and an optional burst into meat pieces.
 * StartExtended gathers the child components once. KillExtended switches the body to physics and
 * may free the pieces. ResurrectExtended undoes all of that so the same object can be reused.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.Generic;
using MaterialRandomizer = RALNEVAN.PACS.MaterialRandomizer;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class MecanimEnemy : GenericEnemy
    {
        private EnemyRandomizer EnemyRandomizer;
        private MaterialRandomizer MaterialRandomizer;

        private EnemyKillerElement enemyKillerElement;
        private GameObject Character;

        public List<AudioClip> deadSoundList = new List<AudioClip>();
        public List<AudioClip> walkingSoundList = new List<AudioClip>();

        public GameObject meatBloodExplosionParticle;
        private float counterBetweenWalkingSounds = 4;

        /// <summary>
        /// When true, KillExtended neither switches on nor pushes the child rigidbodies.
        /// </summary>
        [HideInInspector]public bool manualChildRigidBodiesEnabling=false;



        /// <summary>
        /// Filled in StartExtended; freed on an exploding death and passed to Parentize in
        /// ResurrectExtended.
        /// </summary>
        private List<MeatPiece> meatPiecesList=new List<MeatPiece>();

        protected override void StartExtended()
        {
            actualLegacyAnimation = transform.Find("Character").gameObject.transform.GetComponent<Animation>();
            actualMecanimAnimator = transform.Find("Character").gameObject.transform.GetComponent<Animator>();

            EnemyRandomizer = transform.FindChild("Character").GetComponent<EnemyRandomizer>();
            this.MaterialRandomizer = transform.FindChild("Character").GetComponent<MaterialRandomizer>();

            enemyKillerElement = BasicFunctions.GetTransformInChildsByName(transform, "EnemyKillerElement").GetComponent<EnemyKillerElement>();
            // The killer element takes its damage from the inherited damageWhenAttack.
            enemyKillerElement.SetDamageWhenAttack(damageWhenAttack);

            // Child rigidbodies stay off while alive; KillExtended turns them on.
            BasicFunctions.DeactivateChildsRigidBody(transform);

            Character = BasicFunctions.GetTransformInChildsByName(transform, "Character").gameObject;

            // Collects children named "MeatPiece 1", "MeatPiece 2" and so on, stopping at the
            // first missing name or missing MeatPiece component: with pieces 1, 2 and 4, only 1
            // and 2 are kept.
            int meatPieceIndex=1;
            while(true){

                Transform actual=BasicFunctions.GetTransformInChildsByName(transform, "MeatPiece "+meatPieceIndex.ToString());
                if(actual){
                    MeatPiece meatPiece= actual.GetComponent<MeatPiece>();
                    if(meatPiece){
                        meatPiecesList.Add(meatPiece);
                        meatPieceIndex++;
                    }else{
                        break;
                    }
                }else{
                    break;
                }
            }


        }

        protected override void UpdateSoundsExtended()
        {
            if (!GetDead())
            {
                if (counterBetweenWalkingSounds <= 0)
                {
                    // The next walking sound comes 13 to 29 whole seconds later, because integer
                    // Random.Range excludes its upper bound; the first one comes after about 4
                    // seconds.
                    counterBetweenWalkingSounds = Random.Range(13, 30);
                    // The index is drawn before the count check; with an empty list nothing plays.
                    int soundIndex = Random.Range(0, this.walkingSoundList.Count);
                    if (this.walkingSoundList.Count > 0)
                        BasicFunctions.PlaySound(GetComponent<AudioSource>(), this.walkingSoundList[soundIndex], 0.02f);
                }
                counterBetweenWalkingSounds -= Time.deltaTime;
            }
        }

        protected override void UpdateCharacterStatesByCharacterStateExtended()
        {
            enemyKillerElement.gameObject.SetActive(!GetDead());
        }

        protected override void KillExtended(GenericWeaponBase actualWeapon, Vector3 centerOfForce, Vector3 PosOfAplyedForce, float strikeSpeed, bool forceEnemyExplosion)
        {


            // The capsule is turned off on death and back on in ResurrectExtended.
            GetComponent<CapsuleCollider>().enabled = false;

            BasicFunctions.StopSound(GetComponent<AudioSource>());
            int soundIndex = Random.Range(0, this.deadSoundList.Count);
            if (this.deadSoundList.Count > 0)
                BasicFunctions.PlaySound(GetComponent<AudioSource>(), this.deadSoundList[soundIndex],0.1f);



            if (!manualChildRigidBodiesEnabling)
            {

                BasicFunctions.ActivateChildsRigidBody(transform);
                BasicFunctions.SetVelocityToAllChildsInRadiusOfPosition(transform, centerOfForce, PosOfAplyedForce, strikeSpeed);
            }




            // Integer Random.Range(0,100) gives 0 to 99, so 35 of the 100 values explode: a 35%
            // chance unless forced.
            bool enemyExplodesNow= (Random.Range(0,100)<35|| forceEnemyExplosion);

            // A weapon with MeatExplosionAllowed false vetoes the explosion even when
            // forceEnemyExplosion is set; a null weapon does not.
            if(actualWeapon&&!actualWeapon.MeatExplosionAllowed){
                enemyExplodesNow=false;
            }


            // Without meat pieces the enemy never explodes.
            if(meatPiecesList.Count>0&&enemyExplodesNow){




                if (meatBloodExplosionParticle)
                {
                    GameObject container = BasicFunctions.CreateContainerIfNotExists("_PARTICLES");
                    GameObject thisParticle = Object.Instantiate(meatBloodExplosionParticle, transform.position, Quaternion.identity);
                    thisParticle.transform.parent = container.transform;
                    // The particle is parented to the shared _PARTICLES container and removed
                    // after 0.5 seconds.
                    GameObject.Destroy(thisParticle, 0.5f);
                }

                for(int i=0;i<this.meatPiecesList.Count;i++){
                    meatPiecesList[i].Free(centerOfForce, PosOfAplyedForce, strikeSpeed);
                }

                // Hiding Character leaves only the freed pieces visible.
                Character.SetActive(false);




            }



        }

        protected override void ResurrectExtended()
        {
            // Child rigidbodies are stopped and switched off again, restoring the state
            // StartExtended set up.
            BasicFunctions.StopChildsRigidBody(transform);
            BasicFunctions.DeactivateChildsRigidBody(transform);


            if (EnemyRandomizer)
            {
                EnemyRandomizer.RandomizeEnemy();
            }
            if (this.MaterialRandomizer)
            {
                this.MaterialRandomizer.RandomizeMaterial();
            }


            for(int i=0;i<this.meatPiecesList.Count;i++){
                // Calls Parentize on every piece, whether it was freed or not.
                meatPiecesList[i].Parentize();
            }


            GetComponent<CapsuleCollider>().enabled = true;

            Character.SetActive(true);
        }
    }
}
