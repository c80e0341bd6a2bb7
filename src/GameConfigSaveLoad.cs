/*
 * Keeps four static sections of gameConfig (gen, opt, tutorial, level) as one JSON object, stored
 * with NGUITools under the config file name. Saving turns each section into JSON with JsonUtility
 * and nests it under its own key. Loading reads the bytes as UTF-8, parses them and writes each
 * key's values into the existing static instance. Fields that the stored text leaves out keep
 * their current values.
 */
using UnityEngine;
using System.Text;
using System;

public class GameConfigSaveLoad
{
	static public void save()
	{
		saveToJson(gameGlobal.configFileName);
	}
	static public void load()
	{
		loadFromJson(gameGlobal.configFileName);
	}
	
	static private void loadFromJson(string filenameWithoutPath_)
	{
		string allTxt = string.Empty;
		byte[] cryptedData = NGUITools.Load(filenameWithoutPath_);
		if(cryptedData == null)
		{
			// With nothing stored yet, saving the current defaults creates the data, so the next
			// load finds it.
			save();
			return;
		}
		allTxt = Encoding.UTF8.GetString(cryptedData);
		if(allTxt != null && allTxt.Length > 0)
		{
			JSONObject jo = new JSONObject(allTxt);

			JSONObject jsonObjectTemp = null;

			jsonObjectTemp = jo.GetField("General");
			// FromJsonOverwrite fills the existing gameConfig.gen in place, so other code holding
			// that reference sees the loaded values.
			JsonUtility.FromJsonOverwrite(jsonObjectTemp.ToString(), gameConfig.gen);

			jsonObjectTemp = jo.GetField("Option");
			JsonUtility.FromJsonOverwrite(jsonObjectTemp.ToString(), gameConfig.opt);

			jsonObjectTemp = jo.GetField("Tutorial");
			JsonUtility.FromJsonOverwrite(jsonObjectTemp.ToString(), gameConfig.tutorial);

			jsonObjectTemp = jo.GetField("Level");
			JsonUtility.FromJsonOverwrite(jsonObjectTemp.ToString(), gameConfig.level);
		}
	}
	
	static private void saveToJson(string filenameWithoutPath_)
	{
		JSONObject jo = new JSONObject(JSONObject.Type.OBJECT);
		string saveStringJsonOfType = string.Empty;
		saveStringJsonOfType = JsonUtility.ToJson(gameConfig.gen);
		jo.SetField("General", new JSONObject(saveStringJsonOfType));
		saveStringJsonOfType = JsonUtility.ToJson(gameConfig.opt);
		jo.SetField("Option", new JSONObject(saveStringJsonOfType));

		saveStringJsonOfType = JsonUtility.ToJson(gameConfig.tutorial);
		jo.SetField("Tutorial", new JSONObject(saveStringJsonOfType));

		saveStringJsonOfType = JsonUtility.ToJson(gameConfig.level);
		jo.SetField("Level", new JSONObject(saveStringJsonOfType));
		
		NGUITools.Save(filenameWithoutPath_, Encoding.UTF8.GetBytes(jo.ToString()));
	}
	
}
