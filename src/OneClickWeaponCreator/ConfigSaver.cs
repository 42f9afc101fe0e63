/*
 * Persists game settings and progress in a plain-text file with one value per line: cash, X and Y
 * mouse sensitivity, eighteen spare integers, then one flag per stage and one per weapon.
 * ConfigSaver is a singleton created by LoadIfNotExists. Its constructor reads the file, forces
 * the first stage and weapon unlocked, and writes the file straight back, so a missing or short
 * file is rebuilt. Values are matched by line position only, so ReadConfig and SaveConfig must
 * keep the same order.
 */
using UnityEngine;

using System.IO;

#region NAMESPACES
using System.Collections.Generic;
#endregion

namespace RALNEVAN.OneClickWeaponCreator
{
	/// <summary>
	/// The lengths of the two lists come from BasicDefines.MAX_SAVED_STAGES and MAX_SAVED_WEAPONS,
	/// so changing the stage count shifts the lines where weapon flags are stored.
	/// </summary>
	public class ConfigParameters
	{
		public int actualTotalCash						= 0;
		public float actualXSensitibity					= 2.0f;
		public float actualYSensitibity					= 2.0f;

		public ConfigParameters ()
		{
		    actualTotalCash = 0;
		    actualXSensitibity = 2.0f;
		    actualYSensitibity = 2.0f;
		
		    placeholder1 = 0;
		    placeholder2 = 0;
		    placeholder3 = 0;
		    placeholder4 = 0;
		    placeholder5 = 0;
		    placeholder6 = 0;
		    placeholder7 = 0;
		    placeholder8 = 0;
		    placeholder9 = 0;
		    placeholder10 = 0;
		    placeholder11 = 0;
		    placeholder12 = 0;
		    placeholder13 = 0;
		    placeholder14 = 0;
		    placeholder15 = 0;
		    placeholder16 = 0;
		    placeholder17 = 0;
		    placeholder18 = 0;
		    
		    // The lists start filled with zeros so that ReadConfig can overwrite each slot by
		    // index. ReadConfig also sets index 0, so each maximum must be at least 1.
		    for (int i = 0; i < BasicDefines.MAX_SAVED_STAGES; i++)
		        listOfUnlockedStages.Add(0);
		    
		    for (int i = 0; i < BasicDefines.MAX_SAVED_WEAPONS; i++)
                listOfUnlockedWeapons.Add(0);
		}
		
		public int placeholder1							= 0;
		public int placeholder2							= 0;
		public int placeholder3							= 0;
		public int placeholder4							= 0;
		public int placeholder5							= 0;
		
		public int placeholder6							= 0;
		public int placeholder7							= 0;
		public int placeholder8							= 0;
		public int placeholder9							= 0;
		public int placeholder10						= 0;
		
		public int placeholder11						= 0;
		public int placeholder12						= 0;
		public int placeholder13						= 0;
		public int placeholder14						= 0;
		public int placeholder15						= 0;
		
		public int placeholder16						= 0;
		public int placeholder17						= 0;
		public int placeholder18						= 0;
		
		
		public List<int> listOfUnlockedStages			= new List<int>();
		public List<int> listOfUnlockedWeapons			= new List<int>();
	}
	
	public class ConfigSaver
	{
		public static ConfigSaver Singleton = null;
		
		public ConfigParameters parameters				= null;
		
		public ConfigSaver ()
		{
		    Singleton = this;
		    
		    parameters = new ConfigParameters();
		    
		    ReadConfig();
		}
		
		/// <summary>
		/// Only the first call creates the instance, which reads and rewrites the file; later calls
		/// do nothing while Singleton is set.
		/// </summary>
		public static void LoadIfNotExists ()
		{
			if(ConfigSaver.Singleton == null)
				ConfigSaver.Singleton = new ConfigSaver();
		}
		
		/// <summary>
		/// Returns the path of the file inside Application.persistentDataPath, after making sure that
		/// file exists.
		/// </summary>
		string GetConfigFilePath ()
		{
		    string configFileName = "OneClickWeaponCreator_Config_0009.txt";
		    string executePath = Application.dataPath+"/RALNEVAN/[SYSTEMS] OneClickWeaponCreator/Config/";
		    string configFilePath = executePath+configFileName;
			configFilePath = Application.persistentDataPath+"/"+configFileName;
		    
		    CreateFileIfNotExists(configFilePath);
		    
		    return configFilePath;
		}
		
		/// <summary>
		/// Probes the file by opening it and reading one character. Any exception, such as a
		/// missing file, is taken to mean the file is absent, and an empty file is created. An
		/// existing empty file passes the probe.
		/// </summary>
		void CreateFileIfNotExists (string filePath)
		{
		    try
		    {
		        StreamReader reader = new StreamReader(filePath);
		        reader.Read();
		        reader.Close();
		    }
		    catch (System.Exception)
		    {
		        Debug.Log("Create file in "+filePath);
		        
		        StreamWriter writer = new StreamWriter(filePath);
		        writer.Close();
		    }
		}
		
