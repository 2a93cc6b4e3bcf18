using UnityEngine;

public static class Formula {
	/// <summary>
	/// Twelve hours in seconds, 43200.
	/// </summary>
	public const long OFFLINE_GOLD_MAX_TIME = 12 * 60 * 60;		//오프라인 제공 총 시간
	private const long OFFLINE_GIVE_MIN_TIME = 1 * 60;				//오프라인 제공 최소
	private const float RATIO_100 = 100f;
	/// <summary>
	/// The distance bonus factor: at 100 units cal1 is 1, at 1100 units it is 1.4, and below 100 it
	/// falls under 1.
	/// </summary>
	private const float GOLD_FORMULA_FACTOR = 0.0004f;		//재화 처리를 위한 보정 값
	private const float FORMULA_DIST_FACTOR = 100f;			//거리 -> 골드 처리를 위한 보정 값

	//3. 물 튕김 여부 효과
	public static long balance_landing_bonus () {
		return (JsonDataMgr.inst_.user_.level + 1) * Setup.inst_.BOUNCE_GOLD_REWARD;
	}
	
//주행 거리를 기반으로 한 계산식
	//4. 골드 계산식
	public static int gold_by_dist ( float _currency, float _total_move ) {
		// For example, a move of 1100 with _currency 50 gives 1100 * 1.4 * 1.5 = 2310 gold.
		var cal1 = 1f - (FORMULA_DIST_FACTOR - _total_move) * GOLD_FORMULA_FACTOR;
		var cal2 = 1f + (_currency / RATIO_100);
		return (int)(_total_move * cal1 * cal2);
	}
	//10. 오프라인 보상 계산식
	public static int offline_gold ( long _game_exit_time, float _max_gold ) {
		// _game_exit_time must be in DateTime ticks from the same local clock; if the clock is set
		// back, passed is negative and the minimum check returns 0.
		var passed = new System.TimeSpan ( System.DateTime.Now.Ticks - _game_exit_time );
		var passed_sec = (int)passed.TotalSeconds;
		Debug.LogFormat ( "Offline Sec Passed - {0}, {1}", passed_sec, _max_gold );
		if ( OFFLINE_GIVE_MIN_TIME > passed_sec ) { return 0; }
		if ( OFFLINE_GOLD_MAX_TIME < passed_sec ) { passed_sec = (int)OFFLINE_GOLD_MAX_TIME; }

		// Paid in proportion to the capped time, e.g. 6 hours away pays half of _max_gold.
		return (int)(_max_gold * (passed_sec / (float)OFFLINE_GOLD_MAX_TIME));
	}
}
