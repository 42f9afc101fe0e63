/*
 * Lets the player cycle through several main characters that share one life and weapon state.
 * Start loads every character and leaves only the first active. Update swaps to the next one on
 * the ChangeMainCharacter button or C. Every frame it also copies the selected weapon, its bullet
 * count and life from the active character to the inactive ones, so a switch keeps them.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEVAN.SpecialInput;

namespace RALNEVAN.OneClickWeaponCreator
{
    public class MainCharactersHandler : MonoBehaviour
    {

        public List<MainCharacter> MainCharactersList = new List<MainCharacter>();
        private int actualIndex=0;

        // Use this for initialization
        void Start()
        {
            // With an empty list the handler disables its own object, so Update never indexes the
            // list.
            if (MainCharactersList.Count <= 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
				for(int i=0;i<MainCharactersList.Count;i++ ){
					MainCharactersList[i].Load();
					if(i>0){
						MainCharactersList[i].gameObject.SetActive(false);
					}
				}

            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!MainCharacter.Singleton)
            {
                return;
            }


            if (MainCharactersList[actualIndex].gameObject.activeSelf && !MainCharacter.Singleton.GetDeadState())
            {
                if (RALNEVANCrossPlatformInputManager.GetButtonUp("ChangeMainCharacter")||Input.GetKeyDown(KeyCode.C))
                {
                    for (int i = 0; i < MainCharactersList.Count; i++)
                    {
                       // Every character, the current one included, is moved onto the current
                       // one's transform before all are hidden; the local values are copied last.
                       MainCharactersList[i].transform.position=MainCharactersList[actualIndex].transform.position;
					   MainCharactersList[i].transform.rotation=MainCharactersList[actualIndex].transform.rotation;
					   MainCharactersList[i].transform.localPosition=MainCharactersList[actualIndex].transform.localPosition;
					   MainCharactersList[i].transform.localRotation=MainCharactersList[actualIndex].transform.localRotation;
					   MainCharactersList[i].gameObject.SetActive(false); 
                    }
                    // Advances cyclically: with three characters, index 2 goes back to 0.
                    actualIndex++;
                    if (actualIndex >= MainCharactersList.Count)
                    {
                        actualIndex = 0;
                    }

					MainCharactersList[actualIndex].ChangeCharacter();
					MainCharactersList[actualIndex].gameObject.SetActive(true);
                }
            }

            // Runs even when no switch happened; the active character is the single source of
            // weapon and life.
            for (int i = 0; i < MainCharactersList.Count; i++)
            {
                if (i != actualIndex)
                {
                    MainCharactersList[i].SetSelectedWeapon(MainCharactersList[actualIndex].GetSelectedWeapon(), MainCharactersList[actualIndex].GetActualWeaponActualBullets());
                    MainCharactersList[i].SetLife(MainCharactersList[actualIndex].GetLife());
                }
            }

        }
    }
}
