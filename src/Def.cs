/*
 * Def collects game-wide constants: effect and prefab resource paths, save and tracking key
 * strings, minute counts for day spans, and boat and title-level ids. It also has a few static
 * helpers: a bounce scale-in tween, a tween-finished check, the server URL, the no-ads purchase
 * handler and today's midnight.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class Def
{
	public const int IS_DEV = 0;

	// 새로 만드는 보트느 3000번 부터 사용하기로함, 이후 구매하는 보트는 다 3000번 이상으로
	public const int SPECIAL_BOAT_ID_START = 3000;
	public const int SPEED_TITLE_LV_ID = 10000005;
	public const int BOOST_TITLE_LV_ID = 10000007;
	public const int BOUNCE_TITLE_LV_ID = 10000009;
	public const int OFFLINE_TITLE_LV_ID = 10000011;

	public const int NICK_LIMIT = 18;

	public const string BOAT_EFF_1	 	= "effect/wave_partcle1";

	public const string BOOST_EFF_1 	= "effect/wave_partcle2";
	public const string BOOST_EFF_2 	= "effect/wave_partcle3";
	public const string BOOST_EFF_3 	= "effect/wave_partcle4";

	public const string COIN_EFF_1_UI 	= "effect/coin_effect01";
	public const string COIN_EFF_2 	= "effect/coin_effect02";

	public const string BOAT_UPGRADE 	= "effect/upgrade_effect";
	public const string SKIN_ADD_EFF 	= "effect/level_up";			// 스킨추가, 점프량 증가 등

	public const string GAME_WIN_EFFECT			= "effect/Eff_clear_effect";
	public const string LANDING_EFFECT			= "effect/effect_jump00";
	public const string DIST_MARKER				=  "Prefab/dist_marker";

	public const string NO_ADS_SAVE_STR	= "NOADS_TRUE";

    public const string TRACK_OPEN_CNT	= "LOG_OPEN_COUNT";
    public const string TRACK_PLAY_CNT	= "LOG_PLAY_COUNT";
    public const string TRACK_INSTALL_DATE	= "LOG_INSTALL";

    /// <summary>
    /// The pattern keeps hour precision in ten digits: four for the year, then two each for month,
    /// day and 24-hour hour.
    /// </summary>
    public const string TRACK_TIME_FMT	= "yyyyMMddHH";

	/// <summary>
	/// Each value is days times 1440 minutes per day, e.g. 7 × 1440 = 10080.
	/// </summary>
	public const int DAY1_MINUTE		= 1440;
	public const int DAY2_MINUTE		= 2880;
	public const int DAY3_MINUTE		= 4320;
	public const int DAY5_MINUTE		= 7200;
	public const int DAY7_MINUTE		= 10080;
	public const int DAY14_MINUTE		= 20160;
	public const int DAY30_MINUTE		= 43200;
	public const string APP_ID 			= "728";
	public const string RANK_APP_ID 	= "728";

	public static void set_tween_out_bounce_scale (GameObject _target)
	{
		// Scale is reset to zero first so the tween always grows from nothing to full size, and
		// ignoretimescale keeps it running even when the time scale is zero.
		_target.transform.localScale = Vector3.zero;
		iTween.ScaleTo (_target, iTween.Hash ("x", 1f, "y", 1f, "z", 1f, "time", 0.7f,"easeType", "easeOutBounce", "ignoretimescale", true));
	}

	public static bool is_tween_complete (GameObject _target)
	{
		// Returns true whenever the object has no iTween component, so any other iTween still on
		// the object also counts as unfinished.
		return null == _target.GetComponent<iTween> () ? true : false;
	}

	public static string get_net_url ()
	{
		return "http://api.game-server.example:38100/mgo";
	}


	public static void on_no_ads_purcashe_success ()
	{
		// Returns early if the flag is already set, so a repeated success callback neither saves
		// again nor touches the UI again.
		if (JsonDataMgr.inst_.game_.is_ad_clear)
			return;

		JsonDataMgr.inst_.game_.is_ad_clear = true;
		JsonDataMgr.inst_.game_.save_game_info ();

		GOS_AppHelper.Instance.SetVisibleBannerAds (false);
		// The UI changes only when the manager and both panels exist; otherwise just the saved
		// flag and banner change.
		if (null != InGameUIMgr.inst_ && null != InGameUIMgr.inst_.up_contents && null != InGameUIMgr.inst_.setting_dlg)
		{
			InGameUIMgr.inst_.up_contents.set_ad_clear_pos (true);
			InGameUIMgr.inst_.set_no_ads_clear (true);
		}
	}

	public static DateTime get_today_zero_hour ()
	{
		DateTime dt = DateTime.Now;
		// Keeps the local date and zeroes the time, e.g. 15:42 becomes 00:00 of the same day.
		return new DateTime (dt.Year, dt.Month, dt.Day, 0, 0, 0);
	}
}
