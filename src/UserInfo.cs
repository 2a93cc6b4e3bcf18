using System.Globalization;

/// <summary>
/// The player's progress, saved like GameSaveInfo in a file of its own, and the run stats the
/// tables give at the current levels.
/// </summary>
public class UserInfo
{
	public UserInfo() {
	}

	/// <summary>
	/// A missing save file writes out a fresh record at once; the stats are ready afterwards.
	/// </summary>
	public void load_data() {
		object data = Util.LoadBinaryData( SAVE_FILE_NAME );
		data_ = new UserSaveData();

		if( null == data ) {
			save_user_info();
		} else {
			string str = data as string;
			data_.deserialize_string( str );
		}

		calculate_stat_data();
	}

	public void save_user_info() {
		string str = data_.serialize_string();
		Util.SaveBinaryFile( str, SAVE_FILE_NAME );
	}

	public void add_gold( long _gold ) {
		data_.gold_ += _gold;
	}

	/// <summary>
	/// Upgrade rows sit at the position of their level; past the level table's end its last row
	/// gives the gear count.
	/// </summary>
	public void calculate_stat_data() {
		JsonDataMgr json = JsonDataMgr.inst_;
		int lv = data_.level_;

		if( json.lv_obj_.JsonData_.Count <= lv ) {
			lv = json.lv_obj_.JsonData_.Count-1;
		}

		max_gear_cnt_ = json.lv_obj_.Getmax_gear( lv );
		speed_accel_ = json.lv_speed_.Getadd_accel( data_.speed_lv_ );
		random_rotate_range_ = json.lv_speed_.Getrotate_speed_range( data_.speed_lv_ );
		boost_sec_ = json.lv_boost_.Getboost_time( data_.boost_lv_ );
		bounce_boost_ = json.lv_bounce_.Getbounce_value( data_.bounce_lv_ );
		landing_bonus_ = json.lv_bounce_.Getlanding_speed( data_.bounce_lv_ );
		offline_gold_ = json.lv_offline_.Getoffline_gold( data_.offline_lv_ );
	}

	/// <summary>
	/// The tutorial's run is three guided taps; Tutorial.release() restores the stats with
	/// calculate_stat_data().
	/// </summary>
	public void set_tutorial_status() {
		max_gear_cnt_ = TUTORIAL_GEAR_CNT;
	}

	public int level {
		get { return data_.level_; }
		set { data_.level_ = value; }
	}
	public float best_dist {
		get { return data_.best_dist_; }
		set { data_.best_dist_ = value; }
	}
	public long gold {
		get { return data_.gold_; }
	}
	public int speed_lv {
		get { return data_.speed_lv_; }
		set { data_.speed_lv_ = value; }
	}
	public int boost_lv {
		get { return data_.boost_lv_; }
		set { data_.boost_lv_ = value; }
	}
	public int bounce_lv {
		get { return data_.bounce_lv_; }
		set { data_.bounce_lv_ = value; }
	}
	public int offline_lv {
		get { return data_.offline_lv_; }
		set { data_.offline_lv_ = value; }
	}

	public int max_gear_cnt_;
	public float speed_accel_;
	public float random_rotate_range_;
	public float boost_sec_;
	public float bounce_boost_;
	public float landing_bonus_;
	public float offline_gold_;

	private const string SAVE_FILE_NAME = "user_0";
	private const int TUTORIAL_GEAR_CNT = 3;
	private UserSaveData data_ = null;

	private class UserSaveData
	{
		public int level_ = 0;
		public float best_dist_ = 0f;
		public long gold_ = 0;
		public int speed_lv_ = 0;
		public int boost_lv_ = 0;
		public int bounce_lv_ = 0;
		public int offline_lv_ = 0;

		/// <summary>
		/// Field order is the file format, e.g. "2,1234.5,800,1,0,0,0".
		/// </summary>
		public string serialize_string() {
			return string.Format( "{0},{1},{2},{3},{4},{5},{6}", level_, best_dist_.ToString( CultureInfo.InvariantCulture ), gold_, speed_lv_, boost_lv_, bounce_lv_, offline_lv_ );
		}

		public void deserialize_string( string _str ) {
			string[] data = _str.Split( ',' );
			level_ = int.Parse( data[0] );
			best_dist_ = float.Parse( data[1], CultureInfo.InvariantCulture );
			gold_ = long.Parse( data[2] );
			speed_lv_ = int.Parse( data[3] );
			boost_lv_ = int.Parse( data[4] );
			bounce_lv_ = int.Parse( data[5] );
			offline_lv_ = int.Parse( data[6] );
		}
	}
}
