/*
 * Gives each enemy a random look whenever it loads, in play mode and in the editor alike.
 * baseEnemy gets a random yaw, this object is mirrored along x half of the time, and baseMesh gets
 * a random material and skinned mesh. Any exception is caught and only logged.
 */
namespace RALNEVAN.OneClickWeaponCreator
{
    using System.Collections.Generic;
    using UnityEngine;

    //--------------------------------------------------------------------------
    
    [ExecuteInEditMode] // when the script is in the editor, the awake is executed!!

    //--------------------------------------------------------------------------
    
    public class EnemyRandomizer : MonoBehaviour
    {
        public GameObject baseEnemy = null;

        public GameObject baseMesh = null;

        public List<Material> materialList = new List<Material>();

        public List<Mesh> meshList = new List<Mesh>();

        void Awake()                                                            // called when the object is loaded by game or editor
        {
            RandomizeEnemy();    
        }

        public void RandomizeEnemy()
        {         
            try
            {
                if (baseEnemy)
                {
                    // The integer Range gives whole-degree yaws from 0 to 359 around the up axis.
                    baseEnemy.gameObject.transform.Rotate((float)Random.Range(0,360) * Vector3.up);
                }
        
                if (baseMesh)
                {
                    // Values 0 to 49 pass, which is a 50% chance. The flip applies to this
                    // object's scale, not to baseMesh's.
                    if (Random.Range(0,100) < 50)
                    {
                        Vector3 sca = transform.localScale;
                        sca.x *= -1;
                        transform.localScale = sca;

                    }
        
                    // The integer Range already stays below Count. With an empty list it returns
                    // 0, the clamp makes that -1, and the indexing throws into the catch below.
                    int materialIndex = Random.Range(0,materialList.Count);
                    if (materialIndex > (materialList.Count - 1))
                        materialIndex = materialList.Count - 1;
        
                    baseMesh.GetComponent<Renderer>().material = materialList[materialIndex];
                        
                    int meshIndex = Random.Range(0,meshList.Count);
                    if (meshIndex > (meshList.Count - 1))
                        meshIndex = meshList.Count - 1;

                    baseMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = meshList[meshIndex];
                
                }
            }
            catch
            {
                Debug.Log("NOTE -> perhaps some work is not finished");
            }

        }

    }
}
