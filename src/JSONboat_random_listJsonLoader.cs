/*
 * Loads the TextAsset Json/JSONboat_random_list as a MiniJSON array and reads each row's skin_id
 * by index. After LoadAndCache it uses the cached parse, and before it each call re-parses the
 * whole asset.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System;
public class JSONboat_random_listJsonLoader {
	public List<object> JsonData_;

	public JSONboat_random_listJsonLoader()
	{

	}

	string LoadJsonText()
	{
		TextAsset loadText  = Resources.Load("Json/JSONboat_random_list") as TextAsset;

		return loadText.text;
	}


	public void LoadAndCache()
	{
		JsonData_ = Json.Deserialize(LoadJsonText()) as List<object>;
	}

	public int Getskin_id(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["skin_id"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["skin_id"];
		}
		if(jsonData == null)
		{
			// A null skin_id yields -1, which is the value that add_skin in GameSaveInfo rejects.
			return -1;
		}
		return (int)Convert.ChangeType(jsonData, typeof(int));
	}


}
