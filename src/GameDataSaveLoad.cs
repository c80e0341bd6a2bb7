/*
 * Builds the save file's full path under Application.persistentDataPath. On load, if no file
 * exists there yet, it calls save first instead of reading.
 */
using UnityEngine;
using System.IO;

public class GameDataSaveLoad
{
	static public string saveFileNameWithPath
	{
		get
		{
			return Application.persistentDataPath + "/" + gameGlobal.saveFileName;
		}
	}
	
	static public void save()
	{
		saveToJson(gameGlobal.saveFileName);
	}
	static public void load()
	{
		if (File.Exists(saveFileNameWithPath))
		{
			loadFromJson(gameGlobal.saveFileName);
		}
		else
		{
			save();
		}
	}
	
	static private void loadFromJson(string filenameWithoutPath_)
	{
	}
	
	static private void saveToJson(string filenameWithoutPath_)
	{
	}
	
}