		/// <summary>
		/// A blank, malformed or missing line (ReadLine returns null at end of file) gives def.
		/// </summary>
		int ReadParameter (StreamReader reader, int def)
		{
		    try
		    {
				int res = 0;
				if (!int.TryParse(reader.ReadLine(), out res)) return def;
		        return res;
		    }
		    catch (System.Exception)
		    {
		        return def;
		    }
		}
		
		/// <summary>
		/// Follows the same rule: a non-numeric or missing line gives def.
		/// </summary>
		float ReadParameter (StreamReader reader, float def)
		{
			try
			{
				float res = 0.0f;
				if (!float.TryParse(reader.ReadLine(), out res)) return def;
				return res;
			}
			catch (System.Exception)
			{
				return def;
			}
		}
		
		public void ReadConfig ()
		{
		    StreamReader reader = new StreamReader(GetConfigFilePath());
			
		    parameters.actualTotalCash			= ReadParameter(reader, 0);
			parameters.actualXSensitibity		= ReadParameter(reader, 1.0f);
			parameters.actualYSensitibity		= ReadParameter(reader, 0.25f);
			
			parameters.placeholder1				= ReadParameter(reader, 0);
			parameters.placeholder2				= ReadParameter(reader, 0);
			parameters.placeholder3				= ReadParameter(reader, 0);
			parameters.placeholder4				= ReadParameter(reader, 0);
			parameters.placeholder5				= ReadParameter(reader, 0);
			
			parameters.placeholder6				= ReadParameter(reader, 0);
			parameters.placeholder7				= ReadParameter(reader, 0);
			parameters.placeholder8				= ReadParameter(reader, 0);
			parameters.placeholder9				= ReadParameter(reader, 0);
			parameters.placeholder10			= ReadParameter(reader, 0);
			
			parameters.placeholder11			= ReadParameter(reader, 0);
			parameters.placeholder12			= ReadParameter(reader, 0);
			parameters.placeholder13			= ReadParameter(reader, 0);
			parameters.placeholder14			= ReadParameter(reader, 0);
			parameters.placeholder15			= ReadParameter(reader, 0);
			
			parameters.placeholder16			= ReadParameter(reader, 0);
			parameters.placeholder17			= ReadParameter(reader, 0);
			parameters.placeholder18			= ReadParameter(reader, 0);
			
			// Reads as many lines as each list holds, so a file saved with fewer stages fills the
			// remaining slots with 0.
			for (int i = 0; i < parameters.listOfUnlockedStages.Count; i++)
			{
				parameters.listOfUnlockedStages[i]	= ReadParameter(reader, 0);
			}
			
			for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++)
			{
				parameters.listOfUnlockedWeapons[i] = ReadParameter(reader, 0);
			}

		    // Closed before SaveConfig reopens the same file for writing.
		    reader.Close();
		    
		    // The first stage and the first weapon are always unlocked, whatever the file says.
		    parameters.listOfUnlockedStages[0] = 1;
		    parameters.listOfUnlockedWeapons[0] = 1;
		    
		    // Writing straight back normalizes the file to the current layout and list lengths.
		    SaveConfig();
		}
		
		/// <summary>
		/// Overwrites the whole file in the order ReadConfig expects. Errors are logged rather than
		/// thrown, so the in-memory values stay as they were.
		/// </summary>
		public void SaveConfig ()
		{
		    try
		    {
		        StreamWriter writer = new StreamWriter(GetConfigFilePath());
		        writer.WriteLine(parameters.actualTotalCash);
				writer.WriteLine(parameters.actualXSensitibity);
				writer.WriteLine(parameters.actualYSensitibity);
				
				writer.WriteLine(parameters.placeholder1);
				writer.WriteLine(parameters.placeholder2);
				writer.WriteLine(parameters.placeholder3);
				writer.WriteLine(parameters.placeholder4);
				writer.WriteLine(parameters.placeholder5);
				
				writer.WriteLine(parameters.placeholder6);
				writer.WriteLine(parameters.placeholder7);
				writer.WriteLine(parameters.placeholder8);
				writer.WriteLine(parameters.placeholder9);
				writer.WriteLine(parameters.placeholder10);
				
				writer.WriteLine(parameters.placeholder11);
				writer.WriteLine(parameters.placeholder12);
				writer.WriteLine(parameters.placeholder13);
				writer.WriteLine(parameters.placeholder14);
				writer.WriteLine(parameters.placeholder15);
				
				writer.WriteLine(parameters.placeholder16);
				writer.WriteLine(parameters.placeholder17);
				writer.WriteLine(parameters.placeholder18);
				
				for (int i = 0; i < parameters.listOfUnlockedStages.Count; i++)
				{
					writer.WriteLine(parameters.listOfUnlockedStages[i]);
				}

				for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++)
				{
					writer.WriteLine(parameters.listOfUnlockedWeapons[i]);
				}
				
		        writer.Close();
		    }
		    catch (System.Exception ex)
		    {
		        Debug.Log("NOTE: something is wrong when ReadConfig -> "+ex);
		    }
		}
	}
}
