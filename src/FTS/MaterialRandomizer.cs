/*
 * Gives the object a random look on Awake, in the editor too because of ExecuteInEditMode. About
 * half the time it mirrors the X scale. It also assigns a random material from materialList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.FTS
{
    [ExecuteInEditMode]
    public class MaterialRandomizer : MonoBehaviour
    {
        public List<Material> materialList = new List<Material>();

        private void Awake()
        {
            RandomizeMaterial();
        }

        public void RandomizeMaterial()
        {
            try
            {
                if (Random.Range(0, 100) < 50)
                {
                    Vector3 local_scale = this.transform.localScale;
                    local_scale.x *= -1;
                    this.transform.localScale = local_scale;
                }

                // Integer Random.Range leaves out the upper bound, so the index runs from 0 to
                // Count-1. With an empty list the index becomes -1 and the access lands in the
                // catch, which logs a note.
                int actual_index = Random.Range(0, this.materialList.Count);
                if (actual_index > this.materialList.Count - 1)
                {
                    actual_index = this.materialList.Count - 1;
                }
                this.GetComponent<Renderer>().material = this.materialList[actual_index];
            }
            catch
            {
                Debug.Log("NOTE -> perhaps some work is not finished");
            }
        }
    }
}
