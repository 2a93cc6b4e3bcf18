/*
 * Tests the game's rules through xUnit: gauge zones, gold formulas, level and upgrade tables, save
 * strings, config deadlines, ad and push timing, spin odds, number formats and small helpers. Most
 * tests first call Play.launch, which gives each test a fresh temporary save folder and waits for
 * the lobby, and Dispose undoes it. The reflection helpers reach private fields and methods that
 * have no public way in. Tests change shared state (json.user_, json.config_, Setup.inst_,
 * PlayerPrefs, the Unity random state), so steps inside one test depend on their order, and Play
 * turns off parallel test runs for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: thresholds, formulas, tables, save strings, deadlines.</summary>
public class RuleTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterward, so every test ends by
	/// stopping the server and deleting the save folders its launches made.
	/// </summary>
	public void Dispose() { Play.clean(); }

	/// <summary>
	/// Instance members only: a static or misspelled name makes GetField or GetMethod return null,
	/// and the next call throws NullReferenceException.
	/// </summary>
	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
	static T get<T>(object _o, string _name) { return (T)_o.GetType().GetField(_name, ANY).GetValue(_o); }
	/// <summary>
	/// Looks the method up by name alone, so an overloaded name throws AmbiguousMatchException;
	/// exceptions inside the method arrive wrapped in TargetInvocationException.
	/// </summary>
	static object call(object _o, string _name, params object[] _args) { return _o.GetType().GetMethod(_name, ANY).Invoke(_o, _args); }
	static JsonDataMgr json { get { return JsonDataMgr.inst_; } }
	/// <summary>
	/// An eight-digit year-month-day date: day(0) is today and day(-1) is yesterday, the form the
	/// config's limit keys use.
	/// </summary>
	static string day(int _days_from_today) { return DateTime.Today.AddDays(_days_from_today).ToString("yyyyMMdd"); }

	[Fact]
	public void gear_gauge_rates_a_tap_by_the_zone_the_fill_is_in_and_zones_shrink_per_gear()
	{
		Play.launch();
		var gear = Play.find<BoatGearUI>();
		var s = Setup.inst_;
		Image input = get<Image>(gear, "img_input_"), perfect = get<Image>(gear, "img_perfect_"), crazy = get<Image>(gear, "img_crazy_");

		// At gear 4 the perfect zone is MAX_PERFECT_RATIO minus four steps of
		// PERFECT_RATIO_PER_LEVEL, which comes to 0.09 with the current Setup. The crazy zone is
		// that size times CRAZY_RATIO, and the input gauge refills to 1.
		gear.set_next_gear(4);
		Assert.Equal(1f, input.fillAmount);
		Assert.Equal(s.MAX_PERFECT_RATIO - 4 * s.PERFECT_RATIO_PER_LEVEL, perfect.fillAmount, 5);
		Assert.Equal(perfect.fillAmount * s.CRAZY_RATIO, crazy.fillAmount, 5);
		Assert.Equal(0.09f, perfect.fillAmount, 5);

		// Each zone's edge belongs to it; just above it is the next zone out.
		var cases = new[] {
			Tuple.Create(crazy.fillAmount, eInputResult.kCrazy, s.CRAZY_ACCEL),
			Tuple.Create(crazy.fillAmount + 0.001f, eInputResult.kPerfect, s.PERFECT_ACCEL),
			Tuple.Create(perfect.fillAmount, eInputResult.kPerfect, s.PERFECT_ACCEL),
			Tuple.Create(perfect.fillAmount + 0.001f, eInputResult.kGood, s.GOOD_ACCEL),
			Tuple.Create(perfect.fillAmount + s.GOOD_LIMIT_RATIO, eInputResult.kGood, s.GOOD_ACCEL),
			Tuple.Create(perfect.fillAmount + s.GOOD_LIMIT_RATIO + 0.001f, eInputResult.kOk, 1f),
		};
		// The gear is reset before each case so that every tap is rated from the same gauge sizes.
		// The cases show that lower fills fall into inner zones, each zone's upper edge still
		// counts as that zone, and anything past perfect plus GOOD_LIMIT_RATIO is kOk with a
		// factor of 1.
		foreach (var c in cases)
		{
			gear.set_next_gear(4);
			input.fillAmount = c.Item1;
			eInputResult result;
			// Returns the acceleration factor and reports the rating through the out parameter;
			// none of the ratings starts a boost.
			float accel = gear.get_gear_vaule(out result);
			Assert.Equal(c.Item2, result);
			Assert.Equal(c.Item3, accel);
			Assert.False(gear.is_boosting);
		}

		// The random turn on landing halves per bounce: a quarter of the range on bounce 2.
		var boat = InGameMgr.inst_.boat;
		// A Collision built by hand: its collider is set to the first collider tagged water, so
		// OnCollisionEnter runs its landing path.
		var water = new Collision();
		typeof(Collision).GetProperty("collider").SetValue(water, Engine.all_objects(true).Select(go => go.GetComponent<Collider>()).First(c => null != c && "water" == c.tag));
		// With is_jumped_ set and bounce_count_ at 1, the call counts as the second bounce, so the
		// expected turn range is a quarter of random_rotate_range_.
		boat.GetType().GetField("is_jumped_", ANY).SetValue(boat, true);
		boat.GetType().GetField("bounce_count_", ANY).SetValue(boat, 1);
		float quarter = json.user_.random_rotate_range_ / 4;
		// Seeding twice makes the boat's draw repeat x. This holds only while the turn on x is the
		// first random draw in OnCollisionEnter.
		UnityEngine.Random.InitState(7);
		float x = UnityEngine.Random.Range(-quarter, quarter);
		UnityEngine.Random.InitState(7);
		call(boat, "OnCollisionEnter", water);
		Assert.Equal(x, boat.rotate_vec.x);
	}

	[Fact]
	public void gold_formulas_pay_by_distance_offline_time_and_level()
	{
		// Pinned value: a distance of 1100 with the first argument 50 pays 2310.
		Assert.Equal(2310, Formula.gold_by_dist(50f, 1100f));

		// Now is read once and offline_gold reads the clock itself, so the exact 59 and 60 second
		// cases can drift across the line on a slow run. Pinned: under a minute pays 0 and a
		// minute pays 60. With 1200 as the second argument, six hours pay 600 and thirteen hours
		// pay 1200. A last time in the future pays 0.
		long now = DateTime.Now.Ticks;
		Assert.Equal(0, Formula.offline_gold(now - TimeSpan.FromSeconds(59).Ticks, 43200f));
		Assert.Equal(60, Formula.offline_gold(now - TimeSpan.FromSeconds(60).Ticks, 43200f));
		Assert.Equal(600, Formula.offline_gold(now - TimeSpan.FromHours(6).Ticks, 1200f));
		Assert.Equal(1200, Formula.offline_gold(now - TimeSpan.FromHours(13).Ticks, 1200f));
		Assert.Equal(0, Formula.offline_gold(now + TimeSpan.FromHours(2).Ticks, 1200f));

		Play.launch();
		// After launch the landing bonus is 100; setting level 4 and BOUNCE_GOLD_REWARD 30 raises
		// it to 150, so the formula reads both live values.
		Assert.Equal(100L, Formula.balance_landing_bonus());
		json.user_.level = 4;
		Setup.inst_.BOUNCE_GOLD_REWARD = 30;
		Assert.Equal(150L, Formula.balance_landing_bonus());
	}

	[Fact]
	public void level_by_distance_and_reward_skins_follow_the_level_table()
	{
		Play.launch();
		// Thresholds: 700, 1500, 1800, 2100 ... 17000 on the last of 25 rows.
		Assert.Equal(0, json.get_level_by_distance(0, 699f));
		// The first argument works as a floor: with 30 the result stays 30 at any distance.
		// Otherwise 699 gives 0, 700 gives 1, and a huge distance gives 24, the last row's
		// zero-based index.
		Assert.Equal(1, json.get_level_by_distance(0, 700f));
		Assert.Equal(24, json.get_level_by_distance(0, 1e7f));
		Assert.Equal(30, json.get_level_by_distance(30, 100f));
		Assert.Equal(30, json.get_level_by_distance(30, 1e7f));

		// Levels 0 and 8 give skins 2 and 10; level 9, a level past the table and -1 all give 0.
		Assert.Equal(2, json.get_reward_skin_id_by_level(0));
		Assert.Equal(10, json.get_reward_skin_id_by_level(8));
		Assert.Equal(0, json.get_reward_skin_id_by_level(9));
		Assert.Equal(0, json.get_reward_skin_id_by_level(25));
		Assert.Equal(0, json.get_reward_skin_id_by_level(-1));

		// The gift boat, the first special id, must have its name drawn in the special font
		// colour.
		var gift = get<List<BoatItemUIData>>(Play.find<BoatScrollUI>(), "item_list_").First(i => Def.SPECIAL_BOAT_ID_START == i.skin_id);
		Assert.Equal(get<Color>(gift, "special_font_color_"), get<Color>(gift, "name_color_"));
	}

	[Fact]
	public void upgrade_buys_at_the_current_level_cost_until_gold_or_the_last_row_runs_out()
	{
		Play.launch();
		var up = Play.find<UpgradeContentsUI>();
		var user = json.user_;
		var btn = get<Button>(up, "btn_upgrade_");
		// add_gold takes a change, so adding 5000 minus the current gold leaves exactly 5000.
		user.add_gold(5000 - user.gold);
		Play.cmd("press UpgradeContentsUI.on_btn_tab 1");

		// Boost costs 1500 at level 0 and 2200 at level 1, then 3150.
		Play.cmd("press UpgradeContentsUI.on_btn_contents_lv_up");
		// 5000 - 1500 leaves 3500 at level 1; 3500 - 2200 leaves 1300 at level 2, which is below
		// the next cost of 3150, so the button goes disabled.
		Assert.Equal(Tuple.Create(1, 3500L), Tuple.Create(user.boost_lv, user.gold));
		Play.cmd("press UpgradeContentsUI.on_btn_contents_lv_up");
		Assert.Equal(Tuple.Create(2, 1300L), Tuple.Create(user.boost_lv, user.gold));
		Assert.False(btn.enabled);
		// Gold spent after the panel was filled is checked again on the buy.
		user.add_gold(3150 - 1300);
		// Switching tabs away and back refills the panel: at exactly 3150 the button is enabled.
		// Taking one gold away after that leaves the button shown, and the buy must check the gold
		// again and refuse it at 3149.
		Play.cmd("press UpgradeContentsUI.on_btn_tab 0", "press UpgradeContentsUI.on_btn_tab 1");
		Assert.True(btn.enabled);
		user.add_gold(-1);
		Play.cmd("press UpgradeContentsUI.on_btn_contents_lv_up");
		Assert.Equal(Tuple.Create(2, 3149L), Tuple.Create(user.boost_lv, user.gold));
		Assert.Equal(1.7f, user.boost_sec_, 4);
		// A fresh UserInfo loaded from disk still has level 2, so the buy saved the level.
		var saved = new UserInfo();
		saved.load_data();
		Assert.Equal(2, saved.boost_lv);

		// The last row (level 14) is the max: level 13 buys it, then nothing more is sold, nor given for an ad.
		user.boost_lv = 13;
		user.add_gold(1000000);
		// The ads flag on group 1 makes the ad button show before the last buy, so the refusal
		// afterward comes from the max level and not a hidden button. 1,003,149 - 188,000 is the
		// gold left after level 14.
		get<List<UpgradeContentsUI.TabGroup>>(up, "tab_groups_")[1].is_ads_enable_ = true;
		Play.cmd("press UpgradeContentsUI.on_btn_tab 0", "press UpgradeContentsUI.on_btn_tab 1");
		Assert.True(btn.enabled && get<GameObject>(up, "btn_upgrade_ads_").activeSelf);
		Play.cmd("press UpgradeContentsUI.on_btn_contents_lv_up");
		Assert.Equal(14, user.boost_lv);
		Assert.Equal(1003149L - 188000L, user.gold);
		Assert.False(btn.enabled);
		Assert.True(get<GameObject>(up, "upgrade_disable_").activeSelf);
		// refused expects "Not on screen", so at the max level neither upgrade control can be
		// pressed at all.
		Play.refused("press UpgradeContentsUI.on_btn_contents_lv_up");
		Play.refused("press UpgradeContentsUI.on_btn_ads_contents_lv_up");
		Assert.Equal(Tuple.Create(14, 1003149L - 188000L), Tuple.Create(user.boost_lv, user.gold));

		// Stats come from each table's row at its level; past the level table its last row counts.
		user.level = 30; user.speed_lv = 2; user.bounce_lv = 1; user.offline_lv = 2;
		// Derived stats change only on calculate_stat_data; setting the levels directly changes
		// nothing until it runs. Level 30 is past the level table, so its last row is used.
		user.calculate_stat_data();
		Assert.Equal(7, user.max_gear_cnt_);
		Assert.Equal(new[] { 9.2f, 24f, 2.9f, 960f, 22f, 2030f },
			new[] { user.speed_accel_, user.random_rotate_range_, user.boost_sec_, user.bounce_boost_, user.landing_bonus_, user.offline_gold_ });
	}

	[Fact]
	public void saves_round_trip_and_older_shorter_strings_keep_the_defaults()
	{
		Play.launch();
		var game = json.game_;
		game.is_vivarate_off = true; game.is_sound_off = true; game.is_ad_clear = true; game.is_review = true;
		game.langage = (int)SystemLanguage.Korean; game.select_skin = 3; game.add_skin(3); game.add_skin(5);
		game.api_data_check = true; game.tutorial_play_cnt = 4; game.balance_guide = true;
		game.save_game_info();
		var back = new GameSaveInfo();
		back.load_data();
		// Korean is 23 in Unity's SystemLanguage. The list reads "1,3,5" even though only 3 and 5
		// were added, so skin 1 is always in the list.
		Assert.Equal(new object[] { true, true, true, true, 23, 3, "1,3,5", true, 4, true },
			new object[] { back.is_vivarate_off, back.is_sound_off, back.is_ad_clear, back.is_review, back.langage, back.select_skin,
				string.Join(",", back.skin_list), back.api_data_check, back.tutorial_play_cnt, back.balance_guide });

		// Older strings: 7, 8 and 9 fields, and one from before the skin list.
		foreach (var old in new[] {
			Tuple.Create("1,0,1,0,10,3,Skin|2|1|3", "1,3", false, 0),
			Tuple.Create("1,0,1,0,10,3,Skin|2|1|3,1", "1,3", true, 0),
			Tuple.Create("1,0,1,0,10,3,Skin|2|1|3,1,2", "1,3", true, 2),
			Tuple.Create("1,0,1,0,10,3,0,1,2,1", "1", false, 0) })
		{
			// The test writes straight into game_0, the name GameSaveInfo.load_data reads. The
			// asserted order shows the saved field order: vibration, review, sound, ad-clear,
			// language, selected skin.
			Util.SaveBinaryFile(old.Item1, "game_0");
			var g = new GameSaveInfo();
			g.load_data();
			Assert.Equal(Tuple.Create(true, false, true, false, 10, 3), Tuple.Create(g.is_vivarate_off, g.is_review, g.is_sound_off, g.is_ad_clear, g.langage, g.select_skin));
			// A missing eighth field leaves api_data_check false and a missing ninth leaves the
			// tutorial count 0. A seventh field without the Skin| form keeps only skin 1 and drops
			// the later fields. balance_guide stays false for all older strings.
			Assert.Equal(Tuple.Create(old.Item2, old.Item3, old.Item4, false),
				Tuple.Create(string.Join(",", g.skin_list), g.api_data_check, g.tutorial_play_cnt, g.balance_guide));
		}
		// A save file holding anything but a string is refused before it is built.
		Util.SaveBinaryFile(new List<int> { 1 }, "game_0");
		// The check happens inside LoadBinaryData, which throws SerializationException for a
		// stored List.
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Util.LoadBinaryData("game_0"));

		// The distance is written culture-free, so a comma-decimal device reads its own save.
		var culture = CultureInfo.CurrentCulture;
		try
		{
			// German formats 1234.5 as "1234,5". The round trip proves the save and the load use
			// the same culture-free form. The finally block restores the culture so later steps
			// are not affected.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			var user = json.user_;
			user.level = 2; user.best_dist = 1234.5f; user.add_gold(800 - user.gold);
			user.speed_lv = 1; user.boost_lv = 2; user.bounce_lv = 3; user.offline_lv = 4;
			user.save_user_info();
			var u = new UserInfo();
			u.load_data();
			// boost_sec_ 1.7 is not saved; it is rebuilt from boost_lv 2 on load.
			Assert.Equal(new object[] { 2, 1234.5f, 800L, 1, 2, 3, 4, 1.7f },
				new object[] { u.level, u.best_dist, u.gold, u.speed_lv, u.boost_lv, u.bounce_lv, u.offline_lv, u.boost_sec_ });
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void notice_and_gifts_show_until_their_deadline_and_a_seen_notice_until_a_new_one()
	{
		Play.launch();
		// A config that answers at once ends the config wait before its 5 s time-out.
		Player.launch(Play.data_);
		Play.cmd("wait 6");
		Assert.Contains("btn_start_/label", Play.screen);
		string msg;
		// A limit of today has already expired: no notice and an empty message. Tomorrow's limit
		// shows it.
		json.config_ = new Dictionary<string, object> { { "notice", "hello" }, { "notice_limit", day(0) } };
		Assert.False(json.is_notice_exist(out msg));
		Assert.Equal("", json.get_notice_msg());
		json.config_["notice_limit"] = day(1);
		Assert.Equal("hello", json.get_notice_msg());

		// Marking the notice seen hides it until a different limit date arrives. Asking twice
		// returns true both times, so checking does not mark it seen. An empty text counts as no
		// notice.
		json.save_notice_next_next_show();
		Assert.False(json.is_notice_exist(out msg));
		json.config_["notice_limit"] = day(2);
		Assert.True(json.is_notice_exist(out msg));
		Assert.True(json.is_notice_exist(out msg));
		json.config_["notice"] = "";
		Assert.False(json.is_notice_exist(out msg));

		// On a Korean device only notice_kr and notice_kr_limit count, and the plain notice is
		// ignored. The finally block sets the language to English, not to its earlier value.
		Application.systemLanguage = SystemLanguage.Korean;
		try
		{
			json.config_["notice"] = "hello";
			Assert.Equal("", json.get_notice_msg());
			json.config_["notice_kr"] = "안녕";
			json.config_["notice_kr_limit"] = day(3);
			Assert.Equal("안녕", json.get_notice_msg());
			json.save_notice_next_next_show();
			Assert.Equal("", json.get_notice_msg());
		}
		finally { Application.systemLanguage = SystemLanguage.English; }

		// A gift limit is returned as a date only when it is after today; a limit of today, one in
		// the past or a missing key all give DateTime.MinValue.
		json.config_ = new Dictionary<string, object> { { "gift1_limit", day(0) }, { "gift2_limit", day(5) } };
		Assert.Equal(DateTime.MinValue, json.get_gift1_limit());
		Assert.Equal(DateTime.Today.AddDays(5), json.get_gift2_limit());
		json.config_ = new Dictionary<string, object> { { "gift1_limit", day(5) }, { "gift2_limit", day(-1) } };
		Assert.Equal(DateTime.Today.AddDays(5), json.get_gift1_limit());
		Assert.Equal(DateTime.MinValue, json.get_gift2_limit());
		json.config_.Clear();
		Assert.Equal(Tuple.Create(DateTime.MinValue, DateTime.MinValue), Tuple.Create(json.get_gift1_limit(), json.get_gift2_limit()));
	}

	[Fact]
	public void interstitial_needs_enough_plays_every_nth_play_and_the_cooldown()
	{
		Play.launch();
		// The first ad needs 3 logged plays, then every 2nd play, then 30 s since the last ad.
		// set_last_ad_time_update starts the cooldown, and the 31 s wait passes it.
		json.config_ = new Dictionary<string, object> { { "ad_first", 3 }, { "ad_play_cnt", 2 }, { "ad_cool_time", 30 } };
		json.set_last_ad_time_update();
		Play.cmd("wait 31");
		PlayerPrefs.SetInt("LOG_PLAY_COUNT", 2);
		Assert.False(json.is_interad_condition(4));
		PlayerPrefs.SetInt("LOG_PLAY_COUNT", 3);
		// With 2 plays per ad, the argument 3 fails and 4 passes, while LOG_PLAY_COUNT is checked
		// against the first-ad count.
		Assert.False(json.is_interad_condition(3));
		Assert.True(json.is_interad_condition(4));
		// A shown ad restarts the cooldown.
		Assert.False(json.is_interad_condition(4));
		Play.cmd("wait 29");
		Assert.False(json.is_interad_condition(4));
		Play.cmd("wait 2");
		Assert.True(json.is_interad_condition(4));

		// 0 plays per ad skips the every-nth check.
		json.config_["ad_play_cnt"] = 0;
		Play.cmd("wait 31");
		Assert.True(json.is_interad_condition(5));

		// Without all three keys the defaults hold: 10 plays first, every play, 30 seconds.
		json.config_.Remove("ad_cool_time");
		// With ad_cool_time gone, the defaults replace all three keys, so ad_play_cnt 2 is ignored
		// and 5 passes. Nine logged plays are below the first-ad default of 10.
		json.config_["ad_play_cnt"] = 2;
		Play.cmd("wait 31");
		PlayerPrefs.SetInt("LOG_PLAY_COUNT", 9);
		Assert.False(json.is_interad_condition(4));
		PlayerPrefs.SetInt("LOG_PLAY_COUNT", 10);
		Assert.True(json.is_interad_condition(5));
		Play.cmd("wait 29");
		Assert.False(json.is_interad_condition(5));
	}

	[Fact]
	public void push_aimed_at_the_night_moves_to_eight_past_one_of_its_morning()
	{
		Play.launch();
		var mgr = InGameMgr.inst_;
		DateTime tomorrow = DateTime.Today.AddDays(1);
		// Target hours from tomorrow's midnight → the day from tomorrow whose 08:01 it moves to (-1: not moved).
		foreach (var c in new[] { Tuple.Create(21.9, -1), Tuple.Create(22.0, 1), Tuple.Create(23.2, 1), Tuple.Create(7.5, 0), Tuple.Create(8.0, -1), Tuple.Create(27.0, 1) })
		{
			DateTime now = DateTime.Now;
			// Hours count from tomorrow's midnight. 21.9 h (21:54) and 8.0 h stay as they are.
			// 22.0 h, 23.2 h and 27.0 h (03:00) move to 08:01 the day after tomorrow, and 7.5 h
			// moves to 08:01 tomorrow. Delay is rounded up and now is read separately, so one
			// second of slack is allowed.
			long delay = (long)Math.Ceiling((tomorrow.AddHours(c.Item1) - now).TotalSeconds);
			long expect = 0 <= c.Item2 ? (long)(tomorrow.AddDays(c.Item2).AddHours(8).AddMinutes(1) - now).TotalSeconds : delay;
			long got = (long)call(mgr, "get_next_push_seconds", delay);
			Assert.InRange(got, expect - 1, expect);
		}
	}

	[Fact]
	public void spin_slots_pay_what_their_labels_show_and_cool_down_for_a_day()
	{
		Play.launch();
		var spin = Play.find<SpinPopup>();
		// A roll of 0..99 picks slot 1 below 25, 2 below 35, 3 below 55, 4 below 75, 5 below 85, else 6.
		var seeds = new Dictionary<int, int>();
		// Finds, for each roll 0..99, the first seed whose first Range(0, 100) draw gives that
		// roll. Reseeding with it then makes the popup's roll repeat, as long as its first draw is
		// that call.
		for (int seed = 0; seeds.Count < 100; ++seed)
		{
			UnityEngine.Random.InitState(seed);
			int roll = UnityEngine.Random.Range(0, 100);
			if (!seeds.ContainsKey(roll)) seeds[roll] = seed;
		}
		foreach (var c in new[] { Tuple.Create(0, 1), Tuple.Create(24, 1), Tuple.Create(25, 2), Tuple.Create(34, 2), Tuple.Create(35, 3), Tuple.Create(54, 3),
			Tuple.Create(55, 4), Tuple.Create(74, 4), Tuple.Create(75, 5), Tuple.Create(84, 5), Tuple.Create(85, 6), Tuple.Create(99, 6) })
		{
			UnityEngine.Random.InitState(seeds[c.Item1]);
			Assert.Equal(c.Item2, (int)call(spin, "get_random_dice_result"));
		}

		// A coin slot (4) pays its label.
		var user = json.user_;
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1");
		Assert.True(get<Button>(spin, "run_btn_").gameObject.activeSelf);
		long gold = user.gold;
		// The slot 4 label is parsed with thousands separators and must equal the pay for 500 m
		// times 1.5, cut to a whole number.
		long label = long.Parse(get<Text>(spin, "txt_coin_slot4_").text, NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		Assert.Equal((long)(Formula.gold_by_dist(0f, 500f) * 1.5f), label);
		// A roll of 60 lands in slot 4 (55..74). The 12 s wait covers the spin before the gold,
		// the closed popup and SPIN_COOL are checked.
		UnityEngine.Random.InitState(seeds[60]);
		Play.cmd("press SpinPopup.on_spin_run", "wait 12");
		Assert.Equal(gold + label, user.gold);
		Assert.False(spin.gameObject.activeSelf);
		var cool = DateTime.ParseExact(PlayerPrefs.GetString("SPIN_COOL"), SpinPopup.TIME_FORMAT, CultureInfo.InvariantCulture);
		Assert.InRange((DateTime.Now - cool).TotalSeconds, 0, 60);

		// Cooling down: reopened, the run button stays hidden until 24 h have passed.
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1");
		Assert.False(get<Button>(spin, "run_btn_").gameObject.activeSelf);
		Play.cmd("press SpinPopup.on_button_close");
		// Spun 23 h 59 m ago, so it is still cooling.
		PlayerPrefs.SetString("SPIN_COOL", DateTime.Now.AddHours(-24).AddMinutes(1).ToString(SpinPopup.TIME_FORMAT));
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1");
		Assert.False(get<Button>(spin, "run_btn_").gameObject.activeSelf);
		// The timer shows the time left rounded up: 10 min 59.4 s shows 00:11:00.
		spin.GetType().GetField("last_spin_ticks_", ANY).SetValue(spin, DateTime.Now.AddHours(-24).AddSeconds(659.4).Ticks);
		Play.cmd("wait 1");
		Assert.Equal("00:11:00", get<Text>(spin, "txt_timer_").text);
		Play.cmd("press SpinPopup.on_button_close");
		// Spun 24 h 2 s ago, so the run button shows again.
		PlayerPrefs.SetString("SPIN_COOL", DateTime.Now.AddHours(-24).AddSeconds(-2).ToString(SpinPopup.TIME_FORMAT));
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1");
		Assert.True(get<Button>(spin, "run_btn_").gameObject.activeSelf);

		// A boat slot (2) adds one boat of the random list and no gold.
		gold = user.gold;
		var skins = json.game_.skin_list.ToList();
		// A roll of 30 lands in slot 2 (25..34), which adds exactly one of the four boats
		// 3000..3003 and leaves the gold unchanged.
		UnityEngine.Random.InitState(seeds[30]);
		Play.cmd("press SpinPopup.on_spin_run", "wait 12");
		Assert.Equal(gold, user.gold);
		var added = json.game_.skin_list.Except(skins).ToList();
		Assert.Single(added);
		Assert.Contains(added[0], new[] { 3000, 3001, 3002, 3003 });
	}

	[Fact]
	public void gold_texts_shorten_by_comma_groups()
	{
		var k = new Dictionary<long, string> {
			{ 999, "999" }, { 5009, "5K" }, { 5109, "5.1K" }, { 5129, "5.12K" },
			{ 50050, "50K" }, { 50120, "50.1K" }, { 500999, "500K" }, { 1234567, "1.23M" }, { 12345678901, "12.3B" },
			{ 1200000000000, "1.2T" }, { -5120, "-5.12K" } };
		// Three significant digits, with extra digits cut rather than rounded and trailing zeros
		// dropped: 5129 gives 5.12K, 50050 gives 50K and 500999 gives 500K. With false no decimals
		// are kept: 5120 gives 5K.
		foreach (var c in k) Assert.Equal(c.Value, Util.GetDisplayGoldBeginK(c.Key));
		Assert.Equal("5K", Util.GetDisplayGoldBeginK(5120, false));
		Assert.Equal("-1M", Util.GetDisplayGoldBeginK(-1234567, false));

		var m = new Dictionary<long, string> {
			{ 999999, "999,999" }, { 1200000, "1.200M" }, { 1234567890, "1.234B" }, { 1500000000000, "1.500T" }, { -1500, "-1,500" } };
		// Below a million the value uses comma groups. From a million up, three decimals are
		// always kept (1.200M). true adds a "G " prefix.
		foreach (var c in m) Assert.Equal(c.Value, Util.GetDisplayGoldBeginM(c.Key));
		Assert.Equal("G -1.500M", Util.GetDisplayGoldBeginM(-1500000, true));
		Assert.Equal("G 999", Util.GetDisplayGoldBeginM(999, true));

		Assert.Equal(new[] { "0", "1,000", "1,234,567" }, new long[] { 0, 1000, 1234567 }.Select(Util.GetCommaNumber));
	}

	[Fact]
	public void rock_paper_scissors_nick_and_angle_helpers()
	{
		var types = new[] { eRPSType.kScissors, eRPSType.kRock, eRPSType.kPaper };
		// Rows: p1 scissors, rock, paper; columns: p2 the same.
		var table = new[,] {
			{ eRPSResult.kDraw, eRPSResult.kLose, eRPSResult.kWin },
			{ eRPSResult.kWin, eRPSResult.kDraw, eRPSResult.kLose },
			{ eRPSResult.kLose, eRPSResult.kWin, eRPSResult.kDraw } };
		eRPSResult r1, r2;
		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				// The out form returns both sides' results, which is why the table's transposed
				// cell is expected for r2.
				Assert.Equal(table[i, j], Util.rps_result(types[i], types[j]));
				Util.rps_result(types[i], types[j], out r1, out r2);
				Assert.Equal(Tuple.Create(table[i, j], table[j, i]), Tuple.Create(r1, r2));
			}
			Assert.Equal(eRPSResult.kWin, Util.rps_result(Util.get_wining_rps_type(types[i]), types[i]));
			// Any real type beats kError, but the out form returns -1 for both sides. kError
			// against rock loses, and kError against itself gives lose and win.
			Assert.Equal(eRPSResult.kWin, Util.rps_result(types[i], eRPSType.kError));
			Util.rps_result(types[i], eRPSType.kError, out r1, out r2);
			Assert.Equal(Tuple.Create((eRPSResult)(-1), (eRPSResult)(-1)), Tuple.Create(r1, r2));
		}
		Assert.Equal(eRPSResult.kLose, Util.rps_result(eRPSType.kError, eRPSType.kRock));
		Util.rps_result(eRPSType.kError, eRPSType.kError, out r1, out r2);
		Assert.Equal(Tuple.Create(eRPSResult.kLose, eRPSResult.kWin), Tuple.Create(r1, r2));
		Assert.Equal(new[] { eRPSType.kRock, eRPSType.kPaper, eRPSType.kScissors, eRPSType.kError },
			new[] { eRPSType.kScissors, eRPSType.kRock, eRPSType.kPaper, eRPSType.kError }.Select(Util.get_wining_rps_type));

		// A nick longer than the limit is cut to the limit and gets ".." appended; one at the
		// limit is left unchanged.
		Assert.Equal("abc..", Util.get_limit_nick("abcd", 3));
		Assert.Equal("abc", Util.get_limit_nick("abc", 3));

		// Into (-180, 180], except exactly -360..0 which stays as it is.
		var angles = new Dictionary<float, float> { { 180, 180 }, { 270, -90 }, { 360, 0 }, { 540, 180 }, { -270, -270 }, { -360, -360 }, { -450, -90 } };
		// 270 gives -90, 540 gives 180 and -450 gives -90, but -270 and -360 are returned
		// unchanged.
		foreach (var a in angles) Assert.Equal(a.Value, Util.make_rotate_360_to_180_degree(a.Key));
		// The expected value matches atan2 of x over z in degrees: atan2(-1, -1) is -135, with y
		// not affecting it.
		Assert.Equal(-135f, Util.get_y_rotate_from_move_direction(new Vector3(-1, 5, -1)), 3);
	}
}
