/*
 * Keeps the player's saved game (a ConfigurationType: money, record, spare values, unlocked items,
 * last scene and starting point) in its own plain-text file, one value per line in declaration
 * order. LoadIfNotExists creates the single instance, which reads the file and writes it straight
 * back, so a missing or short file is rebuilt with the defaults.
 */
using UnityEngine;
using System;
using System.IO;

namespace RALNEVAN.OneClickMissionCreator
{
	public class SavegamesHandler
	{
		public static SavegamesHandler Singleton = null;

		public ConfigurationType parameters = null;

		private string configFileName;

		private SavegamesHandler()
		{
			Singleton = this;
			configFileName = "_Savegame.dat";

			parameters = new ConfigurationType();

			ReadConfig();
		}

		public static void LoadIfNotExists()
		{
			if (Singleton == null)
			{
				Singleton = new SavegamesHandler();
			}
		}

		private void ReadConfig()
		{
			StreamReader sr = new StreamReader(GetConfigFilePath());

			parameters.playerMoney = ReadParameter(sr, 0);
			parameters.distanceRecord = ReadParameter(sr, 0);
			parameters.placeHolder_1 = ReadParameter(sr, 0);
			parameters.placeHolder_2 = ReadParameter(sr, 0);
			parameters.placeHolder_3 = ReadParameter(sr, 0);
			parameters.placeHolder_4 = ReadParameter(sr, 0);
			parameters.placeHolder_5 = ReadParameter(sr, 0);
			parameters.placeHolder_6 = ReadParameter(sr, 0);
			parameters.placeHolder_7 = ReadParameter(sr, 0);
			parameters.placeHolder_8 = ReadParameter(sr, 0);
			parameters.placeHolder_9 = ReadParameter(sr, 0);

			for (int i = 0; i < parameters.listOfItemsToUnlock.Count; ++i)
			{
				parameters.listOfItemsToUnlock[i] = ReadParameter(sr, 0);
			}

			parameters.lastLoadedScene = ReadParameter(sr, string.Empty);
			parameters.lastLoadedStartingPoint = ReadParameter(sr, -1);

			sr.Close();

			SaveConfig();
		}

		public void SaveConfig()
		{
			try
			{
				StreamWriter sw = new StreamWriter(GetConfigFilePath());

				sw.WriteLine(parameters.playerMoney);
				sw.WriteLine(parameters.distanceRecord);
				sw.WriteLine(parameters.placeHolder_1);
				sw.WriteLine(parameters.placeHolder_2);
				sw.WriteLine(parameters.placeHolder_3);
				sw.WriteLine(parameters.placeHolder_4);
				sw.WriteLine(parameters.placeHolder_5);
				sw.WriteLine(parameters.placeHolder_6);
				sw.WriteLine(parameters.placeHolder_7);
				sw.WriteLine(parameters.placeHolder_8);
				sw.WriteLine(parameters.placeHolder_9);

				for (int i = 0; i < parameters.listOfItemsToUnlock.Count; ++i)
				{
					sw.WriteLine(parameters.listOfItemsToUnlock[i]);
				}

				sw.WriteLine(parameters.lastLoadedScene);
				sw.WriteLine(parameters.lastLoadedStartingPoint);

				sw.Close();
			}
			catch (Exception e)
			{
				Debug.Log("Warning: writing the savegame is impossible, " + e);
			}
		}

		private string GetConfigFilePath()
		{
			string folderPath = Application.persistentDataPath + "/RALNEVAN/[____SAVE]/Savegames/";
			string configPath = folderPath + configFileName;

			System.IO.Directory.CreateDirectory(folderPath);
			MissionDiskSaver.CreateFileIfNotExists(configPath);

			return configPath;
		}

		// A missing line (end of file) gives def.
		private string ReadParameter(StreamReader reader, string def)
		{
			string inString = reader.ReadLine();

			if (inString == null)
			{
				return def;
			}

			return inString;
		}

		// A missing or malformed line gives def.
		private int ReadParameter(StreamReader reader, int def)
		{
			int inInt = 0;

			if (int.TryParse(reader.ReadLine(), out inInt) == false)
			{
				return def;
			}

			return inInt;
		}
	}
}
