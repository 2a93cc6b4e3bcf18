/*
 * A single static instance in inst_ holds every table loader, the saved player data and a config
 * dictionary, and answers game queries on top of them. It covers boat skin lookups, level progress
 * by distance, upgrade descriptions, localized text, ad and review timing, notices and gift
 * deadlines. create_instance builds the instance and runs preload_jsons, which every other method
 * depends on. config_ is public and nothing in this class assigns it, so while it is null the
 * config-driven methods use defaults or report nothing. Most lookups scan a table linearly for a
 * matching column value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class JsonDataMgr
{
	public JsonDataMgr() {
	}

	/// <summary>
	/// Once inst_ exists, later calls do nothing. release_instance only drops the reference, so the
	/// next create_instance reloads every table and all save data.
	/// </summary>
	public static void create_instance() {
		if( null == inst_ ) {
			inst_ = new JsonDataMgr();
			inst_.preload_jsons();
		}
	}

	public static void release_instance() {
		if( null != inst_ ) {
			inst_ = null;
		}
	}

	/// <summary>
	/// Returns the first row whose id matches, or -1 when none does.
	/// </summary>
	public int get_boat_index_by_id( int _skin_id ) {
		int cnt = boat_.JsonData_.Count;

		for( int i=0; i<cnt; ++i ) {
			if( boat_.Getid(i) == _skin_id ) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// On a match it fills every output and returns true, with size.x taken from col_radius and
	/// size.y from col_height. With no match it returns false and leaves every ref argument
	/// untouched.
	/// </summary>
	public bool get_boat_skin_data( int _skin_id,
									ref string _ret_prefab,
									ref Vector2 _ret_size,
									ref float _ret_col_z_pos,
									ref float _ret_ani_y_pos,
									ref float _ret_height_offset ) {
		int cnt = boat_.JsonData_.Count;

		for( int i=0; i<cnt; ++i ) {
			if( boat_.Getid(i) == _skin_id ) {
				_ret_prefab = boat_.Getprefab(i);
				_ret_col_z_pos = boat_.Getcol_pos_z(i);
				_ret_size.x = boat_.Getcol_radius(i);
				_ret_size.y = boat_.Getcol_height(i);
				_ret_ani_y_pos = boat_.Getinput_ani_y_offset(i);
				_ret_height_offset = boat_.Getheight_offset(i);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The flag picks the unlock_icon column over icon, and an unknown id gives an empty string.
	/// </summary>
	public string get_boat_skin_icon( int _skin_id, bool _is_unlock_icon = false ) {
		int cnt = boat_.JsonData_.Count;

		for( int i=0; i<cnt; ++i ) {
			if( boat_.Getid(i) == _skin_id ) {
				if( _is_unlock_icon ) {
					return boat_.Getunlock_icon(i);
				} else {
					return boat_.Geticon(i);
				}
			}
		}

		return string.Empty;
	}

	public void get_boat_select_sprite_name( int _skin_id,
												ref string _ret_on,
												ref string _ret_off ) {
		// The outputs are cleared first, so an unknown id yields two empty strings rather than the
		// caller's earlier values.
		_ret_on = string.Empty;
		_ret_off = string.Empty;
		int cnt = boat_.JsonData_.Count;

		for( int i=0; i<cnt; ++i ) {
			if( boat_.Getid(i) == _skin_id ) {
				_ret_on = boat_.Getbg_selected_frame(i);
				_ret_off = boat_.Getbg_unselected_frame(i);
				return;
			}
		}
	}

	public string get_boat_skin_name( int _skin_id ) {
		int cnt = boat_.JsonData_.Count;

		for( int i=0; i<cnt; ++i ) {
			if( boat_.Getid(i) == _skin_id ) {
				// If name_id is missing from the current localization map, the result is empty.
				return get_localize_str( boat_.Getname_id(i), string.Empty );
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Starting at _cur_lv, the level keeps rising while _move_dist reaches that level's distance,
	/// and it stops at the last row. With distances [10,25,50], level 0 and distance 30, the level
	/// passes 10 and 25 and then stops at 2 because 30 is below 50. A starting level at or past the
	/// table end comes back unchanged.
	/// </summary>
	public int get_level_by_distance( int _cur_lv, float _move_dist ) {
		int cur_result_lv = _cur_lv;
		float need_score = 0f;

		if( lv_obj_.JsonData_.Count <= _cur_lv ) {
			need_score = lv_obj_.Getdistance(lv_obj_.JsonData_.Count-1);
		} else {
			need_score = lv_obj_.Getdistance(_cur_lv);
		}
		
		
		while( _move_dist >= need_score ) {
			if( (lv_obj_.JsonData_.Count-1) <= cur_result_lv ) {
				return cur_result_lv;
			}
			
			cur_result_lv++;
			need_score = lv_obj_.Getdistance( cur_result_lv );
		}

		return cur_result_lv;
	}

	public string get_currency_txt_by_lv( int _cur_lv ) {
		int cur_lv = _cur_lv;

		// Levels past the last row reuse the last row.
		if( lv_obj_.JsonData_.Count <= _cur_lv ) {
			cur_lv = lv_obj_.JsonData_.Count-1;
		}

		string txt = get_localize_str( lv_obj_.Getlv_desc_id(cur_lv), string.Empty );
		// The localized text is a format string, and its {0} receives the currency rounded to a
		// whole number.
		return string.Format( txt, lv_obj_.Getcurrency(cur_lv).ToString( "0" ) );
	}

	public string get_boost_desc( int _cur_lv ) {
		// Levels at or beyond the row count return empty. Otherwise the row whose lv equals
		// _cur_lv supplies a localized format string, and desc_ratio fills its {0}.
		int cnt = lv_boost_.JsonData_.Count;

		// 예외처리
		if( cnt <= _cur_lv ) {
			return string.Empty;
		}

		for( int i=0; i<cnt; ++i ) {
			if( lv_boost_.Getlv(i) == _cur_lv ) {
				string txt = get_localize_str( lv_boost_.Getdesc_id(i), string.Empty );
				return string.Format( txt, lv_boost_.Getdesc_ratio(i) );
			}
		}

		return string.Empty;
	}


	public string get_speed_desc( int _cur_lv ) {
		// Uses the same guard and lookup as get_boost_desc, over the speed table.
		int cnt = lv_speed_.JsonData_.Count;

		// 예외처리
		if( cnt <= _cur_lv ) {
			return string.Empty;
		}

		for( int i=0; i<cnt; ++i ) {
			if( lv_speed_.Getlv(i) == _cur_lv ) {
				string txt = get_localize_str( lv_speed_.Getdesc_id(i), string.Empty );
				return string.Format( txt, lv_speed_.Getdesc_ratio(i) );
			}
		}

		return string.Empty;
	}


	public string get_bounce_desc( int _cur_lv ) {
		// Uses the same pattern again, over the bounce table.
		int cnt = lv_bounce_.JsonData_.Count;

		// 예외처리
		if( cnt <= _cur_lv ) {
			return string.Empty;
		}

		for( int i=0; i<cnt; ++i ) {
			if( lv_bounce_.Getlv(i) == _cur_lv ) {
				string txt = get_localize_str( lv_bounce_.Getdesc_id(i), string.Empty );
				return string.Format( txt, lv_bounce_.Getdesc_ratio(i) );
			}
		}

		return string.Empty;
	}

	public string get_offline_desc( int _cur_lv ) {
		// Uses the same pattern again, over the offline table.
		int cnt = lv_offline_.JsonData_.Count;

		// 예외처리
		if( cnt <= _cur_lv ) {
			return string.Empty;
		}

		for( int i=0; i<cnt; ++i ) {
			if( lv_offline_.Getlv(i) == _cur_lv ) {
				string txt = get_localize_str( lv_offline_.Getdesc_id(i), string.Empty );
				return string.Format( txt, lv_offline_.Getdesc_ratio(i) );
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns 0 for levels beyond the table or with no matching level row.
	/// </summary>
	public int get_reward_skin_id_by_level( int _level ) {
		int cnt = lv_obj_.JsonData_.Count;

		if( cnt <= _level ) {
			return 0;
		}

		for( int i=0; i<cnt; ++i ) {
			if( lv_obj_.Getlevel(i) == _level ) {
				return lv_obj_.Getreward_boat_id(i);
			}
		}

		return 0;
	}

	/// <summary>
	/// Rebuilds the map from scratch and takes one language column per row. Chinese and
	/// ChineseSimplified share a column, and any language not listed falls back to English. String
	/// ids must be unique, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	public void setup_localize_language( SystemLanguage _lang ) {
		if( null == localize_list_ ) {
			localize_list_ = new Dictionary<int, string>();
		}

		localize_list_.Clear();
		string str = string.Empty;
		int cnt = string_.JsonData_.Count;
		int string_id = 0;

		for( int i=0; i<cnt; ++i ) {
			string_id = string_.GetStringID( i );

			switch( _lang ) {
			// KR
			case SystemLanguage.Korean:
				str = string_.GetKR( i );
				break;
			// JP
			case SystemLanguage.Japanese:
				str = string_.GetJP( i );
				break;
			// RU
			case SystemLanguage.Russian:
				str = string_.GetRU( i );
				break;
			// GR
			case SystemLanguage.German:
				str = string_.GetGER( i );
				break;
			// FR
			case SystemLanguage.French:
				str = string_.GetFRE( i );
				break;
			// IT
			case SystemLanguage.Italian:
				str = string_.GetITA( i );
				break;
			// SP
			case SystemLanguage.Spanish:
				str = string_.GetSPA( i );
				break;
			// PB
			case SystemLanguage.Portuguese:
				str = string_.GetPOR( i );
				break;
			// CHS
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				str = string_.GetCH_S( i );
				break;
			// CHT
			case SystemLanguage.ChineseTraditional:
				str = string_.GetCH_T( i );
				break;
			// IN
			case SystemLanguage.Indonesian:
				str = string_.GetINNI( i );
				break;
			// TH
			case SystemLanguage.Thai:
				str = string_.GetTHA( i );
				break;
			// VI
			case SystemLanguage.Vietnamese:
				str = string_.GetVIE( i );
				break;
			// TR
			case SystemLanguage.Turkish:
				str = string_.GetTUR( i );
				break;
			// AR
			case SystemLanguage.Arabic:
				str = string_.GetARA( i );
				break;
			// DEFAULT EN
			default:
				str = string_.GetEN( i );
				break;
			}

			localize_list_.Add( string_id, str );
		}
	}

	/// <summary>
	/// Returns the default when the map was never built or the key is absent.
	/// </summary>
	public string get_localize_str( int _key, string _default_str = "" ) {
		if( null == localize_list_ || false == localize_list_.ContainsKey( _key ) ) {
			return _default_str;
		}
		
		return localize_list_[_key];
	}

	/// <summary>
	/// The three config values override the defaults only when all three keys exist. An ad is
	/// allowed once the tracked play count reaches ad_first, then only on every ad_play_cnt-th
	/// play, and only after ad_cool_time seconds since the last ad. An ad_play_cnt of 0 or less
	/// skips the modulo check. A true result also restarts the cooldown, so this method both checks
	/// and consumes.
	/// </summary>
	public bool is_interad_condition( int _play_cnt ) {
		int ad_first = DEFAULT_AD_FIRST;
		int ad_play_cnt = DEFAULT_AD_CNT;
		int ad_cool_time = DEFAULT_AD_COOL;
		int log_cnt = PlayerPrefs.GetInt( Def.TRACK_PLAY_CNT, 0 );

		if( null != config_ && config_.ContainsKey( "ad_first" ) && config_.ContainsKey( "ad_play_cnt" ) && config_.ContainsKey( "ad_cool_time" ) ) {
			ad_first = int.Parse( config_["ad_first"].ToString() );
			ad_play_cnt = int.Parse( config_["ad_play_cnt"].ToString() );
			ad_cool_time = int.Parse( config_["ad_cool_time"].ToString() );
		}

		if( ad_first > log_cnt ) {
			return false;
		}

		if( 0 < ad_play_cnt ) {
			if( 0 != _play_cnt%ad_play_cnt ) {
				return false;
			}
		}

		float cur_term = Time.realtimeSinceStartup - last_ad_time_;

		if( ad_cool_time > cur_term ) {
			return false;
		}

		last_ad_time_ = Time.realtimeSinceStartup;

		return true;
	}

	/// <summary>
	/// Restarts the cooldown from now without checking any conditions.
	/// </summary>
	public void set_last_ad_time_update() {
		last_ad_time_ = Time.realtimeSinceStartup;
	}

	public bool is_review_level( int _cur_lv ) {
		// The level is zero-based, hence the +1. With the default of 10, level 9 counts as a
		// review level and level 10 does not.
		int level = _cur_lv+1;

		if( null == config_ || false == config_.ContainsKey( "Review" ) ) {
			return ( 0 == level%DEFAULT_REVIEW_LV ) ? true : false;
		}

		int review_lv = int.Parse( config_["Review"].ToString() );

		if( 0 == level%review_lv ) {
			return true;
		}

		return false;
	}

	public string get_notice_msg() {
		string msg = string.Empty;

		if( is_notice_exist( out msg ) ) {
			return msg;
		}

		return string.Empty;

	}

	/// <summary>
	/// Stores the current deadline as the dismissed notice, and is_notice_exist then hides the
	/// notice until the config deadline changes. The device language picks the Korean keys or the
	/// general keys, as it does in is_notice_exist.
	/// </summary>
	public void save_notice_next_next_show() {
		string dead_line = string.Empty;

		if( SystemLanguage.Korean == Application.systemLanguage ) {
			if( null == config_ || false == config_.ContainsKey( "notice_kr_limit" ) || false == config_.ContainsKey( "notice_kr" ) ) {
				return;
			}

			dead_line = config_["notice_kr_limit"].ToString();
		} else {
			if( null == config_ || false == config_.ContainsKey( "notice_limit" ) || false == config_.ContainsKey( "notice" ) ) {
				return;
			}

			dead_line = config_["notice_limit"].ToString();
		}

		PlayerPrefs.SetInt( "NOTICE_CHECK", 1 );
		PlayerPrefs.SetString( "LAST_NOTICE_LIMIT", dead_line );
	}

	/// <summary>
	/// Returns true only when the notice text is non-empty and its deadline has not passed. The
	/// notice must also be either undismissed or dismissed under a different deadline, and in that
	/// last case the dismissal flag is cleared.
	/// </summary>
	public bool is_notice_exist( out string _notice ) {
		string dead_line = string.Empty;
		_notice = string.Empty;

		if( SystemLanguage.Korean == Application.systemLanguage ) {
			if( null == config_ || false == config_.ContainsKey( "notice_kr_limit" ) || false == config_.ContainsKey( "notice_kr" ) ) {
				return false;
			}

			_notice = config_["notice_kr"].ToString();
			dead_line = config_["notice_kr_limit"].ToString();
		} else {
			if( null == config_ || false == config_.ContainsKey( "notice_limit" ) || false == config_.ContainsKey( "notice" ) ) {
				return false;
			}

			_notice = config_["notice"].ToString();
			dead_line = config_["notice_limit"].ToString();
		}

		if( string.IsNullOrEmpty( _notice ) ) {
			return false;
		}

		DateTime result;

		// A malformed deadline makes ParseExact throw rather than return false.
		if( true == is_time_out( dead_line, out result ) ) {
			return false;
		}

		if( 0 < PlayerPrefs.GetInt( "NOTICE_CHECK", 0 ) ) {
			if( dead_line != PlayerPrefs.GetString( "LAST_NOTICE_LIMIT", string.Empty ) ) {
				PlayerPrefs.SetInt( "NOTICE_CHECK", 0 );
				return true;
			} else {
				return false;
			}
		}

		return true;
	}

	public int gift1_id() {
		// A missing gift id reads as 0.
		if( null == config_ || false == config_.ContainsKey( "gift1" ) ) {
			return 0;
		}

		return int.Parse( config_["gift1"].ToString() );
	}

	public int gift2_id() {
		if( null == config_ || false == config_.ContainsKey( "gift2" ) ) {
			return 0;
		}
		
		return int.Parse( config_["gift2"].ToString() );
	}

	/// <summary>
	/// Returns DateTime.MinValue when the limit is absent or already passed, and otherwise returns
	/// the parsed date.
	/// </summary>
	public DateTime get_gift1_limit() {
		string limit = string.Empty;

		if( null != config_ && config_.ContainsKey( "gift1_limit" ) ) {
			limit = config_["gift1_limit"].ToString();
		}

		DateTime result;

		if( true == is_time_out( limit, out result ) ) {
			return DateTime.MinValue;
		}
		
		return result;
	}

	public DateTime get_gift2_limit() {
		string limit = string.Empty;
		
		if( null != config_ && config_.ContainsKey( "gift2_limit" ) ) {
			limit = config_["gift2_limit"].ToString();
		}

		DateTime result;
		
		if( true == is_time_out( limit, out result ) ) {
			return DateTime.MinValue;
		}
		
		return result;
	}

	/// <summary>
	/// An empty deadline counts as timed out. The parsed yyyyMMdd value is midnight at the start of
	/// that day, so a deadline counts as passed from the very start of its own day.
	/// </summary>
	bool is_time_out( string _dead_line, out DateTime _ret_limit ) {
		_ret_limit = DateTime.MinValue;

		if( string.IsNullOrEmpty( _dead_line ) ) {
			return true;
		}

		_ret_limit = DateTime.ParseExact( _dead_line, "yyyyMMdd", KR_Format_ );

		if( _ret_limit < DateTime.Now ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// All tables are parsed before the save data is loaded, and the string table must be cached
	/// before setup_localize_language reads it. A tutorial_play_cnt of 0 or less marks a first run.
	/// </summary>
	void preload_jsons() {
		road_ = new JSONroad_listJsonLoader();
		boat_ = new JSONboat_listJsonLoader();
		lv_obj_ = new JSONlevel_objectJsonLoader();
		lv_boost_ = new JSONlv_boostJsonLoader();
		lv_bounce_ = new JSONlv_bounceJsonLoader();
		lv_speed_ = new JSONlv_speedJsonLoader();
		lv_offline_ = new JSONlv_offlineJsonLoader();
		string_ = new JSONstring_tableJsonLoader();
		boat_random_ = new JSONboat_random_listJsonLoader();

		road_.LoadAndCache();
		boat_.LoadAndCache();
		lv_obj_.LoadAndCache();
		lv_boost_.LoadAndCache();
		lv_bounce_.LoadAndCache();
		lv_speed_.LoadAndCache();
		lv_offline_.LoadAndCache();
		string_.LoadAndCache();
		boat_random_.LoadAndCache();

		user_ = new UserInfo();
		user_.load_data();
		game_ = new GameSaveInfo();
		game_.load_data();
		setup_localize_language( (SystemLanguage)game_.langage );

		if( 0 >= game_.tutorial_play_cnt ) {
			is_first_run_ = true;
		}
	}

	/// <summary>
	/// This culture is used only to parse the yyyyMMdd deadlines.
	/// </summary>
	public static System.IFormatProvider KR_Format_ = new CultureInfo( "ko-KR", true );
	public static JsonDataMgr inst_ = null;

	public Dictionary<string, object> config_;
	Dictionary<int, string> localize_list_;
	public UserInfo user_;
	public GameSaveInfo game_;
	public JSONroad_listJsonLoader road_;
	public JSONboat_listJsonLoader boat_;
	public JSONlevel_objectJsonLoader lv_obj_;
	public JSONlv_boostJsonLoader lv_boost_;
	public JSONlv_bounceJsonLoader lv_bounce_;
	public JSONlv_speedJsonLoader lv_speed_;
	public JSONlv_offlineJsonLoader lv_offline_;
	public JSONstring_tableJsonLoader string_;
	public JSONboat_random_listJsonLoader boat_random_;

	public bool is_first_run_ = false;
	/// <summary>
	/// These defaults apply when config_ lacks the matching keys.
	/// </summary>
	private const int DEFAULT_REVIEW_LV = 10;
	private const int DEFAULT_AD_FIRST = 10;
	private const int DEFAULT_AD_CNT = 1;
	private const int DEFAULT_AD_COOL = 30;

	/// <summary>
	/// Holds seconds on the Time.realtimeSinceStartup clock and starts at 0, so the first cooldown
	/// is measured from startup.
	/// </summary>
	float last_ad_time_;
}
