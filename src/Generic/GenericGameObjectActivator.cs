/*
 * Shows the listed objects only while the F key is held. Awake hides them all, and every frame
 * sets each one active or inactive from the key state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.Generic
{
    public class GenericGameObjectActivator : MonoBehaviour
    {
        public List<GameObject> gameobjectsToActivateList = new List<GameObject>();

        void Awake()
        {
            for (int i = 0; i < gameobjectsToActivateList.Count; i++)
            {
                gameobjectsToActivateList[i].SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Because this runs every frame, objects switched on elsewhere are turned off again
            // unless F is held.
            for (int i = 0; i < gameobjectsToActivateList.Count; i++)
            {
                gameobjectsToActivateList[i].SetActive(Input.GetKey(KeyCode.F));
            }
        }
    }
}
