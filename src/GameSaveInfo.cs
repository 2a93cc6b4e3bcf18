/*
 * Keeps the player's persistent settings and owned boat skins in a private GameSaveData record,
 * which is read from and written to the save file named by SAVE_FILE_NAME through Util. load_data
 * must run first, because it creates data_ and every accessor and skin method reads through data_.
 * The record is stored as one comma-separated string, with the skin list packed into a
 * pipe-separated segment. Its int flags are exposed as bool properties. Apart from the first load,
 * changes reach storage only when save_game_info is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSaveInfo
{
	public GameSaveInfo() {
	}

	public void load_data() {
		object data = Util.LoadBinaryData( SAVE_FILE_NAME );
		data_ = new GameSaveData();

		// When no saved data comes back, the fresh defaults are written at once: the device
		// language, plus the default skin owned and selected.
		if( null == data ) {
			save_game_info();
		} else {
			// The loaded object is taken to be the string that serialize_string produced.
			string str = data as string;
			data_.deserialize_string( str );
		}
	}

	public void save_game_info() {
		string str = data_.serialize_string();
		Util.SaveBinaryFile( str, SAVE_FILE_NAME );
	}

	/// <summary>
	/// Returns true only when the id was newly appended, and rejects -1 and already-owned ids with
	/// false. The list changes only in memory until save_game_info runs.
	/// </summary>
	public bool add_skin( int _boat_skin_id ) {
		if( -1 == _boat_skin_id ) {
			return false;
		}

		foreach( int item in data_.skin_list_ ) {
			if( _boat_skin_id == item ) {
				return false;
			}
		}

		data_.skin_list_.Add( _boat_skin_id );
		return true;
	}

	public bool is_owned_skin_id( int _skin_item_id ) {
		foreach( int id in data_.skin_list_ ) {
			if( id == _skin_item_id ) {
				return true;
			}
		}

		return false;
	}

	public int get_random_skin_id() {
		// The int overload of Random.Range excludes its upper bound, so with three owned skins the
		// index is 0, 1 or 2.
		int index = Random.Range( 0, data_.skin_list_.Count );
		return data_.skin_list_[index];
	}

	public int langage {
		get { return data_.language_; }
		set { data_.language_ = value; }
	}
	public bool is_sound_off {
		// Any nonzero stored value reads as true, and setting true stores 1.
		get { return( 0 == data_.is_sound_off_ ) ? false : true; }
		set { data_.is_sound_off_ = value ? 1 : 0; }
	}
	public bool is_vivarate_off {
		get { return( 0 == data_.is_vivarate_off_ ) ? false : true; }
		set { data_.is_vivarate_off_ = value ? 1 : 0; }
	}
	public bool is_review {
		get { return( 0 == data_.is_review_ ) ? false : true; }
		set { data_.is_review_ = value ? 1 : 0; }
	}
	public bool is_ad_clear {
		get { return( 0 == data_.is_ad_clear_ ) ? false : true; }
		set { data_.is_ad_clear_ = value ? 1 : 0; }
	}
	public bool api_data_check {
		get { return( 0 == data_.api_data_check_ ) ? false : true; }
		set { data_.api_data_check_ = value ? 1 : 0; }
	}
	public int select_skin {
		get { return data_.selected_skin_; }
		set { data_.selected_skin_ = value; }
	}
	/// <summary>
	/// Returns the live list itself, so a caller's edits change the saved record directly.
	/// </summary>
	public List<int> skin_list {
		get { return data_.skin_list_; }
	}
	public int tutorial_play_cnt {
		get { return data_.tutorial_play_cnt_; }
		set { data_.tutorial_play_cnt_ = value; }
	}
	public bool balance_guide {
		// Unlike the other flags, this one tests for a value greater than zero, so a negative
		// stored value reads as false.
		get { return( 0 < data_.balance_guide_ )? true : false; }
		set { data_.balance_guide_ = value ? 1 : 0; }
	}

	private const string SAVE_FILE_NAME = "game_0";
	private const int DEFAULT_BOAT_SKIN_ID = 1;
	private GameSaveData data_ = null;

	private class GameSaveData
	{
		public int is_vivarate_off_ = 0;
		public int is_review_ = 0;
		public int is_sound_off_ = 0;
		public int language_ = 0;
		public int is_ad_clear_ = 0;
		public int api_data_check_ = 0;
		public int selected_skin_ = GameSaveInfo.DEFAULT_BOAT_SKIN_ID;
		public List<int> skin_list_ = new List<int>();
		public int tutorial_play_cnt_ = 0;
		public int balance_guide_ = 0;

		/// <summary>
		/// The device language cast to int and the owned default skin are only starting values, and
		/// deserialize_string overwrites them when a save string is read.
		/// </summary>
		public GameSaveData() {
			language_ = (int)Application.systemLanguage;
			skin_list_.Add( GameSaveInfo.DEFAULT_BOAT_SKIN_ID );
		}

		public string serialize_string() {
			// For example, flags 0, language 5, selected skin 1 and skins {1,3} give
			// "0,0,0,0,5,1,Skin|2|1|3,0,0,0". The skin block contains no commas, so it survives
			// the comma split as one segment.
			string save = string.Format( "{0},{1},{2},{3},{4},{5},Skin|{6}", is_vivarate_off_, is_review_, is_sound_off_, is_ad_clear_, language_, selected_skin_, skin_list_.Count );

			foreach( int item in skin_list_ ) {
				save += string.Format( "|{0}", item );
			}

			save = string.Format( "{0},{1},{2},{3}", save, api_data_check_, tutorial_play_cnt_, balance_guide_ );
			return save;
		}

		public void deserialize_string( string _str ) {
			// Indices must match the field order written by serialize_string, including
			// is_ad_clear_ coming before language_.
			string[] data = _str.Split( ',' );
			is_vivarate_off_ = int.Parse( data[0] );
			is_review_ = int.Parse( data[1] );
			is_sound_off_ = int.Parse( data[2] );
			is_ad_clear_ = int.Parse( data[3] );
			language_ = int.Parse( data[4] );
			selected_skin_ = int.Parse( data[5] );

			string[] skins = data[6].Split( '|' );

			// A segment that does not start with "Skin" stops parsing here. The first six fields
			// are already set, while the skin list and the trailing three fields keep their
			// defaults.
			if( "Skin" != skins[0] ) {
				return;
			}

			// skins[1] holds the count and the ids start at index 2, so "Skin|2|1|3" reloads 1 and
			// 3.
			int cnt = int.Parse( skins[1] );
			skin_list_.Clear();

			for( int i=0; i<cnt; ++i ) {
				skin_list_.Add( int.Parse( skins[i+2] ) );
			}

			// The trailing fields are optional, so a string with only seven segments still loads
			// and these fields keep their defaults.
			if( 7 < data.Length ) {
				api_data_check_ = int.Parse( data[7] );
			}

			if( 8 < data.Length ) {
				tutorial_play_cnt_ = int.Parse( data[8] );
			}

			if( 9 < data.Length ) {
				balance_guide_ = int.Parse( data[9] );
			}
		}
	}
}
