/*
 * Static helpers for a Unity game; the only shared state is a timestamp format. Recursive walks
 * over a Transform hierarchy find a node by name or recolor every Image under it. Small math
 * helpers step a value toward a target and turn a movement direction into a signed yaw, and
 * rock-paper-scissors helpers score a round. BinaryFormatter helpers write and read one object
 * under Application.persistentDataPath, and string helpers format gold amounts with commas or
 * K/M/B/T suffixes. The AppLog overloads send one event with the device id and a timestamp to two
 * logging calls; the methods are independent, and a load finds only what a save with the same name
 * wrote.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Firebase.Analytics;

public static class Util {

	/// <summary>
	/// A 24-hour local-time pattern used for the Timestamp parameter of every AppLog overload, so a
	/// quarter past two in the afternoon is written as 14:15:00 after the date.
	/// </summary>
	private static string TIME_STAMP_FMT = "yyyy-MM-dd HH:mm:ss";


	/// <summary>
	/// Depth-first, pre-order search: the target itself is tested first, then each child subtree in
	/// Transform order, so when names repeat the first match in that order wins. Returns null when
	/// no node in the subtree has the name; _target must not be null.
	/// </summary>
	public static GameObject find_game_object(GameObject _target, string _node_name) {

		if (_node_name == _target.name) {
			return _target;
		}

		foreach (Transform trans in _target.transform) {
			GameObject found = find_game_object(trans.gameObject, _node_name);
			if (null != found) { return found; }
		}
		return null;
	}

	/// <summary>
	/// Changes only the alpha channel of each Image on the target and on all its descendants and
	/// keeps their RGB. Nodes without an Image are still walked, so deeper Images are reached.
	/// </summary>
	public static void set_image_alpha(Transform _target, float _alpha) {
		Image img = _target.GetComponent<Image>();
		if (null != img) {
			Color col = img.color;
			col.a = _alpha;
			img.color = col;
		}

		foreach (Transform trans in _target.transform) {
			Util.set_image_alpha(trans.transform, _alpha);
		}
	}
	/// <summary>
	/// The same recursive walk as set_image_alpha, but it replaces the whole color, alpha included,
	/// on every Image in the subtree.
	/// </summary>
	public static void set_image_color(Transform _target, Color _col) {
		Image img = _target.GetComponent<Image>();
		if (null != img) {
			img.color = _col;
		}

		foreach (Transform trans in _target.transform) {
			Util.set_image_color(trans.transform, _col);
		}
	}

	/// <summary>
	/// No JSON parsing is done: the result is false for null or empty input and for any text
	/// containing "0.000" anywhere (a value like 10.0005 matches), and true otherwise.
	/// </summary>
	public static bool is_valid_json_string(string _str) {
		bool ret = true;
		if (string.IsNullOrEmpty(_str)) {
			ret = false;
		}
		// The !ret test short-circuits, so Contains is never called on a null string.
		if (!ret || _str.Contains("0.000")) {
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// Returns a new scene instance, not the loaded asset itself. If no GameObject is found at the
	/// Resources path, load is null and Instantiate throws.
	/// </summary>
	public static GameObject load_prefab(string _prefab_path) {
		GameObject load = Resources.Load(_prefab_path) as GameObject;
		return GameObject.Instantiate(load);
	}
	/// <summary>
	/// Returns the clip asset itself, or null when no AudioClip is at the path; nothing is
	/// instantiated.
	/// </summary>
	public static AudioClip load_sound(string _sound_path) {
		AudioClip load = Resources.Load<AudioClip>(_sound_path);
		return load;
	}

	/// <summary>
	/// Steps _curr toward _target by at most _speed, writes the new value into _ret_now and returns
	/// true once it has arrived. Example: _curr 0, _target 1, _speed 0.3 gives 0.3 and false; _curr
	/// 0.9 with the same step gives 1 and true.
	/// </summary>
	public static bool move_to_ward(ref float _ret_now, float _curr, float _target, float _speed) {
		float dist = (_target - _curr);

		_ret_now = Mathf.MoveTowards(_curr, _target, _speed);
		// dist keeps the direction of travel from before the step, so the test checks whether the
		// new value reached or passed the target on that side. When _curr already equals _target,
		// both halves hold and true is returned.
		if ((0.0f >= dist && _target >= _ret_now) || (0.0f <= dist && _target <= _ret_now)) {
			_ret_now = _target;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Yaw in degrees that faces along _move_dir, mapped into the signed range. Example: (1,0,0)
	/// gives 90, and (-1,0,0) gives 270, which is returned as -90.
	/// </summary>
	public static float get_y_rotate_from_move_direction(Vector3 _move_dir) {
		Quaternion look_rot = Quaternion.LookRotation(_move_dir);
		float angle = look_rot.eulerAngles.y;
		return Util.make_rotate_360_to_180_degree(angle);
	}
	/// <summary>
	/// Folds an angle above 180 into negative degrees: 270 becomes -90, and 450 is first reduced to
	/// 90 by the modulo. Values from -180 to 180 come back unchanged, and 360 becomes 0.
	/// </summary>
	public static float make_rotate_360_to_180_degree(float _angle) {
		if (360.0f < Mathf.Abs(_angle)) {
			_angle %= 360.0f;
		}
		if (180.0f < _angle) {
			return _angle - 360.0f;
		}
		return _angle;
	}

    /// <summary>
    /// True when the text parses as a double in the current culture, such as "12" or "-1.5" where
    /// the decimal mark is a dot. It is false for null, empty or non-numeric text, and the parsed
    /// value is discarded.
    /// </summary>
    public static bool is_number_string(string _num_str) {
        double num;
        return double.TryParse(_num_str, out num);
    }

	/// <summary>
	/// Result for _p1 against _p2, e.g. _p1 scissors:
	/// _p2 scissors		rock		paper
	/// draw				lose		win
	/// </summary>
	public static eRPSResult rps_result(eRPSType _p1, eRPSType _p2) {
		// Each inner switch returns for the three real moves. If _p1 is none of them, the default
		// gives kLose; if _p1 is valid but _p2 is not, the inner switch falls through to the final
		// return, which gives kWin.
		switch (_p1) {
		case eRPSType.kScissors:
			switch (_p2) {
			case eRPSType.kScissors: return eRPSResult.kDraw;
			case eRPSType.kRock: return eRPSResult.kLose;
			case eRPSType.kPaper: return eRPSResult.kWin;
			}
			break;
		case eRPSType.kRock:
			switch (_p2) {
			case eRPSType.kScissors: return eRPSResult.kWin;
			case eRPSType.kRock: return eRPSResult.kDraw;
			case eRPSType.kPaper: return eRPSResult.kLose;
			}
			break;
		case eRPSType.kPaper:
			switch (_p2) {
			case eRPSType.kScissors: return eRPSResult.kLose;
			case eRPSType.kRock: return eRPSResult.kWin;
			case eRPSType.kPaper: return eRPSResult.kDraw;
			}
			break;
		default: return eRPSResult.kLose;
		}
		return eRPSResult.kWin;
	}
	/// <summary>
	/// Fills both players' results in one call; they are opposites or both kDraw, e.g. kRock
	/// against kScissors gives kWin for _r1 and kLose for _r2.
	/// </summary>
	public static void rps_result(eRPSType _p1, eRPSType _p2, out eRPSResult _r1, out eRPSResult _r2) {
		// Both outputs start as -1 cast to eRPSResult. They keep that value when _p1 is a real
		// move but _p2 is not, since no inner case then assigns them.
		int invalid = -1;
		_r1 = (eRPSResult)invalid;
        _r2 = (eRPSResult)invalid;

		switch (_p1) {

		case eRPSType.kScissors:
			switch (_p2) {
			case eRPSType.kScissors: _r1 = eRPSResult.kDraw; _r2 = eRPSResult.kDraw; break;
			case eRPSType.kRock: _r1 = eRPSResult.kLose; _r2 = eRPSResult.kWin; break;
			case eRPSType.kPaper: _r1 = eRPSResult.kWin; _r2 = eRPSResult.kLose; break;
			}
			break;

		case eRPSType.kRock:
			switch (_p2) {
			case eRPSType.kScissors: _r1 = eRPSResult.kWin; _r2 = eRPSResult.kLose; break;
			case eRPSType.kRock: _r1 = eRPSResult.kDraw; _r2 = eRPSResult.kDraw; break;
			case eRPSType.kPaper: _r1 = eRPSResult.kLose; _r2 = eRPSResult.kWin; break;
			}
			break;

		case eRPSType.kPaper:
			switch (_p2) {
			case eRPSType.kScissors: _r1 = eRPSResult.kLose; _r2 = eRPSResult.kWin; break;
			case eRPSType.kRock: _r1 = eRPSResult.kWin; _r2 = eRPSResult.kLose; break;
			case eRPSType.kPaper: _r1 = eRPSResult.kDraw; _r2 = eRPSResult.kDraw; break;
			}
			break;
			
		// A _p1 outside the three moves counts as a loss for player one and a win for player two,
		// matching the default of the single-result overload.
		default:
			_r1 = eRPSResult.kLose;
			_r2 = eRPSResult.kWin;
			break;
		}
	}


	/// <summary>
	/// Returns the move that beats _rps, e.g. kScissors gives kRock. Any other value, kError
	/// included, falls out of the switch to kError.
	/// </summary>
	public static eRPSType get_wining_rps_type(eRPSType _rps) {
		switch (_rps) {
		case eRPSType.kScissors: return eRPSType.kRock;
		case eRPSType.kRock: return eRPSType.kPaper;
		case eRPSType.kPaper: return eRPSType.kScissors;
		}
		return eRPSType.kError;
	}

	/*
     * 바이너리 파일 저장
     */
	public static void SaveBinaryFile(object _dataObj, string _filePath) {
		// The file lives at persistentDataPath/<_filePath>.bytes. LoadBinaryData builds the same
		// path, so both must get the same name without the extension. A name with a subfolder
		// needs that folder to exist already, or File.Create throws.
		string path = string.Empty;
		path = string.Format("{0}/{1}.bytes"
			, Application.persistentDataPath
			, _filePath);

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// File.Create truncates an existing file. If Serialize throws, the stream is still closed
		// but the file stays partly written.
		using FileStream fileStream = File.Create(path);

		// 파일 저장
		binaryFormatter.Serialize(fileStream, _dataObj);

		// 스트림 해제
		fileStream.Close();
	}

	/*
	 * 바이너리 파일 로드
	 */
	public static object LoadBinaryData(string _path) {

		object retObject = null;

		string path = string.Empty;
		path = string.Format("{0}/{1}.bytes"
			, Application.persistentDataPath
			, _path);

		// Returns null when the file does not exist. A read or deserialization failure is not
		// caught here and reaches the caller.
		if (!string.IsNullOrEmpty(path) && File.Exists(path)) {
			using FileStream fileStream = File.OpenRead(path);
			// The whole file is read into a byte array and deserialized from a MemoryStream over
			// it.
			byte[] data = new byte[fileStream.Length];
			fileStream.Read(data, 0, (int)fileStream.Length);

			MemoryStream memStream = new MemoryStream(data);

			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// The saves hold only strings, so a file that names any other type is refused.
			binaryFormatter.Binder = new SaveStringBinder();
			// The result is a plain object, so callers must cast it to the type they saved.
			retObject = binaryFormatter.Deserialize(memStream);

			// 스트림 해제
			fileStream.Close();
		}

		return retObject;
	}

	/// <summary>
	/// Binds no type: a string, all that the saves hold, is read without a binder.
	/// </summary>
	sealed class SaveStringBinder : System.Runtime.Serialization.SerializationBinder {
		/// <summary>
		/// Every lookup throws, so the SerializationException ends Deserialize and reaches the
		/// caller of LoadBinaryData.
		/// </summary>
		public override Type BindToType(string _assembly_name, string _type_name) {
			throw new System.Runtime.Serialization.SerializationException("Not a save string: " + _type_name);
		}
	}

	/// <summary>
	/// (,) 숫자형 붙여서 돈단위로 바꿔주기
	/// </summary>
	public static string GetCommaNumber(long _num) {
		// Values of 999 and below, including zero and every negative, skip the #,### pattern,
		// which would print 0 as an empty string. Example: 1234567 gives 1,234,567, and -5000
		// gives -5000 with no separator.
		if (_num > 999) {
			string gold_str = string.Format("{0:#,###}", _num);
			return gold_str;
		} 
		return string.Format("{0}", _num);
	}

    /// <summary>
    /// Shortens amounts of 1000 or more, of either sign, to at most two decimals and a K, M, B or T
    /// suffix chosen from the number of comma groups. Smaller amounts come back as plain digits.
    /// Example: 1234567 becomes 1,234,567, which has three groups, so M is used and 1.23M is
    /// printed.
    /// </summary>
    public static string GetDisplayGoldBeginK(long _gold, bool _showDecimalPlace = true) {
        if (1000 > _gold && -1000 < _gold) return _gold.ToString();

        bool bMinus = false;
        // The sign is removed before formatting and put back at the end, because GetCommaNumber
        // does not group negative numbers.
        if (_gold < 0) {
            bMinus = true;
            _gold = _gold * -1;
        }

        string comma_str = Util.GetCommaNumber(_gold);
        // The split expects ',' as the group separator of the current culture. splited[0] is the
        // leading group of one to three digits, and splited[1] always has three digits because the
        // amount is at least 1000 here.
        string[] splited = comma_str.Split(new string[] { "," }, StringSplitOptions.None);
        string appendix = "K";
		// Two groups mean thousands (K), three mean millions, four billions and five trillions.
		if (5 == splited.Length) {
			appendix = "T";
		} else if (4 == splited.Length) {
			appendix = "B";
		} else if (3 == splited.Length) {
			appendix = "M";
		}
        string ret_gold_str = string.Empty;
        if (_showDecimalPlace) {
            // A one-digit lead shows up to two decimals and drops trailing zeros: 5,000 gives 5K,
            // 5,100 gives 5.1K and 5,010 gives 5.01K. Digits are truncated, not rounded, so 5,129
            // gives 5.12K.
            if (1 == splited[0].Length) {
                if (splited[1].Substring(0, 2).Equals("00")) {     //5K
                    ret_gold_str = string.Format("{0}{1}", splited[0], appendix);
                } else if (splited[1].Substring(1, 1).Equals("0")) {   //5.1K
                    ret_gold_str = string.Format("{0}.{1}{2}", splited[0], splited[1].Substring(0, 1), appendix);
                } else {     //5.12K
                    ret_gold_str = string.Format("{0}.{1}{2}", splited[0], splited[1].Substring(0, 2), appendix);
                }
            } else if (2 == splited[0].Length) {
                if (splited[1].Substring(0, 1).Equals("0")) {      //50K
                    ret_gold_str = string.Format("{0}{1}", splited[0], appendix);
                } else {     //50.1K
                    ret_gold_str = string.Format("{0}.{1}{2}", splited[0], splited[1].Substring(0, 1), appendix);
                }
            } else {
                ret_gold_str = string.Format("{0}{1}", splited[0], appendix);
            }
        } else {
            // Without decimals, only the lead group is shown, so 5,120 gives 5K.
            ret_gold_str = string.Format("{0}{1}", splited[0], appendix);
        }

        if (bMinus) {
            return string.Format("-{0}", ret_gold_str);
        }
        return ret_gold_str;
    }

	/// <summary>
	/// Keeps amounts below one million in full with commas. Larger amounts are written as the lead
	/// group, a dot, all three digits of the next group and M, B or T. Example: 1,234,567 gives
	/// 1.234M, and 12,345 stays 12,345.
	/// </summary>
	public static string GetDisplayGoldBeginM(long _gold, bool _make_dollors = false) {
		string symbol = string.Empty;
		string money = string.Empty;
		if (_gold < 0) {
			symbol = "-";
			_gold *= -1;
		}
		string comma_str = Util.GetCommaNumber(_gold);
		string[] splited = comma_str.Split(new string[] { "," }, StringSplitOptions.None);
		// Fewer than three groups means the amount is below one million, so the comma string is
		// used as it is. Zeros in the second group are kept, so 2,050,000 gives 2.050M.
		if (2 < splited.Length) {
			string appendix = "M";
			if (5 == splited.Length) {
				appendix = "T";
			} else if (4 == splited.Length) {
				appendix = "B";
			}
			money = string.Format("{0}.{1}{2}", splited[0], splited[1], appendix);
		} else {
			money = comma_str;
		}
		// The "G " prefix goes before any minus sign, e.g. G -1.234M.
		if (_make_dollors) {
			money = string.Format("G {0}{1}", symbol, money);
		} else {
			money = string.Format("{0}{1}", symbol, money);
		}
		return money;
	}

	/// <summary>
	/// Cuts the nickname to _limit characters and appends two dots when it is longer. For example,
	/// "abcdef" with limit 3 gives "abc..", so the result can be two characters longer than _limit.
	/// _nick must not be null.
	/// </summary>
	public static string get_limit_nick(string _nick, int _limit) {
		string ret_n = _nick;
		if (_limit < _nick.Length) {
			ret_n = string.Format("{0}..", _nick.Substring(0, _limit));
		}
		return ret_n;
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, 
		string _p1 = "", string _v1 = "") {

		// Every AppLog overload builds the same data twice: a Firebase Parameter array and a
		// string-keyed dictionary. Both start with the device's unique identifier as userID and
		// the local time as Timestamp, then take the caller's key/value pairs in argument order.
		// The array goes to FA_LogEvent and the dictionary to FB_LogEvent on
		// TORREREN_AppHelper.Instance.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID",SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp",t);

		// The single pair is optional: an empty or null _p1 logs only the two fixed parameters and
		// ignores _v1.
		if (!string.IsNullOrEmpty(_p1)) {
			parameters.Add(new Parameter(_p1, _v1));
			// Dictionary.Add throws ArgumentException on a repeated key, so a key named userID or
			// Timestamp makes the call fail before any event is sent.
			fb_parameters.Add(_p1, _v1);
		}

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray ());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,
		int _v1, string _p2, int _v2, string _p3, string _v3, string _p4, string _v4) {

		// Four required pairs with no optional one. Each int value goes through Parameter's
		// numeric constructor and each string through its text one, while the dictionary boxes the
		// ints as objects.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID",SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp",t);

		parameters.Add (new Parameter(_p1, _v1));
		parameters.Add (new Parameter(_p2, _v2));
		parameters.Add (new Parameter(_p3, _v3));
		parameters.Add (new Parameter(_p4, _v4));

		// Repeated keys among _p1 to _p4 throw here, after the Parameter list is built but before
		// either log call.
		fb_parameters.Add (_p1, _v1);
		fb_parameters.Add (_p2, _v2);
		fb_parameters.Add (_p3, _v3);
		fb_parameters.Add (_p4, _v4);

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray ());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,
		int _v1, string _p2, string _v2, string _p3, int _v3, string _p4, int _v4) {

		// Same as the previous overload, except the second value is a string and the rest are
		// ints. The overload is chosen from the argument types, so swapping an int and a string
		// argument changes which one runs.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID",SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp",t);

		parameters.Add (new Parameter(_p1, _v1));
		parameters.Add (new Parameter(_p2, _v2));
		parameters.Add (new Parameter(_p3, _v3));
		parameters.Add (new Parameter(_p4, _v4));

		fb_parameters.Add (_p1, _v1);
		fb_parameters.Add (_p2, _v2);
		fb_parameters.Add (_p3, _v3);
		fb_parameters.Add (_p4, _v4);

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray ());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

    /**
     * Firebase App Log help method
     */
    public static void AppLog(string _event, string _p1,     //string(param key)
        string _v1, string _p2,                              //string(param value)
        int _v2, string _p3 = "", string _v3 = "") {         //int(param value)

        // Two required pairs, a string value then an int value, plus an optional third string pair
        // that is added only when _p3 is non-empty.
        List<Parameter> parameters = new List<Parameter>();
        Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

        string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
        parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
        parameters.Add(new Parameter("Timestamp", t));

        fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
        fb_parameters.Add("Timestamp", t);

        parameters.Add(new Parameter(_p1, _v1));
        parameters.Add(new Parameter(_p2, _v2));

        fb_parameters.Add(_p1, _v1);
        fb_parameters.Add(_p2, _v2);

        if (!string.IsNullOrEmpty(_p3)) {
            parameters.Add(new Parameter(_p3, _v3));
            fb_parameters.Add(_p3, _v3);
        }
        TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
        TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
    }

    /**
     * Firebase App Log help method
     */
    public static void AppLog(string _event, string _p1,     //string(param key)
            int _v1, string _p2,                              //int(param value)
            int _v2, string _p3,
            int _v3, string _p4 = "", string _v4 = "") {

        // Three required int pairs and an optional fourth string pair, added only when _p4 is
        // non-empty.
        List<Parameter> parameters = new List<Parameter>();
        Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

        string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
        parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
        parameters.Add(new Parameter("Timestamp", t));

        fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
        fb_parameters.Add("Timestamp", t);

        parameters.Add(new Parameter(_p1, _v1));
        parameters.Add(new Parameter(_p2, _v2));
        parameters.Add(new Parameter(_p3, _v3));

        fb_parameters.Add(_p1, _v1);
        fb_parameters.Add(_p2, _v2);
        fb_parameters.Add(_p3, _v3);

        if (!string.IsNullOrEmpty(_p4)) {
            parameters.Add(new Parameter(_p4, _v4));
            fb_parameters.Add(_p4, _v4);
        }
        TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
        TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
    }

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,     //string(param key)
		string _v1, string _p2,                              //string(param value)
		string _v2, string _p3,                              //string(param value)
		int _v3, string _p4, int _v4, string _p5 = "", string _v5 = "") {

		// Two string pairs and two int pairs, all required, and an optional fifth string pair
		// added only when _p5 is non-empty.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp", t);

		parameters.Add(new Parameter(_p1, _v1));
		parameters.Add(new Parameter(_p2, _v2));
		parameters.Add(new Parameter(_p3, _v3));
		parameters.Add(new Parameter(_p4, _v4));

		fb_parameters.Add(_p1, _v1);
		fb_parameters.Add(_p2, _v2);
		fb_parameters.Add(_p3, _v3);
		fb_parameters.Add(_p4, _v4);

		if (!string.IsNullOrEmpty(_p5)) {
			parameters.Add(new Parameter(_p5, _v5));
			fb_parameters.Add(_p5, _v5);
		}
		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,     //string(param key)
		string _v1, string _p2,                              //string(param value)
		string _v2, string _p3,                              //string(param value)
		int _v3, string _p4, int _v4, 
		string _p5,
		int _v5) {

		// Five required pairs with no optional one. The int type of _v5 separates this from the
		// previous overload, whose fifth value is an optional string.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp", t);

		parameters.Add(new Parameter(_p1, _v1));
		parameters.Add(new Parameter(_p2, _v2));
		parameters.Add(new Parameter(_p3, _v3));
		parameters.Add(new Parameter(_p4, _v4));

		parameters.Add(new Parameter(_p5, _v5));

		fb_parameters.Add(_p1, _v1);
		fb_parameters.Add(_p2, _v2);
		fb_parameters.Add(_p3, _v3);
		fb_parameters.Add(_p4, _v4);
		fb_parameters.Add(_p5, _v5);

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,     //string(param key)
		int _v1, string _p2,
		int _v2, string _p3,
		int _v3, string _p4,
		int _v4, 
		string _p5,
		string _v5,
		string _p6, int _v6, string _p7, int _v7, string _p8, int _v8) {

		// Eight required pairs: four ints, one string, then three ints, in that order in both
		// collections.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp", t);

		parameters.Add(new Parameter(_p1, _v1));
		parameters.Add(new Parameter(_p2, _v2));
		parameters.Add(new Parameter(_p3, _v3));
		parameters.Add(new Parameter(_p4, _v4));
		parameters.Add(new Parameter(_p5, _v5));
		parameters.Add(new Parameter(_p6, _v6));
		parameters.Add(new Parameter(_p7, _v7));
		parameters.Add(new Parameter(_p8, _v8));


		fb_parameters.Add(_p1, _v1);
		fb_parameters.Add(_p2, _v2);
		fb_parameters.Add(_p3, _v3);
		fb_parameters.Add(_p4, _v4);
		fb_parameters.Add(_p5, _v5);
		fb_parameters.Add(_p6, _v6);
		fb_parameters.Add(_p7, _v7);
		fb_parameters.Add(_p8, _v8);


		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,     //string(param key)
		int _v1, string _p2,
		int _v2, string _p3,
		int _v3, string _p4,
		int _v4, 
		string _p5,
		string _v5,
		string _p6, int _v6, string _p7, int _v7, string _p8, int _v8, 
		string _p9, string _v9) {

		// The eight pairs of the previous overload plus a ninth string pair, all required.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp", t);

		parameters.Add(new Parameter(_p1, _v1));
		parameters.Add(new Parameter(_p2, _v2));
		parameters.Add(new Parameter(_p3, _v3));
		parameters.Add(new Parameter(_p4, _v4));
		parameters.Add(new Parameter(_p5, _v5));
		parameters.Add(new Parameter(_p6, _v6));
		parameters.Add(new Parameter(_p7, _v7));
		parameters.Add(new Parameter(_p8, _v8));
		parameters.Add(new Parameter(_p9, _v9));


		fb_parameters.Add(_p1, _v1);
		fb_parameters.Add(_p2, _v2);
		fb_parameters.Add(_p3, _v3);
		fb_parameters.Add(_p4, _v4);
		fb_parameters.Add(_p5, _v5);
		fb_parameters.Add(_p6, _v6);
		fb_parameters.Add(_p7, _v7);
		fb_parameters.Add(_p8, _v8);
		fb_parameters.Add(_p9, _v9);

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}

	/**
     * Firebase App Log help method
     */
	public static void AppLog(string _event, string _p1,     //string(param key)
		string _v1, string _p11,
		string _v11, string _p2,
		int _v2, string _p3,
		int _v3,            
		string _p4, string _v4, 
		string _p5, int _v5,
		string _p6, int _v6,
		string _p7, int _v7, string _p8, int _v8, 
		string _p9, int _v9, string _p99 = "", string _v99 = "") {

		// Ten required pairs, with _p11 logged second, right after _p1, because both collections
		// follow the order of the Add calls. An optional eleventh string pair is added only when
		// _p99 is non-empty.
		List<Parameter> parameters = new List<Parameter>();
		Dictionary<string, object> fb_parameters = new Dictionary<string, object>();

		string t = System.DateTime.Now.ToString(TIME_STAMP_FMT);
		parameters.Add(new Parameter("userID", SystemInfo.deviceUniqueIdentifier));
		parameters.Add(new Parameter("Timestamp", t));

		fb_parameters.Add("userID", SystemInfo.deviceUniqueIdentifier);
		fb_parameters.Add("Timestamp", t);

		parameters.Add(new Parameter(_p1, _v1));
		parameters.Add(new Parameter(_p11, _v11));
		parameters.Add(new Parameter(_p2, _v2));
		parameters.Add(new Parameter(_p3, _v3));
		parameters.Add(new Parameter(_p4, _v4));
		parameters.Add(new Parameter(_p5, _v5));
		parameters.Add(new Parameter(_p6, _v6));
		parameters.Add(new Parameter(_p7, _v7));
		parameters.Add(new Parameter(_p8, _v8));
		parameters.Add(new Parameter(_p9, _v9));

		fb_parameters.Add(_p1, _v1);
		fb_parameters.Add(_p11, _v11);
		fb_parameters.Add(_p2, _v2);
		fb_parameters.Add(_p3, _v3);
		fb_parameters.Add(_p4, _v4);
		fb_parameters.Add(_p5, _v5);
		fb_parameters.Add(_p6, _v6);
		fb_parameters.Add(_p7, _v7);
		fb_parameters.Add(_p8, _v8);
		fb_parameters.Add(_p9, _v9);

		if (!string.IsNullOrEmpty (_p99)) {
			parameters.Add(new Parameter(_p99, _v99));
			fb_parameters.Add(_p99, _v99);
		}

		TORREREN_AppHelper.Instance.FA_LogEvent(_event, parameters.ToArray());
		TORREREN_AppHelper.Instance.FB_LogEvent(_event, fb_parameters);
	}
}
