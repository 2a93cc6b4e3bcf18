/*
 * Turns the string table into per-language lookups by row position. LoadJsonText reads the raw
 * JSON, and LoadAndCache parses it once into JsonData_. Every Get method then picks row _Index and
 * reads one key from it. If LoadAndCache has not run, each Get call loads and parses the whole
 * file again, so the results match the cached ones but cost a full parse per lookup.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the string table: one row per text id, with the text in each language under its own key.
/// </summary>
public class JSONstring_tableJsonLoader
{
	/// <summary>
	/// Null until LoadAndCache runs; the parsed rows keep file order, so _Index in the getters is a
	/// position in this list, not a StringID value.
	/// </summary>
	public List<object> JsonData_;
	
	/// <summary>
	/// If the asset is missing or is not a TextAsset, the as-cast yields null and reading text
	/// throws, so every getter fails with it.
	/// </summary>
	private string LoadJsonText()
	{
		TextAsset textAsset = Resources.Load("Json/JSONstring_table") as TextAsset;
		return textAsset.text;
	}
	
	/// <summary>
	/// Calling it again reparses the file and replaces the cached list; getters that follow see the
	/// new rows.
	/// </summary>
	public void LoadAndCache()
	{
		JsonData_ = MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>;
	}
	
	/// <summary>
	/// Reads the StringID key of row _Index, e.g. row 0 whose StringID is 10000001 returns
	/// 10000001. An _Index outside the rows throws, and so does a row without the key, since the
	/// Dictionary indexer throws on an absent key.
	/// </summary>
	public int GetStringID(int _Index)
	{
	    object value = null;
	
		// Uncached path: parses the whole file for this single lookup and keeps nothing.
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["StringID"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["StringID"];
		}
		
		// A JSON null under the key arrives as a null object; -1 stands for it, since no parsed
		// number is null.
		if(value == null)
		{
			return -1;
		}

		// Convert.ChangeType turns whatever numeric type the parser produced into int; a value
		// outside the int range throws OverflowException.
		return (int)Convert.ChangeType(value, typeof(int));
	}
	/// <summary>
	/// Same lookup as GetStringID under the KR key, but a JSON null gives an empty string instead
	/// of -1.
	/// </summary>
	public string GetKR(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["KR"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["KR"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		// A non-string value such as a number is turned into its text here rather than rejected.
		return (string)Convert.ChangeType(value, typeof(string));
	}
	/// <summary>
	/// Same pattern under the JP key; every language getter below differs only in the key it reads.
	/// </summary>
	public string GetJP(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["JP"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["JP"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetRU(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["RU"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["RU"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetGER(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["GER"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["GER"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetFRE(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["FRE"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["FRE"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetITA(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["ITA"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["ITA"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetSPA(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["SPA"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["SPA"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetPOR(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["POR"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["POR"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	/// <summary>
	/// Reads the CH_S key; CH_T below is a separate key with its own column in each row.
	/// </summary>
	public string GetCH_S(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["CH_S"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["CH_S"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetCH_T(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["CH_T"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["CH_T"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	/// <summary>
	/// Reads the INNI key, with the same empty-string result for a JSON null.
	/// </summary>
	public string GetINNI(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["INNI"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["INNI"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetTHA(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["THA"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["THA"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetVIE(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["VIE"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["VIE"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetTUR(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["TUR"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["TUR"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	public string GetARA(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["ARA"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["ARA"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	/// <summary>
	/// Reads the EN key; like the other language getters, a missing EN key in the row throws rather
	/// than returning empty.
	/// </summary>
	public string GetEN(int _Index)
	{
	    object value = null;
	
		if(JsonData_ == null)
		{
		    Dictionary<string, object> dict = (MiniJSON.Json.Deserialize(LoadJsonText()) as List<object>)[_Index] as Dictionary<string, object>;
            value = dict["EN"];
		}
		else
		{
			value = (JsonData_[_Index] as Dictionary<string, object>)["EN"];
		}
		
		if(value == null)
		{
			return string.Empty;
		}

		return (string)Convert.ChangeType(value, typeof(string));
	}
	
}
