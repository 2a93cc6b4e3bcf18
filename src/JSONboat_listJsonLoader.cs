/*
 * Reads the boat table, a JSON array of objects stored as the TextAsset Json/JSONboat_list,
 * through MiniJSON. It offers one typed getter per column, addressed by row index. LoadAndCache
 * parses the text once into JsonData_. Each getter reads that cache, and while the cache is null
 * it re-reads and re-parses the whole asset on every call. Numeric getters return -1 and string
 * getters return string.Empty when a field holds JSON null, but a missing key or an out-of-range
 * index throws instead. JsonDataMgr finds rows by matching Getid and then reads them through these
 * getters.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System;
public class JSONboat_listJsonLoader {
	/// <summary>
	/// This holds the parsed rows and stays null until LoadAndCache succeeds. It is public so
	/// JsonDataMgr can take Count from it directly.
	/// </summary>
	public List<object> JsonData_;

	public JSONboat_listJsonLoader()
	{

	}

	string LoadJsonText()
	{
		// The Resources path is relative to a Resources folder and has no extension. If the asset
		// is absent, the as-cast gives null and reading text throws.
		TextAsset loadText  = Resources.Load("Json/JSONboat_list") as TextAsset;

		return loadText.text;
	}


	public void LoadAndCache()
	{
		// If the text is not a JSON array, the as-cast leaves JsonData_ null, and every getter
		// then falls back to parsing per call.
		JsonData_ = Json.Deserialize(LoadJsonText()) as List<object>;
	}

	public int Getindex(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			// The uncached branch parses the entire file just to read one field of one row.
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["index"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		// The parsed value is a boxed number that need not be an int, so a plain unboxing cast
		// could fail. Convert.ChangeType converts it first, and a fractional value is rounded
		// rather than truncated.
		return (int)Convert.ChangeType(jsonData, typeof(int));
	}

	public int Getid(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			// The id column is the key that JsonDataMgr matches against skin ids, and it differs
			// from the row index that this method takes.
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["id"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["id"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		return (int)Convert.ChangeType(jsonData, typeof(int));
	}

	public int Getname_id(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["name_id"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["name_id"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		// name_id is a key into the localization map, not display text.
		return (int)Convert.ChangeType(jsonData, typeof(int));
	}

	public float Getcol_pos_z(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["col_pos_z"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["col_pos_z"];
		}
		if(jsonData == null)
		{
			// The -1 returned for null cannot be told apart from a stored -1.
			return -1;
		}
		// A double-precision value is narrowed to float here, so extra precision is dropped.
		return (float)Convert.ChangeType(jsonData, typeof(float));
	}

	public float Getcol_radius(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["col_radius"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["col_radius"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		// Radius and height become the x and y of the size vector that JsonDataMgr returns.
		return (float)Convert.ChangeType(jsonData, typeof(float));
	}

	public float Getcol_height(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["col_height"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["col_height"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		return (float)Convert.ChangeType(jsonData, typeof(float));
	}

	public float Getheight_offset(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["height_offset"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["height_offset"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		// Follows the same null-to-minus-one rule as the other float getters.
		return (float)Convert.ChangeType(jsonData, typeof(float));
	}

	public float Getinput_ani_y_offset(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["input_ani_y_offset"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["input_ani_y_offset"];
		}
		if(jsonData == null)
		{
			return -1;
		}
		return (float)Convert.ChangeType(jsonData, typeof(float));
	}

	public string Getprefab(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["prefab"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["prefab"];
		}
		if(jsonData == null)
		{
			return string.Empty;
		}
		// Converting to string turns a numeric value stored in this column into its text form.
		return (string)Convert.ChangeType(jsonData, typeof(string));
	}


	public string Geticon(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["icon"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["icon"];
		}
		if(jsonData == null)
		{
			return string.Empty;
		}
		// A null icon yields an empty name rather than null.
		return (string)Convert.ChangeType(jsonData, typeof(string));
	}


	public string Getunlock_icon(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["unlock_icon"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["unlock_icon"];
		}
		if(jsonData == null)
		{
			return string.Empty;
		}
		// Same lookup as Geticon, but it reads the unlock_icon column.
		return (string)Convert.ChangeType(jsonData, typeof(string));
	}


	public string Getbg_selected_frame(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["bg_selected_frame"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["bg_selected_frame"];
		}
		if(jsonData == null)
		{
			return string.Empty;
		}
		// Selected and unselected frame names are fetched together by JsonDataMgr.
		return (string)Convert.ChangeType(jsonData, typeof(string));
	}


	public string Getbg_unselected_frame(int _Index)
	{
		object jsonData = null;
		if(JsonData_ == null)
		{
			var DeserializedNested = Json.Deserialize(LoadJsonText()) as List<object>;
			jsonData = (DeserializedNested[_Index] as Dictionary<string, object>)["bg_unselected_frame"];
		}
		else
		{
			jsonData = (JsonData_[_Index] as Dictionary<string, object>)["bg_unselected_frame"];
		}
		if(jsonData == null)
		{
			return string.Empty;
		}
		// An empty result here means the field was JSON null.
		return (string)Convert.ChangeType(jsonData, typeof(string));
	}


}
