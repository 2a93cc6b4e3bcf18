/*
 * Plays the game end to end through the Play helper. Each test launches or reaches the lobby and
 * sends string commands such as press, tap, drag, wait, back, pause, resume and quit. It then
 * checks the text on screen (Play.screen), the log (Play.log) and the saved user and game data.
 * Play.get reads private fields by name. Play.until runs frames until a condition holds and
 * returns a value read there. Several tests seed UnityEngine.Random so that the random draws of a
 * round, spin or roll repeat on every run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job, through the player's scenes, frames and commands. The Util helpers (job 18)
/// are RuleTests' gold formats and rock-paper-scissors tests; the upgrades' max level is there too.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new JobTests for every test and disposes it afterwards, so Play.clean runs
	/// after each test, whether it passed or failed.
	/// </summary>
	public void Dispose() { Play.clean(); }

	/// <summary>
	/// These read the static instance on every access rather than keeping one, so after
	/// Play.launch(true) they follow whatever instance is current then.
	/// </summary>
	static UserInfo user { get { return JsonDataMgr.inst_.user_; } }
	static GameSaveInfo game { get { return JsonDataMgr.inst_.game_; } }
	static InGameUIMgr ui { get { return InGameUIMgr.inst_; } }

	[Fact]
	public void launch_reaches_the_lobby_with_config_analytics_and_ads()
	{
		Play.launch();
		// The config value is compared as text through ToString, whatever type config_ holds it
		// as.
		Assert.Equal("5", JsonDataMgr.inst_.config_["Review"].ToString());
		Assert.Contains("notice_dlg_/txt_notice_: Welcome, captain!", Play.screen);
		Assert.Contains("[FA] intro", Play.log);
		Assert.Contains("[Ads] banner loaded", Play.log);
		Assert.Contains("InGameUIMgr/top_/txt_lv_up_dist_: 700M", Play.screen);
		Assert.Contains("InGameUIMgr/btn_start_/label: Start", Play.screen);
		// In the Scene stub, isLoaded is false both when the scene is not found and when its data
		// is not marked loaded, so this passes in either case.
		Assert.False(SceneManager.GetSceneByName("logo_intro").isLoaded);
		Assert.Equal(eGameState.kReady, InGameMgr.inst_.game_state);
	}

	[Fact]
	public void first_game_is_the_tutorial_with_frozen_taps_forced_balance_and_skip()
	{
		Play.lobby();
		Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 4");
		Assert.NotNull(Tutorial.inst_);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("gear_guide/txt_crazy_: CRAZY", Play.screen);
		// A tap while frozen restores timeScale to 1 and is logged as gear grade 4.
		Play.cmd("tap");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Geargrade=4", Play.log);
		// Two more taps at fixed waits; after the last wait, time is frozen again for the drag
		// lesson.
		Play.cmd("wait 5", "tap", "wait 5", "tap", "wait 6");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("txt_msg: Drag up or down", Play.screen);
		// A drag of 100 pixels on the second axis; 20 s later the tutorial has ended and the
		// result shows 1,000 gold.
		Play.cmd("drag 0 100", "wait 20");
		Assert.Null(Tutorial.inst_);
		Assert.Contains("InGameUIMgr/result_/txt_gold_: 1,000", Play.screen);
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 2");
		// Collecting the tutorial's gold counts as one tutorial play.
		Assert.Equal(1, game.tutorial_play_cnt);

		Play.lobby();
		Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 1", "back");
		// On this second start the back key opens the tutorial's skip popup.
		Assert.True(Play.get<GameObject>(Play.find<Tutorial_UI>(), "skip_popup_").activeSelf);
		Play.cmd("press Tutorial_UI.on_btn_skip_yes_click", "wait 2");
		Assert.Null(Tutorial.inst_);
		Assert.Equal(eGameState.kReady, InGameMgr.inst_.game_state);
		// After a skip, the next start plays without a tutorial instance.
		Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 1");
		Assert.Null(Tutorial.inst_);
	}

	[Fact]
	public void a_round_rates_taps_boosts_jumps_lands_and_pays_gold_or_loses()
	{
		Play.lobby();
		Play.tutorial();
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 10", "press BoatSelectUI.on_btn_open_ui", "wait 1");
		var s = Setup.inst_;
		var boat = InGameMgr.inst_.boat;
		// These are lambdas, so each call reads the boat as it is at that moment.
		Func<float> speed = () => boat.cur_speed;
		Func<float> balance = () => BalanceGuide.get_boat_balance_range(boat.transform, boat.boat_ani.transform);
		// Converts degrees to drag pixels at 0.3 each. The first number comes from the z rotation,
		// and the second moves the x rotation from its value now to rate. For rotate_vec.x = 6 and
		// rate 60 it gives round(54 / 0.3) = 180.
		Func<float, string> pitch = rate => "drag " + (int)Math.Round(boat.rotate_vec.z / 0.3f) + " " + (int)Math.Round((rate - boat.rotate_vec.x) / 0.3f);
		// Joins, in order, the one-character landing grades logged after offset from, giving
		// strings such as "YY" or "NN".
		Func<int, string> grades = from => string.Concat(Regex.Matches(Play.log.Substring(from), @"\[FA\] game_landing .*Landinggrade=(\w)").Select(m => m.Groups[1].Value));
		// Taken before the round so that the bonuses and the reward can be checked against them.
		long gold = user.gold, bonus = Formula.balance_landing_bonus();
		float currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(user.level);
		// A log offset: later checks search only the text logged from here on.
		int log = Play.log.Length;

		// Round 1. A perfect tap moves the boat at PERFECT_ACCEL times its speed for boost_sec_; at the end
		// BOOST_SPEED_SAVE_RATIO of the boost is kept in the speed.
		UnityEngine.Random.InitState(15);
		// With the random state seeded just above, the random draws of this round repeat on every
		// run.
		Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 3");
		// This predicts the speed one frame (0.02 s) later: the speed now plus one step of
		// speed_accel_. It is taken before the tap so that the tap's frame can be checked.
		float v = boat.cur_speed + user.speed_accel_ * 0.02f, z = boat.total_move, tapped = Time.time;
		Play.cmd("tap");
		Assert.Contains("Geargrade=3", Play.log.Substring(log));
		// Over that frame the boat moves at v × PERFECT_ACCEL for 0.02 s. For example, v = 10 with
		// an accel of 2 moves it 0.4.
		Assert.Equal(v * s.PERFECT_ACCEL * 0.02f, boat.total_move - z, 0.001f);
		// Runs frames until cur_boost reaches 1 and keeps the speed read there as boosted.
		float boosted = Play.until(() => 1f == boat.cur_boost, speed);
		// The boost must end within one 0.02 s frame, plus a little slack, of boost_sec_ after the
		// tap.
		Assert.InRange(Time.time, tapped + user.boost_sec_, tapped + user.boost_sec_ + 0.021f);
		// For example, boosted 10, an accel of 2 and a ratio of 0.5 give 10 × 2 = 20, plus one
		// frame of acceleration.
		Assert.Equal(boosted * (1f + s.PERFECT_ACCEL * s.BOOST_SPEED_SAVE_RATIO) + user.speed_accel_ * 0.02f, boat.cur_speed, 0.001f);
		// A good tap, 2.05 s into the second gauge: GOOD_ACCEL.
		Play.cmd("wait 2.05");
		// The same one-frame prediction as for the first tap.
		v = boat.cur_speed + user.speed_accel_ * 0.02f; z = boat.total_move;
		Play.cmd("tap");
		Assert.Contains("Geargrade=2", Play.log.Substring(log));
		Assert.Equal(v * s.GOOD_ACCEL * 0.02f, boat.total_move - z, 0.001f);
		Play.cmd("wait 3.36", "tap", "wait 3.06", "tap");

		// The board, shown once the last boost ends, launches the boat out of the water.
		Play.until(() => 2f < boat.transform.localPosition.y, speed);
		Assert.True(2f < boat.transform.localPosition.y && ObjectMgr.inst_.jump_board_.active_self);
		// A drag in the air turns the boat (a pixel: 0.3 degrees a second): this one stops the launch's
		// random spin, so the boat lands level.
		Play.cmd(pitch(0f));
		// The whole rotation must be under 0.2 after the drag.
		Assert.True(0.2f > boat.rotate_vec.magnitude);
		// Landing: the speed drops to BOUND_SPEED_SUB_RATIO of itself and gains the balance times
		// landing_bonus_ (less the frame's slowdown).
		float landing = Play.until(() => 0 < Play.get<int>(boat, "bounce_count_"), speed);
		// A balance of at least BOUNCE_BALANCE is what this round asserts.
		Assert.True(s.BOUNCE_BALANCE <= balance());
		// For example, landing 20, a ratio of 0.5, balance 1 and a bonus of 3 give 10 + 3 = 13
		// before the slowdown factor.
		Assert.Equal((landing * s.BOUND_SPEED_SUB_RATIO + balance() * user.landing_bonus_) * (1f + s.STOP_ACCEL_RATIO * 0.02f), boat.cur_speed, 0.01f);
		Play.cmd("wait 20");
		Assert.Equal(eGameState.kResultWin, InGameMgr.inst_.game_state);
		// Both landings that count are balanced: graded Y, each pays the balance bonus.
		Assert.Equal("YY", grades(log));
		// The landing bonuses are already in the gold before any result payout is collected.
		Assert.Equal(gold + 2 * bonus, user.gold);
		int reward = Formula.gold_by_dist(currency, boat.total_move);
		Assert.Contains("result_/txt_gold_: " + Util.GetDisplayGoldBeginM(reward), Play.screen);
		// The ad button doubles the payout: gold rises by twice reward on top of the bonuses.
		Play.cmd("press ResultUI.on_btn_ad_gold", "wait 3");
		Assert.Equal(gold + 2 * bonus + reward * 2, user.gold);

		// Round 2. Drags that pitch the nose up 60 degrees: unbalanced landings, graded N, pay nothing.
		Play.cmd("wait 6", "press BoatSelectUI.on_btn_open_ui");
		// Reseeding with 15 brings back round 1's random draws.
		UnityEngine.Random.InitState(15);
		gold = user.gold;
		log = Play.log.Length;
		Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 3", "tap", "wait 3.8", "tap", "wait 3.36", "tap", "wait 3.06", "tap");
		Play.until(() => 2f < boat.transform.localPosition.y, speed);
		Play.cmd(pitch(60f), "wait 1");
		Play.cmd(pitch(0f), "wait 30");
		Assert.Equal(eGameState.kResultWin, InGameMgr.inst_.game_state);
		// A balance below BOUNCE_BALANCE goes with N grades and an unchanged gold total.
		Assert.True(s.BOUNCE_BALANCE > balance());
		Assert.Equal("NN", grades(log));
		Assert.Equal(gold, user.gold);

		// Round 3. Quick taps leave the boat too slow to reach the board: it stops short, never jumps, loses.
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 10");
		// The log offset is taken again, so Result=N is matched only in this round.
		log = Play.log.Length;
		// The four taps follow the start with no waits between them.
		Play.cmd("press InGameUIMgr.on_btn_start_play", "tap", "tap", "tap", "tap", "wait 5");
		Assert.Equal(eGameState.kResultLose, InGameMgr.inst_.game_state);
		// The board is shown, yet the boat never jumped.
		Assert.True(!boat.is_jump && ObjectMgr.inst_.jump_board_.active_self);
		Assert.Contains("Result=N", Play.log.Substring(log));
	}

	[Fact]
	public void a_new_best_levels_up_shows_the_reward_boat_and_asks_for_a_review()
	{
		// Seed 4 makes the tutorial run end with best_dist at 1311, the value the checks below
		// build on.
		UnityEngine.Random.InitState(4);
		Play.lobby();
		Play.tutorial();
		Assert.Equal(1311, (int)user.best_dist);
		Assert.Equal(1, user.level);
		Assert.True(game.is_owned_skin_id(2));
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 2");
		// Collecting the gold starts the level-up sequence.
		Assert.True(ObjectMgr.inst_.level_produce_.is_levelup_produceing);
		Play.cmd("wait 6");
		// After the sequence, skin 2, owned since the tutorial, is selected and the boat list is
		// open.
		Assert.Equal(2, game.select_skin);
		Assert.True(ui.boat_selector.is_opened);

		// Set by hand so that the next round passes 1311 and levels from 3 to 4, the level-up that
		// brings the review prompt.
		user.level = 3;
		user.speed_lv = 4;
		user.calculate_stat_data();
		Play.cmd("press BoatSelectUI.on_btn_open_ui");
		Play.round(user.max_gear_cnt_, 5);
		// Past 1311, the new-record marker is shown during the round.
		Assert.True(InGameMgr.inst_.boat.total_move > 1311f && Play.shown(ui, "new_record_marker_"));
		Play.cmd("wait 25");
		Assert.Equal(4, user.level);
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 9");
		Assert.Contains("InGameUIMgr/review_dlg_ [ReviewDlg]", Play.screen);
		Play.cmd("press ReviewDlg.on_btn_click_no");
		// Answering no still sets is_review, which the repeat below relies on.
		Assert.True(game.is_review);

		// The same level-up again once answered: no prompt.
		user.level = 3;
		// Reset so that the round can be a new best again.
		user.best_dist = 1311;
		Play.cmd("press BoatSelectUI.on_btn_open_ui");
		Play.round(user.max_gear_cnt_);
		Assert.Equal(4, user.level);
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 9");
		Assert.DoesNotContain("review_dlg_", Play.screen);

		// Later markers prune the best one, as each Ready does past thirty; a new best still gets the effect.
		var road = Play.find<RoadManager>();
		// Each marker is added and then pruned, 31 times over.
		for (int i = 0; i < 31; ++i) { road.add_result_dist_marker(0f, 100f, false); road.try_remove_marker(); }
		road.add_result_dist_marker(0f, 2000f, true);
		// The best marker's child named best is active, so the effect shows after the pruning.
		Assert.True(Util.find_game_object(Play.get<RoadManager.MarkerData>(road, "best_score_").go_, "best").activeSelf);
	}

	[Fact]
	public void upgrades_have_four_tabs_costs_an_ad_offer_and_a_forced_boost_prompt()
	{
		UnityEngine.Random.InitState(4);
		Play.lobby();
		var up = ui.up_contents;
		// Starting from 1000 gold, the offline upgrade takes 800 and leaves 200.
		user.add_gold(1000);
		Play.cmd("press UpgradeContentsUI.on_btn_tab 3");
		Assert.Contains("txt_desc_main_: Offline Gold Lv.0", Play.screen);
		Play.cmd("press UpgradeContentsUI.on_btn_contents_lv_up");
		Assert.Equal(1, user.offline_lv);
		Assert.Equal(200, user.gold);
		Assert.Equal(1560f, user.offline_gold_);

		// With 200 gold the prompt stays shut. Adding 2000 opens it within a second, and the
		// upgrade takes 1500 (2200 to 700).
		Play.cmd("press InGameUIMgr.on_btn_start_play", "press Tutorial_UI.on_btn_skip_yes_click", "wait 1");
		Assert.False(ui.force_upgrade_ui.is_open);
		user.add_gold(2000);
		Play.cmd("wait 1");
		Assert.True(ui.force_upgrade_ui.is_open);
		Play.cmd("press ForceBoostUpgradeUI.on_btn_force_boost_upgrade");
		Assert.False(ui.force_upgrade_ui.is_open);
		Assert.Equal(1, user.boost_lv);
		Assert.Equal(700, user.gold);
		// This brings gold to 1000 before a speed level is bought on tab 0.
		user.add_gold(300);
		Play.cmd("press UpgradeContentsUI.on_btn_tab 0", "press UpgradeContentsUI.on_btn_contents_lv_up");
		Assert.Equal(1, user.speed_lv);
		Assert.Equal(8.6f, user.speed_accel_);

		// Five wins make an ad offer on one tab.
		var tabs = Play.get<List<UpgradeContentsUI.TabGroup>>(up, "tab_groups_");
		for (int win = 0; win < 5; ++win)
		{
			Assert.False(tabs.Exists(t => t.is_ads_enable_));
			Play.round(user.max_gear_cnt_);
			Assert.Equal(eGameState.kResultWin, InGameMgr.inst_.game_state);
			Play.cmd("press ResultUI.on_btn_gold_get", "wait 8");
			// A level-up can open the boat list, so it is closed before the next start.
			if (ui.boat_selector.is_opened) Play.cmd("press BoatSelectUI.on_btn_open_ui");
		}
		Assert.True(tabs.Exists(t => t.is_ads_enable_));
		// other is an enabled tab without the offer; pressing it first makes the press on ad_tab a
		// switch between tabs.
		int ad_tab = tabs.FindIndex(t => t.is_ads_enable_), other = tabs.FindIndex(t => t.btn_.enabled && !t.is_ads_enable_);
		Play.cmd("press UpgradeContentsUI.on_btn_tab " + other, "press UpgradeContentsUI.on_btn_tab " + ad_tab);
		var ads_button = Play.get<GameObject>(up, "btn_upgrade_ads_");
		Assert.True(ads_button.activeSelf);
		// The sum of all four levels, so the check holds whichever tab has the offer.
		int levels = user.speed_lv + user.boost_lv + user.bounce_lv + user.offline_lv;
		Play.cmd("press UpgradeContentsUI.on_btn_ads_contents_lv_up");
		// A second press is refused: the offer grants a single level.
		Play.refused("press UpgradeContentsUI.on_btn_ads_contents_lv_up");
		Assert.Equal(levels + 1, user.speed_lv + user.boost_lv + user.bounce_lv + user.offline_lv);
		Assert.False(ads_button.activeSelf);
	}

	[Fact]
	public void the_boat_list_shows_owned_and_locked_boats_and_selects_one_or_random()
	{
		Play.lobby();
		// Closed and opened again within the slide-out: the list stays shown.
		Play.cmd("press BoatSelectUI.on_btn_open_ui", "press BoatSelectUI.on_btn_open_ui", "press BoatSelectUI.on_btn_open_ui", "wait 1");
		Assert.Contains("txt_desc_: Basic Boat", Play.screen);
		Assert.Contains("txt_desc_: LEVEL 2", Play.screen);
		// List index 2 selects skin 1. Index 3 is refused and leaves the selection unchanged.
		// Index 0 selects skin 3000.
		Play.cmd("press BoatItemUIData[2].on_btn_selected_self");
		Assert.Equal(1, game.select_skin);
		Play.refused("press BoatItemUIData[3].on_btn_selected_self");
		Assert.Equal(1, game.select_skin);
		Play.cmd("press BoatItemUIData[0].on_btn_selected_self");
		Assert.Equal(3000, game.select_skin);
		Assert.Equal(3000, InGameMgr.inst_.boat.skin_id);
		// The random entry stores -1; at the start the boat takes an id from skin_list.
		Play.cmd("press BoatRandomUIData.on_btn_selected_self", "press BoatSelectUI.on_btn_open_ui", "press InGameUIMgr.on_btn_start_play");
		Assert.Equal(-1, game.select_skin);
		Assert.Contains(InGameMgr.inst_.boat.skin_id, game.skin_list);
	}

	[Fact]
	public void the_daily_spin_pays_once_then_cools_down_for_a_day()
	{
		Play.lobby();
		long gold = user.gold;
		// The longest spin takes 11 s: 1 s up, 5 s down, 2.5 s to the slot at the slowest speed, 1 s, 1.5 s of coins.
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1", "press SpinPopup.on_spin_run", "wait 15");
		Assert.False(Play.find<SpinPopup>().gameObject.activeSelf);
		// The paid coin and boat are read from the daily_spin log line.
		var spun = Regex.Match(Play.log, @"daily_spin .* coin=(\d+) boat=(\d+)");
		long coin = long.Parse(spun.Groups[1].Value);
		int boat = int.Parse(spun.Groups[2].Value);
		Assert.Equal(gold + coin, user.gold);
		// A spin pays either coins with boat 0, or, when the coins are 0, a boat that must now be
		// owned.
		Assert.True(0 < coin ? 0 == boat : game.is_owned_skin_id(boat));
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("SPIN_COOL", string.Empty));
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1");
		Play.refused("press SpinPopup.on_spin_run");
		// A full day, or one second less if a second ticks between the spin and this check.
		Assert.Matches("spin_dlg_/txt_timer_: (24:00:00|23:59:59)", Play.screen);
		Assert.False(Play.shown(Play.find<SpinPopup>(), "run_btn_"));
	}

	[Fact]
	public void time_away_pays_the_offline_reward()
	{
		Play.lobby();
		// The exit time is set six hours back, as DateTime.ToString text in the current culture,
		// before relaunching.
		PlayerPrefs.SetString("exit_time", DateTime.Now.AddHours(-6).ToString());
		Play.launch(true);
		Assert.True(Play.shown(ui, "result_"));
		Assert.True(Play.get<GameObject>(Play.find<ResultUI>(), "offline_label_").activeSelf);
		// Six hours with offline level 0 pays 600.
		Assert.Contains("result_/txt_gold_: 600", Play.screen);
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 2");
		Assert.Equal(600, user.gold);
		Assert.False(Play.shown(ui, "result_"));
		// Relaunching without a new exit time pays nothing more.
		Play.launch(true);
		Assert.False(Play.shown(ui, "result_"));
		Assert.Equal(600, user.gold);

		// Back mid-round, then away again before the round ends: the earlier exit is still paid.
		Play.cmd("press InGameUIMgr.on_btn_start_play", "press Tutorial_UI.on_btn_skip_yes_click", "press InGameUIMgr.on_btn_start_play", "wait 1", "pause");
		PlayerPrefs.SetString("exit_time", DateTime.Now.AddHours(-6).ToString());
		Play.cmd("resume", "pause", "resume", "wait 1", "press PauseDlg.on_btn_home", "wait 2");
		// The earlier exit's 600 appears once the round is left for home.
		Assert.Contains("result_/txt_gold_: 600", Play.screen);
	}

	[Fact]
	public void settings_switch_sound_vibration_push_language_tutorial_links_and_sign_in()
	{
		Play.lobby();
		// The false argument switches each option off.
		Play.cmd("press SettingDlg.show_dlg", "wait 1", "press SettingDlg.on_btn_sound_opt false", "press SettingDlg.on_btn_vive_opt false", "press SettingDlg.on_btn_push_opt false");
		Assert.True(game.is_sound_off);
		Assert.True(Play.get<bool>(SoundManager.s_Inst, "is_mute_"));
		// Index 23 is picked, then 10, then 23 again before OK, so the last pick is the one that
		// counts; 23 shows Korean text.
		Play.cmd("press SettingDlg.on_btn_language_select", "press LanguageSelectDlg.on_btn_language_select 23", "press LanguageSelectDlg.on_btn_ok", "press SettingDlg.on_btn_language_select", "press LanguageSelectDlg.on_btn_language_select 10", "press LanguageSelectDlg.on_btn_language_select 23", "press LanguageSelectDlg.on_btn_ok");
		Assert.Contains("btn_start_/label: 시작", Play.screen);
		Assert.Contains("setting_dlg_/language_text_: 한국어", Play.screen);
		Play.cmd("press SettingDlg.on_btn_review", "press SettingDlg.on_btn_privacy", "press SettingDlg.on_btn_eula", "press SettingDlg.on_btn_restore");
		// Three of the four presses open links, and one logs mail.
		Assert.Equal(3, Application.opened_urls_.Count);
		Assert.Contains("[Mail]", Play.log);
		Play.cmd("press SettingDlg.on_btn_achievements", "press SettingDlg.on_btn_leader_boards");
		Assert.Contains("achievements page", Play.log);
		Assert.Equal(1, PlayerPrefs.GetInt("GameCenter", 0));
		Play.cmd("pause");
		// With push switched off, pausing sends no push.
		Assert.DoesNotContain("[Push] #", Play.log);
		Play.cmd("resume", "press SettingDlg.on_btn_start_tutorial", "wait 4");
		Assert.NotNull(Tutorial.inst_);
		Play.cmd("press Tutorial_UI.on_btn_skip_click", "press Tutorial_UI.on_btn_skip_yes_click", "press InGameUIMgr.on_btn_start_play", "wait 4");
		Assert.Equal(eGameState.kResultLose, InGameMgr.inst_.game_state);
		// Vibration is off, so the losing round logs no vibrate.
		Assert.DoesNotContain("vibrate", Play.log);
	}

	[Fact]
	public void pause_resume_back_key_and_quit()
	{
		Play.lobby();
		// Resume is refused in the lobby, where no pause dialog is open.
		Play.refused("press PauseDlg.on_btn_resume");
		Play.cmd("press InGameUIMgr.on_btn_start_play", "press Tutorial_UI.on_btn_skip_yes_click", "press InGameUIMgr.on_btn_start_play", "wait 1", "back");
		Assert.True(ui.pause_dlg.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// Back and resume wait for the dialog's open tween.
		Play.cmd("back", "press PauseDlg.on_btn_resume");
		Assert.True(ui.pause_dlg.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// Nothing is logged as a resume while the open tween runs.
		Assert.DoesNotContain("enter_type=Resume", Play.log);
		Play.cmd("wait 1", "press PauseDlg.on_btn_resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(eGameState.kPlay, InGameMgr.inst_.game_state);
		Play.cmd("pause");
		Assert.True(ui.pause_dlg.gameObject.activeSelf);
		Play.cmd("resume", "wait 1", "press PauseDlg.on_btn_home", "wait 1");
		Assert.Equal(eGameState.kReady, InGameMgr.inst_.game_state);
		// Back from Ready opens the quit dialog; a second back closes it.
		Play.cmd("back", "wait 1");
		Assert.True(Play.shown(ui, "quit_dlg_"));
		Play.cmd("back", "wait 1");
		Assert.False(Play.shown(ui, "quit_dlg_"));
		Play.cmd("back", "wait 1", "press QuitDlg.on_btn_yes");
		// The Application.Quit stub calls Engine.quit, which this flag reflects.
		Assert.True(Engine.is_quit);
		Assert.Contains("App_Close", Play.log);
	}

	[Fact]
	public void the_ranking_comes_from_the_server_and_shows_its_network_error()
	{
		// A new data folder starts a new server stand-in, so a stopped one is not left to later tests.
		Play.lobby();
		Play.cmd("press RankingDlg.show_dlg", "wait 1");
		// Before any round, both rank and distance show "-".
		Assert.Contains("RankingDlg/my_rank_: -", Play.screen);
		Assert.Contains("RankingDlg/my_dist_: -", Play.screen);
		Assert.False(Play.shown(Play.find<RankingDlg>(), "net_error_msg_"));
		// The list is asked for again 60 s after the last answer.
		Play.cmd("press RankingDlg.hide_dlg", "wait 20");
		Play.tutorial();
		// The log records a 200 answer for /mgo.
		Assert.Contains("/mgo -> 200", Play.log);
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 10", "press RankingDlg.show_dlg", "wait 1");
		Assert.Contains("RankingDlg/my_rank_: 1", Play.screen);
		Assert.Contains("RankingDlg/my_nick_: Player", Play.screen);
		Assert.Contains("RankingDlg/my_dist_: 1311.", Play.screen);
		Assert.Contains("default_item_(Clone)/rank_: 1", Play.screen);
		Assert.False(Play.shown(Play.find<RankingDlg>(), "net_error_msg_"));

		// Quit and relaunch: the new server reads the ranks kept in the data folder.
		Player.server_.stop();
		Player.server_ = null;
		Play.launch(true);
		Play.cmd("press RankingDlg.show_dlg", "wait 1");
		Assert.Contains("RankingDlg/my_rank_: 1", Play.screen);
		Assert.Contains("RankingDlg/my_dist_: 1311.", Play.screen);

		// A relaunch with the same folder keeps the (now stopped) server.
		Player.server_.stop();
		Play.launch(true);
		Play.cmd("press RankingDlg.show_dlg", "wait 1");
		Assert.True(Play.shown(Play.find<RankingDlg>(), "net_error_msg_"));
	}

	[Fact]
	public void the_configs_notice_can_be_hidden_for_good_and_its_gifts_come_once()
	{
		Play.launch();
		Assert.Contains("notice_dlg_/txt_notice_: Welcome", Play.screen);
		Assert.True(Play.shown(ui, "gift_dlg_"));
		// The toggle click flips its isOn. Then the notice is closed and gifts 3000 and 3001 are
		// taken.
		Play.cmd("press Toggle.OnPointerClick", "press NoticeDlg.on_btn_close_notice", "press GiftRewardDlg.on_btn_get");
		Assert.True(game.is_owned_skin_id(3000) && game.is_owned_skin_id(3001));
		Play.cmd("wait 8");
		// After a relaunch, neither the notice nor the gift dialog comes back.
		Play.launch(true);
		Assert.False(Play.shown(ui, "notice_dlg_"));
		Assert.False(Play.shown(ui, "gift_dlg_"));
	}

	[Fact]
	public void the_no_ads_purchase_answers_unpaid_here()
	{
		Play.lobby();
		Play.cmd("press InGameUIMgr.on_btn_no_ads");
		Assert.False(game.is_ad_clear);
		Assert.True(Play.get<GameObject>(ui, "no_ads_btn_").activeSelf);
		Assert.True(GOS_AppHelper.Instance.banner_visible);

		// Marks the product as paid; the next press clears the ads and hides the banner.
		Billing.set_paid_for_test(IAPPurchase.NO_ADS_PRODUCT_ID);
		Play.cmd("press InGameUIMgr.on_btn_no_ads");
		Assert.True(game.is_ad_clear);
		Assert.False(GOS_AppHelper.Instance.banner_visible);
		Assert.False(Play.get<GameObject>(ui, "no_ads_btn_").activeSelf);
	}

	[Fact]
	public void interstitials_follow_the_configs_play_counts_and_the_banner_shows_in_the_lobby()
	{
		Play.lobby();
		Assert.True(GOS_AppHelper.Instance.banner_visible);
		Play.cmd("press InGameUIMgr.on_btn_start_play", "press Tutorial_UI.on_btn_skip_yes_click", "wait 31");
		// Four rounds, each collecting its gold; one interstitial shows across them.
		for (int i = 0; i < 4; ++i) Play.cmd("press InGameUIMgr.on_btn_start_play", "wait 6", "press ResultUI.on_btn_gold_get", "wait 2");
		Assert.Equal(1, GOS_AppHelper.Instance.inter_ads_shown);
		Assert.Contains("[FA] ad_interstitial", Play.log);
	}

	[Fact]
	public void pushes_are_sent_on_pause_and_quit()
	{
		Play.lobby();
		Play.cmd("press InGameUIMgr.on_btn_spin_dlg", "wait 1", "press SpinPopup.on_spin_run", "wait 15");
		// 12 h from now, a target from 22:00 to 08:00 moved to 08:01 of its morning.
		Func<DateTime, long> in_12h = now =>
		{
			var at = now.AddHours(12);
			// For example, at 15:00 the target is 03:00 the next day, which falls inside the
			// window. AddHours(-8) gives 19:00 the day before; its Date plus a day and 8:01 gives
			// 08:01, that is 17 h 1 min or 61260 s. A target of 23:00 moves to 08:01 the next
			// morning in the same way.
			if (22 <= at.Hour || 8 > at.Hour) at = at.AddHours(-8).Date.AddDays(1).AddHours(8).AddMinutes(1);
			return (long)(at - now).TotalSeconds;
		};
		var before = DateTime.Now;
		Play.cmd("pause");
		var after = DateTime.Now;
		long sent = long.Parse(Regex.Match(Play.log, @"\[Push\] #10000 in (\d+) s").Groups[1].Value);
		// Pause is bracketed by two clock readings, so the sent delay must fall between the two
		// expected values.
		Assert.InRange(sent, Math.Min(in_12h(before), in_12h(after)), Math.Max(in_12h(before), in_12h(after)));
		Assert.Contains("[Push] #10001", Play.log);
		Play.cmd("resume");
		Assert.Contains("[Push] all cancelled", Play.log);
		Play.cmd("quit");
		// Quit sends #10000 again, so it appears twice in the log.
		Assert.Equal(2, Play.log.Split("[Push] #10000").Length - 1);
	}

	[Fact]
	public void progress_and_settings_are_kept_across_launches()
	{
		Play.lobby();
		Play.tutorial();
		// Collects the gold, closes the boat list, buys offline level 1 and mutes sound before
		// relaunching.
		Play.cmd("press ResultUI.on_btn_gold_get", "wait 10", "press BoatSelectUI.on_btn_open_ui", "press UpgradeContentsUI.on_btn_tab 3", "press UpgradeContentsUI.on_btn_contents_lv_up",
			"press SettingDlg.show_dlg", "press SettingDlg.on_btn_sound_opt false", "press SettingDlg.hide_dlg");
		long gold = user.gold;
		Play.launch(true);
		Assert.Equal(gold, user.gold);
		Assert.Equal(1, user.level);
		Assert.Equal(1, user.offline_lv);
		Assert.Equal(2, game.select_skin);
		Assert.True(game.is_sound_off);
		Assert.Equal(1, game.tutorial_play_cnt);
		// The 1311 best from the tutorial still shows after the relaunch.
		Assert.Contains("top_/txt_best_dist_: 1311M", Play.screen);
		Assert.Contains("top_/txt_gold_: " + Util.GetDisplayGoldBeginM(gold), Play.screen);
	}

	[Fact]
	public void the_hidden_cheat_panel_still_answers_its_handlers()
	{
		Play.lobby();
		Assert.False(ui.cheat.gameObject.activeSelf);
		// A build with the panel shown: the handlers as its buttons call them.
		ui.cheat.gameObject.SetActive(true);
		Play.cmd("press CheatUI.on_btn_cheat_open", "press CheatUI.on_btn_gold_add 5000", "press CheatUI.on_btn_level_up 2");
		Assert.Equal(5000, user.gold);
		Assert.Equal(2, user.level);
		// Reaching level 2 through the cheat also gives skin 3.
		Assert.True(game.is_owned_skin_id(3));
		user.speed_lv = 2;
		user.best_dist = 1311;
		// Speed goes from 2 down to 1, the best score is cleared and language 23 is picked.
		Play.cmd("press CheatUI.on_btn_speed_down", "press CheatUI.on_btn_best_score_del", "press CheatUI.on_btn_language_select 23");
		Assert.Equal(1, user.speed_lv);
		Assert.Equal(8.6f, user.speed_accel_);
		Assert.Equal(0f, user.best_dist);
		// Up to the level table's row count (25 rows), and no further.
		Play.cmd("press CheatUI.on_btn_level_up 23", "press CheatUI.on_btn_level_up 1");
		Assert.Equal(25, user.level);
		Assert.Equal(23, game.langage);
		Assert.Contains("btn_start_/label: 시작", Play.screen);

		// Each random special boat press gives the boat it rolls, also while the last one is shown.
		UnityEngine.Random.InitState(6);
		// Seed 6 makes the two presses roll two different boats, both recorded in boat_rewards_.
		Play.cmd("press CheatUI.on_btn_get_random_special_boat", "press CheatUI.on_btn_get_random_special_boat");
		var rolled = Play.get<List<int>>(ui.cheat, "boat_rewards_");
		Assert.Equal(2, rolled.Distinct().Count());
		Assert.All(rolled, id => Assert.True(game.is_owned_skin_id(id)));
	}
}
