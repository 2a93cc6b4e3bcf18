/*
 * Exposes rows of several JSON tables stored as Unity text resources, with one loader class per
 * table. Each loader reads "Json/<table>", parses it with MiniJSON into a list of key-to-value
 * dictionaries and answers getter calls by row position. Every getter looks up one fixed key in
 * that row and converts the value to int, float or string. It returns -1 or an empty string when
 * the stored value is JSON null. Calling LoadAndCache first keeps the parsed list in JsonData_;
 * without it, every getter call reloads and reparses the whole resource, and the classes share no
 * state with one another.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rows are addressed by their position in the list, not by their own index field, so Getindex(3)
/// reads whatever the fourth element stores under index.
/// </summary>
public class JSONlevel_objectJsonLoader
{
	/// <summary>
	/// Parsed rows, each expected to be a Dictionary&lt;string, object&gt;. This stays null until
	/// LoadAndCache runs, and also when the resource's top level is not a JSON array, because the
	/// as-cast turns any other shape into null. Being public, it can be set or cleared from
	/// outside, which switches every getter between the cached and reparse paths.
	/// </summary>
	public List<object> JsonData_;
	
	/// <summary>
	/// Resources.Load yields null when nothing exists at the path, and the as-cast yields null for
	/// an asset that is not a TextAsset. Either way, reading .text then throws
	/// NullReferenceException.
	/// </summary>
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONlevel_object") as TextAsset;
		return textAsset.text;
	}
	
	/// <summary>
	/// Parses once and keeps the result; call this before a run of getter calls, since each
	/// uncached call pays for a full load and parse. Calling it again replaces the list with a
	/// fresh parse.
	/// </summary>
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	/// <summary>
	/// Returns the index field of the row at position _Index. A position outside 0..Count-1 throws
	/// ArgumentOutOfRangeException, and a row that is not a JSON object leaves the as-cast null and
	/// throws NullReferenceException. A missing key throws KeyNotFoundException. Only a key present
	/// with a JSON null value yields -1, which cannot be told apart from a stored -1.
	/// </summary>
	public int Getindex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    // Uncached path: the parse result serves this one lookup and is discarded, not stored
		    // in JsonData_.
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["index"];
		}
		else
		{
			// Cached path: reads the shared list without reparsing. Rows are not copied, so
			// anything that changes the dictionaries in JsonData_ changes what later calls return.
			value = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		// Convert.ChangeType narrows the parsed number, rounding a fractional value to nearest
		// with ties to even, so 2.5 gives 2 and 3.5 gives 4. A value outside the int range throws
		// OverflowException, and a JSON string of digits such as "7" is parsed to 7.
		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlevel(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["level"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["level"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// Float fields use the same lookup; the -1 returned for a JSON null becomes -1f. A
	/// double-precision value loses precision when narrowed, so 0.1 becomes the nearest float.
	/// </summary>
	public float Getdistance(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["distance"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["distance"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public float Getcurrency(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["currency"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["currency"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public int Getreward_boat_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["reward_boat_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["reward_boat_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlv_desc_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["lv_desc_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["lv_desc_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getmax_gear(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["max_gear"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["max_gear"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	
}

/// <summary>
/// Same load, cache and lookup scheme as the level-object loader, over Json/JSONlv_boost. All
/// getters use the same row position, so Getlv(i) and Getgold_cost(i) describe one row i.
/// </summary>
public class JSONlv_boostJsonLoader
{
	/// <summary>
	/// Holds only this table's rows, so caching here leaves every other loader on its own path.
	/// </summary>
	public List<object> JsonData_;
	
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONlv_boost") as TextAsset;
		return textAsset.text;
	}
	
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	public int Getindex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["index"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlv(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["lv"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["lv"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getgold_cost(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["gold_cost"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["gold_cost"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// Reads boost_time as float; an integral JSON number such as 5 converts to 5f.
	/// </summary>
	public float Getboost_time(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["boost_time"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["boost_time"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	/// <summary>
	/// desc_ratio is converted to int, so a fractional stored value like 1.5 rounds to 2 rather
	/// than keeping its fraction.
	/// </summary>
	public int Getdesc_ratio(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_ratio"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_ratio"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getdesc_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	
}

/// <summary>
/// Reader for Json/JSONlv_bounce, built the same way as the others. Each instance parses
/// independently, so two instances of this class each hold their own copy after LoadAndCache.
/// </summary>
public class JSONlv_bounceJsonLoader
{
	public List<object> JsonData_;
	
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONlv_bounce") as TextAsset;
		return textAsset.text;
	}
	
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	public int Getindex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["index"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlv(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["lv"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["lv"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getgold_cost(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["gold_cost"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["gold_cost"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// bounce_value and landing_speed are this table's float fields; a JSON null in either yields
	/// -1f.
	/// </summary>
	public float Getbounce_value(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["bounce_value"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["bounce_value"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public float Getlanding_speed(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["landing_speed"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["landing_speed"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public int Getdesc_ratio(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_ratio"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_ratio"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getdesc_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	
}

/// <summary>
/// Reader for Json/JSONlv_offline with the same scheme; the path string in LoadJsonText is the only
/// thing tying it to its table.
/// </summary>
public class JSONlv_offlineJsonLoader
{
	public List<object> JsonData_;
	
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONlv_offline") as TextAsset;
		return textAsset.text;
	}
	
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	public int Getindex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["index"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlv(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["lv"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["lv"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getgold_cost(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["gold_cost"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["gold_cost"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// offline_gold comes back as float, while gold_cost in the same row comes back as int. A
	/// gold_cost of 12.5 therefore reads as 12, but an offline_gold of 12.5 reads as 12.5f.
	/// </summary>
	public float Getoffline_gold(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["offline_gold"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["offline_gold"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public int Getdesc_ratio(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_ratio"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_ratio"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getdesc_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	
}

/// <summary>
/// Reader for Json/JSONlv_speed. As with the other loaders, calling a getter before LoadAndCache
/// works, but it reparses the file on every call.
/// </summary>
public class JSONlv_speedJsonLoader
{
	public List<object> JsonData_;
	
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONlv_speed") as TextAsset;
		return textAsset.text;
	}
	
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	public int Getindex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["index"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getlv(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["lv"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["lv"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getgold_cost(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["gold_cost"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["gold_cost"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public float Getadd_accel(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["add_accel"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["add_accel"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	/// <summary>
	/// Returns a single float. If the stored value is a JSON array or object rather than a number,
	/// it does not implement IConvertible and Convert.ChangeType throws InvalidCastException.
	/// </summary>
	public float Getrotate_speed_range(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["rotate_speed_range"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["rotate_speed_range"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (float)Convert.ChangeType(value, typeof(float));
	}
	public int Getdesc_ratio(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_ratio"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_ratio"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	public int Getdesc_id(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["desc_id"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["desc_id"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	
}

/// <summary>
/// Reader for Json/JSONroad_list, the only loader here with a string getter.
/// </summary>
public class JSONroad_listJsonLoader
{
	public List<object> JsonData_;
	
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONroad_list") as TextAsset;
		return textAsset.text;
	}
	
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	/// <summary>
	/// Uses the key Index with a capital I, unlike the lowercase index read by the other loaders,
	/// so a row that stores only a lowercase index throws KeyNotFoundException.
	/// </summary>
	public int GetIndex(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["Index"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["Index"];
		}
		
		if(value == null)
		{
			return -1;
		}

		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// The sentinel for a JSON null here is string.Empty instead of -1. A string value comes back
	/// unchanged, while a number such as 3 comes back as the text "3", formatted with the current
	/// culture.
	/// </summary>
	public string Getprefab(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["prefab"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["prefab"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	
}
