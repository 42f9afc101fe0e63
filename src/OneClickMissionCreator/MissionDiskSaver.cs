/*
 * Keeps one flag per mission, 1 for still to do and 0 for done, in a text file under the
 * persistent data path with one "Mission_N = value" line each. The constructor registers the
 * singleton and reads the file; reading fills MAX_MISSIONS entries, defaulting absent ones to 1,
 * and writes the full list back. GetConfigFilePath creates the folder and an empty file on demand,
 * so the first read has something to open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using RALNEVAN;
using RALNEVAN.Generic;

namespace RALNEVAN.OneClickMissionCreator
{
	public class MissionDiskSaver 
	{
        private string configFileName;
        public List<int> listOfMissionsToBeDone = new List<int> ();
        /// <summary>
        /// Filled from the file's lines; Dictionary.Add throws on a repeated key, so a file with
        /// the same mission line twice makes ReadConfig throw.
        /// </summary>
        private Dictionary<string, int> readedLineDups = new Dictionary<string, int>();

		public static MissionDiskSaver Singleton = null;
		
		public MissionDiskSaver()
		{
            Singleton = this;
            configFileName = "_Missions.dat";

	        ReadConfig();
		}

        public void RestartMissions()
        {
            for(int i = 0; i < listOfMissionsToBeDone.Count; ++i)
            {
                listOfMissionsToBeDone[i] = 1;
            }
            SaveConfig();
        }
		
		public void ReadConfig()
		{
			StreamReader sr = new StreamReader(GetConfigFilePath());
		    
		    string line = sr.ReadLine();

		    string[] seps = {" = "};
		    
		    while (line != null)
		    {
		        // Splits on " = " exactly; lines that do not give exactly two parts are skipped,
		        // while a non-numeric value makes int.Parse throw.
		        string [] sep = line.Split(seps, System.StringSplitOptions.None);
                if(sep.Length == 2)
                {
		           readedLineDups.Add(sep[0], int.Parse(sep[1]) );
                }
		        
		        line = sr.ReadLine();
		    }
        
		    sr.Close();

            for (int i = 0; i < BasicDefines.MAX_MISSIONS; ++i)
            {
                int value = 1;
                // Keys are 1-based, so slot 0 reads "Mission_1"; an empty file yields 200 entries
                // of 1.
                if (readedLineDups.TryGetValue("Mission_" + (i + 1).ToString(), out value) == false)
                {
                    value = 1;
                }
                listOfMissionsToBeDone.Add(value);
            }

	        // Writes back straight away so the file always holds all MAX_MISSIONS lines.
	        SaveConfig();
		}
		
		public void SaveConfig()
		{
	        try
	        {  
                StreamWriter sw = new StreamWriter(GetConfigFilePath());
                for (int i = 0; i < listOfMissionsToBeDone.Count; ++i)
                {
                    sw.WriteLine("Mission_" + (i + 1).ToString() + " = " + listOfMissionsToBeDone[i].ToString());
                }
		  
				sw.Close();
			}
		    catch (Exception e)
		    {
				// Write failures are only logged; the in-memory list keeps its values.
				Debug.Log("Warning: reading mission saver is impossible, " + e);
			}
		}

        public static void LoadIfNotExists()
        {
            if (Singleton == null)
            {
                Singleton = new MissionDiskSaver();
            }
        }
		
		private string GetConfigFilePath()
		{
		    string folderPath = Application.persistentDataPath + "/RALNEVAN/[____SAVE]/Missions/";
		    string configPath = folderPath + configFileName;
			
		    System.IO.Directory.CreateDirectory(folderPath);
		    CreateFileIfNotExists(configPath);
			
			return configPath;
		}
		
		internal static void CreateFileIfNotExists(string filePath)
		{
		    try
		    {
		        // Opening and reading one character succeeds for an existing file; any exception
		        // leads to creating an empty one.
		        StreamReader sr = new StreamReader(filePath); 
		        sr.Read();
		        sr.Close();
		    }
		    catch (Exception)
		    {
		        StreamWriter sw = new StreamWriter(filePath); 
		        sw.Close();
		    }
		}
		
		
		private string ReadParameter(StreamReader reader, string def)
		{
		    try
            {
			    string inString = reader.ReadLine();
			    return inString;
		    }
		    catch (Exception)
		    {
			    return def;
		    }
		}
		
		private int ReadParameter(StreamReader reader, int def)
		{
		    try
            {
		        int inInt = 0;
		        // An unparsable line returns 0 from TryParse, not def; def is only returned when
		        // reading itself throws.
		        int.TryParse(reader.ReadLine(), out inInt);
				return inInt;
	        }
		    catch (Exception)
		    {
			    return def;
		    }
		}
	}
}
