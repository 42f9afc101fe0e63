/*
 * Forces cheap drawing settings on the attached Terrain. Update reapplies them every frame,
 * overriding any other changes, and keeps tree distance, detail distance and detail density at 0
 * while the script is enabled.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class TerrainConfigurator : MonoBehaviour
	{
		Terrain actualTerrain = null;
		
		void Start ()
		{
		    actualTerrain = GetComponent<Terrain>();
		    
		    if(actualTerrain)
		    {
		        actualTerrain.heightmapPixelError = 200.0f;
		        actualTerrain.treeBillboardDistance = 0;
		        actualTerrain.treeDistance = 400.0f;
		    }
		    else
		    {
		        Debug.Log("NOTE: TerrainConfigurator script is valid only for terrains");
		    }
		}
		
		void Update ()
		{
			if(!actualTerrain)
				return;
			
		    actualTerrain.heightmapPixelError = 200.0f;
		    actualTerrain.treeBillboardDistance = 0;
			actualTerrain.detailObjectDistance = 0;
			actualTerrain.detailObjectDensity = 0;
		    actualTerrain.treeDistance = 0;
		}
	}
}
