/*
 * Keeps a ring of AudioSources that all play one clip, so that quickly repeated sounds overlap
 * instead of cutting each other off. CreatePool builds one child object per source under a
 * per-clip container inside a shared _SOUND_POOLS container. Play restarts the next source in turn
 * at the given volume and wraps the index. With no clip the pool stays empty, so Play does
 * nothing.
 */
using UnityEngine;

#region NAMESPACES
using System.Collections.Generic;
using RALNEVAN.Basics;
#endregion

namespace RALNEVAN.OneClickWeaponCreator
{
	public class SoundPool : MonoBehaviour
	{
		List<AudioSource> audioSourceList				= new List<AudioSource>();
		int 	actualPoolIndex							= 0;
		
		public void CreatePool (string gameObjectName, AudioClip clip, int poolNumber)
		{
			if(clip)
			{
				GameObject soundPoolsContainer = BasicFunctions.CreateContainerIfNotExists("_SOUND_POOLS");
				GameObject soundPoolContainer = BasicFunctions.CreateContainerIfNotExists(clip.name+"_Pool");
				soundPoolContainer.transform.parent = soundPoolsContainer.transform;
				
				for (int i = 0; i < poolNumber; i++)
				{
					GameObject container = BasicFunctions.CreateContainerIfNotExists(clip.name+"_pool_"+(i+1));
					container.transform.parent = soundPoolContainer.transform;
					
					AudioSource aud = container.AddComponent<AudioSource>();
					aud.playOnAwake = false;
					aud.clip = clip;
					audioSourceList.Add(aud);
				}
			}
			else
			{
				Debug.Log("WARNING: You need a clip sound for this weapon: "+gameObjectName);
			}
		}
		
		public void Play (float volume)
		{
			if(audioSourceList.Count > 0)
			{
				audioSourceList[actualPoolIndex].Stop();
				audioSourceList[actualPoolIndex].Play();
				audioSourceList[actualPoolIndex].volume = volume;
				
				actualPoolIndex++;
				
				if(actualPoolIndex >= audioSourceList.Count)
					actualPoolIndex = 0;
			}
		}
	}
}
