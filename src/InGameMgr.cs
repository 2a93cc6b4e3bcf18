/*
 * Runs the boat game's in-game scene as a state machine and handles what happens when the app
 * pauses, resumes or quits. Awake publishes the instance and creates the data manager. Start
 * pre-caches assets, builds the boat, its water bottom and effects, then enters kLoading. From
 * then on Update dispatches each frame to the update method for game_state_, and change_state runs
 * the matching entry handler before storing the new state. This class only moves itself out of
 * kLoading, kStart and kResetPlay (and into kPlay through tutorial); the other transitions are
 * left to callers of the public change_state. On pause or quit it stores an exit time and
 * schedules local reminders. On load or resume a coroutine turns the time away into offline gold
 * once the game reaches kReady, while results feed level-ups, skin unlocks, achievements,
 * leaderboards and analytics counters kept in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using DG.Tweening;

public class InGameMgr : MonoBehaviour {
    /// <summary>
    /// Static handle set in Awake; nothing here resets it, so it keeps pointing at the last
    /// InGameMgr awakened.
    /// </summary>
    public static InGameMgr inst_ = null;

    /// <summary>
    /// Created in cache_boat by adding BoatController to the instantiated boat, so set_boat_skin,
    /// cache_effect and the state handlers all depend on cache_boat having run first.
    /// </summary>
    private BoatController boat_;
    /// <summary>
    /// Taken from the instantiated bottom prefab in cache_boat; set_water_bounce_event forwards to
    /// it.
    /// </summary>
    private BoatButtom water_buttom_;
    /// <summary>
    /// Assigned in the Inspector rather than in code; cache_load gives it every road prefab name,
    /// and the loading, ready, result and reset handlers drive it.
    /// </summary>
    [SerializeField]
    private RoadManager road_mgr_;

    /// <summary>
    /// Added as a component in Awake; vivrate() uses it unless the saved setting turns vibration
    /// off.
    /// </summary>
    private NativeVivrate vivrate_;

    // Game State
    private eGameState game_state_ = eGameState.kError;
    /// <summary>
    /// Raised by one in each on_change_state_reset_play; update_ready needs it above 0 before the
    /// forced upgrade prompt, and it feeds the interstitial condition.
    /// </summary>
    private int game_play_cnt_ = 0;

    /// <summary>
    /// Wins since the last random ad upgrade offer: on_change_state_result adds one per kResultWin,
    /// and on_change_state_ready resets it to 0 once it reaches Setup.inst_.ADS_UPGRADE_PLAY_CNT.
    /// </summary>
    private int full_complete_cnt_ = 0;

    /// <summary>
    /// While true, update_reset_play skips the interstitial, then clears the flag so it covers a
    /// single reset.
    /// </summary>
    private bool is_double_reward_ = false;
    private bool is_banner_ad_show_ = false;
    /// <summary>
    /// Set by on_change_state_reset_play when skins were added; update_reset_play requires it
    /// before offering the review dialog.
    /// </summary>
    private bool is_levelup_ = false;

    /// <summary>
    /// Fixed notification ids, one for the general reminder and one for the spin cooldown reminder,
    /// so each kind is scheduled under its own id.
    /// </summary>
    private const int LOCAL_PUSH_ID = 10000;
    private const int LOCAL_SPIN_PUSH_ID = 10001;
    
    /// <summary>
    /// Ids into the localized string table read through JsonDataMgr.get_localize_str; both
    /// reminders share the title.
    /// </summary>
    private const int PUSH_TITLE_ID = 10000073;
    private const int PUSH_MSG_ID = 10000074;

    private const int PUSH_SPIN_MSG_ID = 10000095;
    
    /// <summary>
    /// Compared with DateTime.Hour, so the quiet span runs from 22:00 through 07:59.
    /// </summary>
    private const int PUSH_NIGHT_START = 22; // 야간 푸시 금지 시작 시간 (푸시의경우,22시)
    private const int PUSH_NIGHT_END = 8;    // 야간 푸시 금지 종료 시간 (푸시의경우,08시)

    /// <summary>
    /// Skin ids unlocked by try_level_up during a result; on_change_state_reset_play hands the list
    /// by ref to level_produce_.skin_add_event and marks a level-up when it is non-empty.
    /// </summary>
    private List<int> lv_up_added_skins_ = new List<int>();

    /// <summary>
    /// Handle of the running check_offline_gold_reward so pause and quit can stop it; the coroutine
    /// sets it back to null when it finishes.
    /// </summary>
    private Coroutine offline_gold_check_run_ = null;

    // Object Load
    const string JUMP_BOARD = @"Prefab/jump_board";
    /// <summary>
    /// Prefab paths cached and instantiated exactly once, in cache_boat and cache_load.
    /// </summary>
    const string BOAT = @"Prefab/boat/boat_root";
    const string BOAT_DESTROY = @"Prefab/boat/boat_destroy";
    const string BOAT_BUTTOM = @"Prefab/boat_buttom";
    const string BALANCE_GUIDE = @"Prefab/balance_guide";
    
    // Atlas
    const string BOAT_SKIN_ATLAS = @"Atlas/atlas_boat_icon";
    /// <summary>
    /// Both atlases are pre-cached before any object is built in pre_cache_objects.
    /// </summary>
    const string BOAT_LOBBY_UI_ATLAS = @"Atlases/Spin_Addimg";

    
    /// <summary>
    /// Runs before Start, so inst_ and the JsonDataMgr instance exist by the time Start reads skin,
    /// road and user data.
    /// </summary>
    void Awake()
    {
        inst_ = this;

        vivrate_ = gameObject.AddComponent<NativeVivrate>();
        JsonDataMgr.create_instance();
    }

    // Use this for initialization
    void Start()
    {
        // Makes in_game the active scene, so objects instantiated afterwards are placed in it; the
        // scene must already be loaded under that name.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(@"in_game"));

        SoundManager.create_instance();

        // Must come before change_state(kLoading), whose handler resets the boat and camera built
        // here.
        pre_cache_objects();

        // Only the loading entry handler runs now; the first Update then moves straight on to
        // kReady.
        change_state(eGameState.kLoading);
    }

    public void set_water_bounce_event(float _ratio) { water_buttom_.on_water_bounce_event(_ratio); }
    /// <summary>
    /// Does nothing when the saved game settings turn vibration off.
    /// </summary>
    public void vivrate() {
        if (JsonDataMgr.inst_.game_.is_vivarate_off) {
            return;
        }
        
        vivrate_.Vibrate(1000);
    }

    /// <summary>
    /// Picks the skin to show and applies its data to boat_. The lookup fills prefab path, size,
    /// collider z, animation y and height offset by ref. If the lookup fails, only an error is
    /// logged, and set_boat still runs with the defaults declared here (zero vector, zeros, empty
    /// path). Called on each entry to kReady.
    /// </summary>
    void set_boat_skin()
    {
        // Set Boat
        Vector2 size = Vector2.zero;
        float col_z_pos = 0;
        float height_offset = 0;
        float ani_y_pos = 0;
        string prefab_path = string.Empty;

        int skin_id = JsonDataMgr.inst_.game_.select_skin;

        // A negative select_skin means random: for example -1 draws a new id on every entry to
        // kReady, so the boat can change between rounds.
        if (0 > skin_id) {
            skin_id = JsonDataMgr.inst_.game_.get_random_skin_id();
        }

        if (!JsonDataMgr.inst_.get_boat_skin_data(skin_id, ref prefab_path, ref size, ref col_z_pos, ref ani_y_pos, ref height_offset)) {
            Debug.LogErrorFormat("Boat Skin Not Found! - {0}", skin_id);
        }

        boat_.set_boat(skin_id, prefab_path, size, col_z_pos, ani_y_pos, height_offset);
    }    

    public RoadManager road_mgr {
        get { return road_mgr_; }
    }

    public BoatController boat {
        get { return boat_; }
    }

    public eGameState game_state {
        get { return game_state_; }
    }

    /// <summary>
    /// Write-only; the value lasts until the next update_reset_play clears it.
    /// </summary>
    public bool set_double_reward {
        set { is_double_reward_ = value; }
    }

    public int full_complete_cnt {
        get { return full_complete_cnt_; }
        set { full_complete_cnt_ = value; }
    }

    public int game_play_cnt {
        get { return game_play_cnt_; }
    }

    /// <summary>
    /// On resume, the reminders scheduled at pause are cancelled and offline gold is checked. On
    /// pause, any check still waiting for Ready is stopped; the exit_time it has not paid yet is
    /// kept for the next check, and only an exit already paid is written anew.
    /// </summary>
    private void OnApplicationPause(bool _pause) {
        if (!_pause) {
            GOS_AppHelper.Instance.LocalPushCalcelAll();
            offline_gold_check_run_ = StartCoroutine(check_offline_gold_reward());
        } else {

            if (null != offline_gold_check_run_) {
                StopCoroutine(offline_gold_check_run_);
                offline_gold_check_run_ = null;
            }

            send_local_push();
            send_spin_cool_push();

            // DateTime.Now.ToString uses the current culture's format, which DateTime.Parse in
            // check_offline_gold_reward reads back under that same culture.
            if (!PlayerPrefs.HasKey(@"exit_time")) {
                PlayerPrefs.SetString(@"exit_time", DateTime.Now.ToString());
            }
            // Flushes the exit time and the scheduled state to disk now rather than waiting for a
            // later save.
            PlayerPrefs.Save();

            // Only a round in kPlay gets the pause dialog; kInputEnd and every other state are
            // left as they are.
            if (eGameState.kPlay == game_state_) {
                InGameUIMgr.inst_.pause_dlg.show_dlg();
            }
            Util.AppLog("App_Pause","", "");
        }
    }
    /// <summary>
    /// Same steps as a pause, without the dialog. It stops a waiting offline check, schedules both
    /// reminders, and keeps or writes exit_time so the next launch can pay offline gold for the
    /// time away.
    /// </summary>
    private void OnApplicationQuit() {
        if (null != offline_gold_check_run_) {
            StopCoroutine(offline_gold_check_run_);
            offline_gold_check_run_ = null;
        }

        send_local_push();
        send_spin_cool_push();        
        Util.AppLog("App_Close","","");

        if (!PlayerPrefs.HasKey(@"exit_time")) {
            PlayerPrefs.SetString(@"exit_time", DateTime.Now.ToString());
        }
        PlayerPrefs.Save();

        Debug.Log(@"Offline App Quit");
    }

    /// <summary>
    /// Schedules the general reminder 12 hours (43200 s) ahead, shifted out of night hours by
    /// get_next_push_seconds. PUSH_NOTI defaults to 1, so reminders stay on until the key is stored
    /// as 0 or less.
    /// </summary>
    private void send_local_push() {
        if (0 >= PlayerPrefs.GetInt(@"PUSH_NOTI", 1)) {
            return;
        }

        long next_second = get_next_push_seconds(60*60*12);

        int push_id = LOCAL_PUSH_ID;
        string msg_str = JsonDataMgr.inst_.get_localize_str(PUSH_MSG_ID, string.Empty);
        string title_str = JsonDataMgr.inst_.get_localize_str(PUSH_TITLE_ID, string.Empty);
        GOS_AppHelper.Instance.LocalPushSend(next_second, push_id, msg_str, title_str);

        Debug.LogFormat("SendPush After: {0} sec, id:{1}, title:{2}, msg:{3}", next_second, push_id, title_str, msg_str);
    }

    /// <summary>
    /// Schedules a reminder for when the spin cooldown ends. SPIN_COOL holds the cooldown start in
    /// SpinPopup.TIME_FORMAT, and the wait is SPIN_COOL_TIME seconds minus the time passed since
    /// then. Example: a 3600 s cooldown started 1000 s ago gives 2600 s before the night shift.
    /// Nothing is scheduled when the key is missing or empty, or when the cooldown has already run
    /// out.
    /// </summary>
    private void send_spin_cool_push() {
        if (0 >= PlayerPrefs.GetInt(@"PUSH_NOTI", 1)) {
            return;
        }

        string str_time = PlayerPrefs.GetString(@"SPIN_COOL", string.Empty);

        if (string.IsNullOrEmpty(str_time)) {
            return;
        }

        // ParseExact throws when the stored text does not match the format, which ends this call
        // before any push is sent.
        var cool_time = System.DateTime.ParseExact(str_time, SpinPopup.TIME_FORMAT, JsonDataMgr.KR_Format_);
        var pass_time = new System.TimeSpan(0, 0, SpinPopup.SPIN_COOL_TIME);
        // Built from the tick difference, so a clock set earlier than the stored start gives a
        // negative span and a longer wait.
        var cur_pass_time = new System.TimeSpan(System.DateTime.Now.Ticks - cool_time.Ticks);

        long next_second = (long)(pass_time - cur_pass_time).TotalSeconds;

        if (0 >= next_second) {
            return;
        }

        next_second = get_next_push_seconds(next_second);

        int push_id = LOCAL_SPIN_PUSH_ID;
        string msg_str = JsonDataMgr.inst_.get_localize_str(PUSH_SPIN_MSG_ID, string.Empty);
        string title_str = JsonDataMgr.inst_.get_localize_str(PUSH_TITLE_ID, string.Empty);
        GOS_AppHelper.Instance.LocalPushSend(next_second, push_id, msg_str, title_str);

        Debug.LogFormat("Spin Push After: {0} sec, id:{1}, title:{2}, msg:{3}", next_second, push_id, title_str, msg_str);
    }

    /// <summary>
    /// Returns a delay in seconds from now, moved out of night hours. If the target hour is from
    /// PUSH_NIGHT_START or below PUSH_NIGHT_END, the target becomes 08:01 of the morning that ends
    /// its night: the same day before 08:00, the next day from 22:00. Example: at 15:00 a 12 h delay
    /// lands on 03:00, so the push goes to 08:01 that day, 61260 s away instead of 43200. Going back
    /// PUSH_NIGHT_END hours puts the whole night on the date it starts, whose next day is its morning.
    /// </summary>
    private long get_next_push_seconds(long _check_total_sec) {
        System.DateTime now = DateTime.Now;
        System.DateTime next_day = now.AddSeconds(_check_total_sec);

        if (PUSH_NIGHT_START <= next_day.Hour || PUSH_NIGHT_END > next_day.Hour) {
            // Example at 23:30: going back 8 h gives 15:30 of the same date, that date at 08:01 is
            // the morning before, and adding a day gives 08:01 tomorrow. At 03:00: going back
            // gives 19:00 of the day before, and adding a day to its 08:01 gives 08:01 today.
            next_day = next_day.AddHours(-PUSH_NIGHT_END).Date.AddHours(PUSH_NIGHT_END).AddMinutes(1);
            next_day = next_day.AddDays(1);
        }

        // Truncated to whole seconds; the 08:01 target sits 60 s past the end of the quiet hours.
        long next_second = (long)(next_day - now).TotalSeconds;
        return next_second;
    }

    /// <summary>
    /// Turns the stored exit_time into gold through Formula.offline_gold with the user's
    /// offline_gold_ value, then waits frame by frame until the game is in kReady before showing
    /// the reward. Only amounts above 20 wait and are shown; smaller amounts skip the wait and just
    /// clear the key. Started both from on_change_state_loading and on resume.
    /// </summary>
    private IEnumerator check_offline_gold_reward()
    {
        string str_time = PlayerPrefs.GetString(@"exit_time", string.Empty);

        if (!string.IsNullOrEmpty(str_time))
        {
            // Parsed with the current culture, matching the ToString used when the key was written
            // on pause or quit.
            DateTime last_time = DateTime.Parse(str_time);

            int gold = Formula.offline_gold(last_time.Ticks, JsonDataMgr.inst_.user_.offline_gold_);
            
            Debug.LogFormat("Offline - Last:{0} Gold:{1}", last_time, gold);


            // Polls once per frame. With 20 gold or less the loop never runs; otherwise, during
            // loading or a round, the reward is held until kReady.
            while (eGameState.kReady != game_state_ && 20 < gold) {
                yield return null;
            }

            // The key is removed once the reward is due, so each exit is paid only once; a pause
            // that stops the wait above leaves it to the check started on resume.
            PlayerPrefs.DeleteKey(@"exit_time");
            PlayerPrefs.Save();

            if (20 < gold) {
                InGameUIMgr.inst_.show_offline_reward(gold);
            }
        }

        // Cleared here so that a later pause or quit does not try to stop a coroutine that has
        // already finished.
        offline_gold_check_run_ = null;

        yield return null;
    }



    //--------------------------------------------
    void pre_cache_objects() {

        // Order matters: cache_effect parents particles to boat_ and needs the boat built by
        // cache_boat before it.
        ObjectMgr.inst_.precache_atlas(BOAT_SKIN_ATLAS);
        ObjectMgr.inst_.precache_atlas(BOAT_LOBBY_UI_ATLAS);

        cache_boat();
        cache_load();
        cache_effect();

        create_boat_skin_items();

        SoundData.preacache_sound();

    }

    /// <summary>
    /// Registers the boat prefabs and builds one boat, one water bottom, the destroy object and the
    /// balance guide. It links them so the camera and the water bottom follow the boat transform. A
    /// pointer-down entry on ObjectMgr's tap_event_ routes taps to boat_.on_boat_touch(false).
    /// </summary>
    void cache_boat()
    {
        // Boat & Buttom
        ObjectMgr.inst_.cache_object(BOAT);
        ObjectMgr.inst_.cache_object(BOAT_BUTTOM);
        ObjectMgr.inst_.cache_object(BOAT_DESTROY);
        ObjectMgr.inst_.cache_object(BALANCE_GUIDE);

        var boat_obj = ObjectMgr.inst_.instantiate_obj(null, BOAT);
        var boat_buttom_obj = ObjectMgr.inst_.instantiate_obj(null, BOAT_BUTTOM);
        // Boat Destroy
        ObjectMgr.inst_.boat_destroy_ = ObjectMgr.inst_.instantiate_obj(null, BOAT_DESTROY);
        // Boat Balance Guid
        ObjectMgr.inst_.balance_guide_ = ObjectMgr.inst_.instantiate_obj(null, BALANCE_GUIDE).GetComponent<BalanceGuide>();

        boat_obj.transform.localPosition = Vector3.up;
        boat_obj.SetActive(true);
        boat_buttom_obj.SetActive(true);

        // Camera Frame Setting
        ObjectMgr.inst_.cam_script_.set_boat(boat_obj.transform);

        // Boat Script
        boat_ = boat_obj.AddComponent<BoatController>();
        water_buttom_ = boat_buttom_obj.GetComponent<BoatButtom>();
        water_buttom_.set_boat(boat_obj.transform);

        EventTrigger.Entry event_entry = new EventTrigger.Entry();
        event_entry.eventID = EventTriggerType.PointerDown;
        // The lambda reads boat_ when the pointer goes down, not when it is added, so it uses
        // whatever BoatController the field holds at that moment.
        event_entry.callback.AddListener((data) => { boat_.on_boat_touch(false); });
        ObjectMgr.inst_.tap_event_.triggers.Add(event_entry);
    }

    /// <summary>
    /// Caches every road prefab named in the road table and gives the same names to road_mgr_ in
    /// table order, then builds the single jump board and caches the distance marker prefab.
    /// </summary>
    void cache_load()
    {
        // Road
        for (int i = 0, max = JsonDataMgr.inst_.road_.JsonData_.Count; i < max; ++i) {
            ObjectMgr.inst_.cache_object(JsonDataMgr.inst_.road_.Getprefab(i));
            road_mgr_.add_road_prefab_name(JsonDataMgr.inst_.road_.Getprefab(i));
        }

        // Jump Object
        ObjectMgr.inst_.cache_object(JUMP_BOARD);
        var jump_board = ObjectMgr.inst_.instantiate_obj(null, JUMP_BOARD);
        ObjectMgr.inst_.jump_board_ = jump_board.GetComponent<JumpBoardData>();

        // Dist Marker
        ObjectMgr.inst_.cache_object(Def.DIST_MARKER);
    }

    /// <summary>
    /// Caches the effect prefabs, builds the level-up effect under road_mgr_ and the win effect
    /// under the UI camera, and attaches four particle objects to boat_. Needs cache_boat to have
    /// run and InGameUIMgr.inst_ to exist.
    /// </summary>
    void cache_effect()
    {
        // Boat Info Effect
        ObjectMgr.inst_.cache_object(Def.BOAT_EFF_1);
        ObjectMgr.inst_.cache_object(Def.BOOST_EFF_1);
        ObjectMgr.inst_.cache_object(Def.BOOST_EFF_2);
        ObjectMgr.inst_.cache_object(Def.BOOST_EFF_3);
        ObjectMgr.inst_.cache_object(Def.COIN_EFF_1_UI);
        ObjectMgr.inst_.cache_object(Def.COIN_EFF_2);
        ObjectMgr.inst_.cache_object(Def.BOAT_UPGRADE);
        ObjectMgr.inst_.cache_object(Def.LANDING_EFFECT);
        
        // Level Up
        ObjectMgr.inst_.cache_object(Def.SKIN_ADD_EFF);
        var level_up_effect = ObjectMgr.inst_.instantiate_obj(road_mgr_.transform, Def.SKIN_ADD_EFF);
        level_up_effect.transform.localPosition = Vector3.zero;
        ObjectMgr.inst_.level_produce_ = level_up_effect.GetComponent<LevelProduce>();

        // Boss Win Effect
        ObjectMgr.inst_.cache_object(Def.GAME_WIN_EFFECT);
        ObjectMgr.inst_.win_effect_ = ObjectMgr.inst_.instantiate_obj(InGameUIMgr.inst_.ui_cam, Def.GAME_WIN_EFFECT);
        ObjectMgr.inst_.win_effect_.transform.localPosition = Vector3.zero;

        // Water Particle
        var i_part1 = ObjectMgr.inst_.instantiate_obj(boat_.transform, Def.BOAT_EFF_1);
        var i_part2 = ObjectMgr.inst_.instantiate_obj(boat_.transform, Def.BOOST_EFF_1);
        var i_part3 = ObjectMgr.inst_.instantiate_obj(boat_.transform, Def.BOOST_EFF_2);
        var i_part4 = ObjectMgr.inst_.instantiate_obj(boat_.transform, Def.BOOST_EFF_3);

        // Attach Boat
        boat_.attach_effects(i_part1, i_part2, i_part3, i_part4);
    }

    /// <summary>
    /// The skin list is built once at start; try_level_up later unlocks entries in it through
    /// on_unlock_skin.
    /// </summary>
    void create_boat_skin_items()
    {
        InGameUIMgr.inst_.boat_selector.initialize_skin_list();
    }



    //--------------------------------------------
    // Update is called once per frame
    void Update() {
        // kError (the starting value) and any unlisted state do nothing. Both result states share
        // update_result, which is empty, so the game stays in a result until change_state is
        // called from outside.
        switch (game_state_)
        {
            case eGameState.kLoading:       update_loading();       break;
            case eGameState.kReady:         update_ready();         break;
            case eGameState.kStart:         update_start();         break;
            case eGameState.kPlay:          update_play();          break;
            case eGameState.kInputEnd:      update_input_end();     break;
            case eGameState.kResultWin:
            case eGameState.kResultLose:    update_result();        break;
            case eGameState.kResetPlay:     update_reset_play();    break;
            default:break;
        }
    }

    /// <summary>
    /// Runs the entry handler while game_state_ still holds the old state, then stores _state; a
    /// state with no case is stored without a handler. None of the handlers here call change_state
    /// themselves, so the final assignment overwrites nothing.
    /// </summary>
    public void change_state(eGameState _state)
    {
        switch (_state)
        {
            case eGameState.kLoading:       on_change_state_loading();          break;
            case eGameState.kReady:         on_change_state_ready();            break;
            case eGameState.kStart:         on_change_state_start();            break;
            case eGameState.kPlay:          on_change_state_play();             break;
            case eGameState.kInputEnd:      on_change_state_input_end();        break;
            case eGameState.kResultWin:     
            case eGameState.kResultLose:    on_change_state_result(_state);     break;
            case eGameState.kResetPlay:     on_change_state_reset_play();       break;
            default:break;
        }
        // Written last, so update_ready and the offline gold wait see the new state only after its
        // handler has finished.
        game_state_ = _state;
    }

    /// <summary>
    /// Lasts one frame: it switches to kReady first, then unloads the logo scene if it is still
    /// loaded, adjusts the top UI for cleared ads and sends the launch analytics.
    /// </summary>
    void update_loading()
    {
        change_state(eGameState.kReady);

        if (SceneManager.GetSceneByName(@"logo_intro").isLoaded) {
            SceneManager.UnloadSceneAsync(@"logo_intro");
        }


        if (JsonDataMgr.inst_.game_.is_ad_clear) {
            InGameUIMgr.inst_.up_contents.set_ad_clear_pos(true);
        }

        update_loading_check_event_track();
    }

    /// <summary>
    /// Limits the forced-upgrade check in update_ready to once every 0.5 s of real time.
    /// </summary>
    float next_tutorial_check_time_ = 0.0f;
    /// <summary>
    /// Static, so it survives scene reloads, and check_first_run_once runs once per app session
    /// rather than once per scene.
    /// </summary>
    static bool is_run_first_once_ = false;

    void update_ready()
    {
        if (Time.realtimeSinceStartup > next_tutorial_check_time_) {
            next_tutorial_check_time_ = Time.realtimeSinceStartup + 0.5f;

            // The prompt needs booster level 0, neither the skin selector nor the upgrade UI open,
            // at least one finished reset, and more gold than the first booster cost.
            if ((0 >= JsonDataMgr.inst_.user_.boost_lv) && (!InGameUIMgr.inst_.boat_selector.is_opened) && (!InGameUIMgr.inst_.force_upgrade_ui.is_open) && (0 < game_play_cnt)
                && JsonDataMgr.inst_.lv_boost_.Getgold_cost(0) < JsonDataMgr.inst_.user_.gold)
            {
                InGameUIMgr.inst_.show_force_upgrade();
            }
        }
    }

    /// <summary>
    /// kStart lasts one frame; the next Update moves to kPlay.
    /// </summary>
    void update_start()
    {
        change_state(eGameState.kPlay);
    }

    void update_play()
    {
        boat_.on_update_play();
        // A best_dist of 0 means no record yet, so the first run never shows the new-record mark;
        // after that it shows as soon as total_move passes the stored best.
        if (0 != JsonDataMgr.inst_.user_.best_dist && JsonDataMgr.inst_.user_.best_dist < boat_.total_move) {
            InGameUIMgr.inst_.show_new_record(true);
        }
    }
    void update_input_end()
    {
        boat_.on_update_input_end();
        if (0 != JsonDataMgr.inst_.user_.best_dist && JsonDataMgr.inst_.user_.best_dist < boat_.total_move) {
            InGameUIMgr.inst_.show_new_record(true);
        }
    }

    void update_result()
    {
    }


    //--------------------------------------
    void on_change_state_loading()
    {
        // Resets camera, boat and road, places a marker at the stored best distance when there is
        // one, and starts the offline gold check, which then waits for kReady.
        InGameUIMgr.inst_.on_loading_state();
        SoundManager.s_Inst.SetMute(JsonDataMgr.inst_.game_.is_sound_off);

        // Reset Road Manager
        ObjectMgr.inst_.cam_script_.reset_game();
        boat_.reset_game();

        float best_dist = JsonDataMgr.inst_.user_.best_dist;
        if (0 < best_dist) {
            road_mgr_.add_result_dist_marker(best_dist, best_dist, true);
        }

        road_mgr_.on_load_game();

        // Stored so a pause during the wait can stop this run.
        offline_gold_check_run_ = StartCoroutine(check_offline_gold_reward());
    }

    /// <summary>
    /// Entered after loading and after each reset. It reapplies the boat skin, offers a random ad
    /// upgrade after enough wins, and shows the banner when ads are not cleared. It starts lobby
    /// music only if no BGM is set, trims road markers and releases unused assets. On the first
    /// entry in a session it also runs check_first_run_once.
    /// </summary>
    void on_change_state_ready()
    {
        InGameUIMgr.inst_.on_ready_state();
        set_boat_skin();

        // Example: with ADS_UPGRADE_PLAY_CNT of 3, the third win makes full_complete_cnt_ 3, so
        // the next kReady shows the offer and resets the count to 0.
        if (Setup.inst_.ADS_UPGRADE_PLAY_CNT <= full_complete_cnt_) {
            InGameUIMgr.inst_.up_contents.set_random_ads_upgrdade();
            full_complete_cnt_ = 0;
        }

        // Ad Banner Load
        if (!JsonDataMgr.inst_.game_.is_ad_clear && GOS_AppHelper.Instance.isBannerLoaded && !is_banner_ad_show_) {
            GOS_AppHelper.Instance.SetVisibleBannerAds(true);
        }

        if (string.IsNullOrEmpty(SoundManager.s_Inst._CurrBGM)) {
            SoundManager.s_Inst.PlayBGM("Sound/Lobby_Seaside", true);
        }

        // Marker Remove Check
        road_mgr_.try_remove_marker();

        InGameUIMgr.inst_.set_no_ads_clear(JsonDataMgr.inst_.game_.is_ad_clear);

        // Resources.UnloadUnusedAssets works asynchronously and is started on every entry to
        // kReady.
        Resources.UnloadUnusedAssets();

        if (!is_run_first_once_) {
            check_first_run_once();
        }
    }


    /// <summary>
    /// Starts a round with the tutorial flag, then sets game_state_ to kPlay directly, so
    /// on_change_state_play is not run on this path.
    /// </summary>
    public void tutorial()
    {
        on_change_state_start(true);
        game_state_ = eGameState.kPlay;
    }

    /// <summary>
    /// on_change_state_result parses game_enter_time_ back with the same pattern to get the play
    /// time, so both places must keep yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public string game_enter_time_ = string.Empty;
    public string game_enter_type_ = string.Empty;
    /// <summary>
    /// Starts a round: tutorial check, UI and boat start, and the start sound. It then logs the
    /// entry and raises the stored play count by one. Example: the fifth start makes TRACK_PLAY_CNT
    /// 5 and sends play5; counts between milestones send no extra event.
    /// </summary>
    void on_change_state_start(bool _is_tutorial = false)
    {
        Tutorial.check_tutorial(_is_tutorial);

        InGameUIMgr.inst_.on_start_state();
        boat_.on_start_game();

        SoundManager.s_Inst.PlayEffectAttach(this.transform, "Sound/Start", false, 0.6f);

        game_enter_time_ = System.DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss");
        // Read after check_tutorial, so the type is Tutorial whenever that call leaves an instance
        // in place.
        game_enter_type_ = (null != Tutorial.inst_) ? (@"Tutorial") : (@"Start");

        Util.AppLog("game_enter", 
                "Boat", boat_.skin_id, 
                "Level", JsonDataMgr.inst_.user_.level + 1, 
                "enter_type", game_enter_type_, 
                "enter_time", game_enter_time_);
        Debug.LogFormat(@"game_enter - enter_time:{0}", game_enter_time_);

        int play_count = PlayerPrefs.GetInt(Def.TRACK_PLAY_CNT, 0);

        play_count++;

        PlayerPrefs.SetInt(Def.TRACK_PLAY_CNT, play_count);

        // The count defaults to 0 and was just raised, so this fires only on the first start ever
        // recorded.
        if (1 >= play_count)
        {
            string event_name = @"first_game";
            Dictionary<string, string> event_values = new Dictionary<string, string>();
            event_values.Add(@"game_enter", play_count.ToString());
            AppsFlyer.trackRichEvent(event_name, event_values);
        }

        // Milestones every 10 starts up to 100, then at 200 and 300; any other count matches no
        // case.
        switch (play_count)
        {
            case 5:
                {
                    string event_name = @"play5";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 10:
                {
                    string event_name = @"play10";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 20:
                {
                    string event_name = @"play20";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 30:
                {
                    string event_name = @"play30";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 40:
                {
                    string event_name = @"play40";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 50:
                {
                    string event_name = @"play50";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 60:
                {
                    string event_name = @"play60";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 70:
                {
                    string event_name = @"play70";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 80:
                {
                    string event_name = @"play80";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 90:
                {
                    string event_name = @"play90";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 100:
                {
                    string event_name = @"play100";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 200:
                {
                    string event_name = @"play200";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
            case 300:
                {
                    string event_name = @"play300";
                    Dictionary<string, string> event_values = new Dictionary<string, string>();
                    event_values.Add(@"game_enter", play_count.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_values);
                }
                break;
        }
    }
    void on_change_state_play()
    {
        boat_.on_play_state();
    }
    void on_change_state_input_end()
    {
    }
    /// <summary>
    /// Records a round's end: counts wins and shows the result UI. When total_move beats the stored
    /// best, it saves the new best, levels up, and posts the leaderboard score and distance
    /// achievements. The marker, play-time log and first-clear event follow for every result.
    /// </summary>
    void on_change_state_result(eGameState _state)
    {
        if (eGameState.kResultWin == _state) {
            full_complete_cnt++;
        }

        InGameUIMgr.inst_.on_result_state(boat_.total_move, false);
        bool is_best = false;

        // Strictly greater, so matching the best is not a record, and try_level_up runs only on a
        // new best.
        if (JsonDataMgr.inst_.user_.best_dist < boat_.total_move) {
            JsonDataMgr.inst_.user_.best_dist = boat_.total_move;
            is_best = true;

            // Level Process
            try_level_up();

            // Leader Boards
            update_leader_boards(JsonDataMgr.inst_.user_.best_dist);
            check_dist_achievements(JsonDataMgr.inst_.user_.best_dist);
        }

        // Marks this run with the camera's current z and total_move, passing on whether it set a
        // new best.
        road_mgr_.add_result_dist_marker(ObjectMgr.inst_.cam_pos.z, boat_.total_move, is_best);

        // Parsed with the pattern used to write it in on_change_state_start; play_dt spans from
        // the round's start to now.
        DateTime start_dt = DateTime.ParseExact(game_enter_time_, @"yyyy-MM-dd HH:mm:ss", JsonDataMgr.KR_Format_);
        TimeSpan play_dt = DateTime.Now - start_dt;

        Util.AppLog("game_clear",
                "Result", (eGameState.kResultWin == _state) ? "Y" : "N",
                "enter_type", game_enter_type_,
                "Level", JsonDataMgr.inst_.user_.level + 1,
                "Level_Dist", (int)boat_.total_move,
                "Best", is_best ? "Y" : "N",
                "Speed", JsonDataMgr.inst_.user_.speed_lv,
                "Booster", JsonDataMgr.inst_.user_.boost_lv,
                "Bounciness", JsonDataMgr.inst_.user_.bounce_lv,
                "Offline_rewards", JsonDataMgr.inst_.user_.offline_lv,
                "cur_playtime_dt", (int)play_dt.TotalSeconds,
                "enter_time", game_enter_time_);
        Debug.LogFormat(@"game_clear - enter_time:{0} cur_playtime_dt:{1}", game_enter_time_, (int)play_dt.TotalSeconds);

        // TRACK_PLAY_CNT was raised at start, so a value of 1 here means this result ends the
        // first round ever started.
        if (1 >= PlayerPrefs.GetInt(Def.TRACK_PLAY_CNT, 0))
        {
            string event_name = @"first_clear";
            Dictionary<string, string> event_values = new Dictionary<string, string>();
            event_values.Add(@"game_clear", (eGameState.kResultWin == _state) ? "Y" : "N");
            AppsFlyer.trackRichEvent(event_name, event_values);
        }
    }

    /// <summary>
    /// Clears the result, resets camera, boat and road, hides the jump board and counts the replay.
    /// If level-ups added skins, the ready UI and the skin-add effect play, boat selection opens,
    /// and is_levelup_ marks this reset for update_reset_play.
    /// </summary>
    void on_change_state_reset_play()
    {
        InGameUIMgr.inst_.on_clear_game_result();

        ObjectMgr.inst_.cam_script_.reset_game();
        boat_.reset_game();
        road_mgr_.on_reset_game();
        ObjectMgr.inst_.jump_board_.hide_jump_board();

        game_play_cnt_++;

        is_levelup_ = false;
        if (0 < lv_up_added_skins_.Count) {
            InGameUIMgr.inst_.on_ready_state();
            ObjectMgr.inst_.level_produce_.skin_add_event(ref lv_up_added_skins_);

            InGameUIMgr.inst_.on_boat_select_mode(true);
            is_levelup_ = true;
        }
    }

    void update_reset_play()
    {
        // Waits frame after frame while the level-up effect runs; the state stays kResetPlay until
        // it ends.
        if (ObjectMgr.inst_.level_produce_.is_levelup_produceing) {
            return;
        }

        // Either the review dialog or an interstitial, never both. The review needs no review
        // given yet and a level-up to a review level. The ad needs ads not cleared, no double
        // reward this round, an ad ready and the play-count condition.
        if (!JsonDataMgr.inst_.game_.is_review && is_levelup_ && JsonDataMgr.inst_.is_review_level(JsonDataMgr.inst_.user_.level)) {
            InGameUIMgr.inst_.review_dlg.show_dlg();
        }
        
        else if (
            !JsonDataMgr.inst_.game_.is_ad_clear &&
            !is_double_reward_ && GOS_AppHelper.Instance.isViewInterAdsAble &&
            JsonDataMgr.inst_.is_interad_condition(game_play_cnt_)
            ) {

            Util.AppLog(@"ad_interstitial");

            GOS_AppHelper.Instance.ShowInterAds();
        }

        // Cleared every time, so a double reward skips only the ad right after it.
        is_double_reward_ = false;

        change_state(eGameState.kReady);
    }

    /// <summary>
    /// Sends launch analytics once per load: first_loading on launch 1, then events by time since
    /// install. Launches 1 and 2 within 24 h get their own events. Once-only day events cover
    /// windows after 24, 48, 72, 120, 168, 336 and 720 hours, each guarded by its own PlayerPrefs
    /// flag; gaps such as 96 to 120 hours send none. Returns before the final loading_success log
    /// when no install date is stored.
    /// </summary>
    void update_loading_check_event_track()
    {
        int launch_num = PlayerPrefs.GetInt(Def.TRACK_OPEN_CNT, 0);

        if (1 == launch_num)
        {
            string event_name = @"first_loading";
            Dictionary<string, string> event_values = new Dictionary<string, string>();
            event_values.Add(@"loading_success", @"Y");
            AppsFlyer.trackRichEvent(event_name, event_values);
        }

        string str_time = PlayerPrefs.GetString(Def.TRACK_INSTALL_DATE, string.Empty);

        TimeSpan pass_time = TimeSpan.MinValue;
        if (!string.IsNullOrEmpty(str_time)) {
            var install_dt = DateTime.ParseExact(str_time, Def.TRACK_TIME_FMT, JsonDataMgr.KR_Format_);
            pass_time = DateTime.Now - install_dt;
        }
        else {
            return;
        }

        // Example: an install 30 h ago gives 1800 minutes, inside the 1441 to 2880 window, so
        // AS_D1_S1 is sent once and its flag set to 1.
        long pass_minutes = (long)pass_time.TotalMinutes;

        // The +1 puts an exact boundary, such as 1440 minutes, in the earlier window.
        if (24 * 60 + 1 > pass_minutes) {     //24시간 이내 오픈한 경우
            if (1 == launch_num)
            {
                string event_name = @"AS_24H_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
            if (2 == launch_num)
            {
                string event_name = @"AS_24H_S2";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if  (48*60 + 1 > pass_minutes && 24 * 60 < pass_minutes) {     //48시간 (24시간 ~ 48시간) 이내 오픈한 경우
            // The flag stops a repeat when the app is opened again within the same window.
            if (0 == PlayerPrefs.GetInt(@"AS_D1_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D1_S1", 1);
                string event_name = @"AS_D1_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (72*60 + 1 > pass_minutes && 48*60 < pass_minutes) {     //72시간 (48시간 ~ 72시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D2_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D2_S1", 1);
                string event_name = @"AS_D2_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (96*60 + 1 > pass_minutes && 72*60 < pass_minutes) {     //96시간 (72시간 ~ 96시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D3_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D3_S1", 1);
                string event_name = @"AS_D3_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (144*60 + 1 > pass_minutes && 120*60 < pass_minutes) {     //144시간 (120시간 ~ 144시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D5_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D5_S1", 1);
                string event_name = @"AS_D5_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (192*60 + 1 > pass_minutes && 168*60 < pass_minutes) {     //192시간 (168시간 ~ 192시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D7_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D7_S1", 1);
                string event_name = @"AS_D7_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (360*60 + 1 > pass_minutes && 336*60 < pass_minutes) {     //360시간 (336시간 ~ 360시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D14_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D14_S1", 1);
                string event_name = @"AS_D14_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }
        else if (744*60 + 1 > pass_minutes && 720*60 < pass_minutes) {     //744시간 (720시간 ~ 744시간) 이내 오픈한 경우
            if (0 == PlayerPrefs.GetInt(@"AS_D30_S1", 0)) {
                PlayerPrefs.SetInt(@"AS_D30_S1", 1);
                string event_name = @"AS_D30_S1";
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"loading_success", launch_num.ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);
            }
        }

        Util.AppLog(@"loading_success");   //firebase     
    }

    /// <summary>
    /// Sets the static flag first, so the gift check and the notice run only on the first kReady of
    /// a session; an empty notice message shows nothing.
    /// </summary>
    void check_first_run_once() {
        is_run_first_once_ = true;

        InGameUIMgr.inst_.gift_dlg.check_gift_reward_open();

        //Notice
        var notice_msg = JsonDataMgr.inst_.get_notice_msg();
        if (!string.IsNullOrEmpty(notice_msg)) {
            InGameUIMgr.inst_.notice_dlg.show_notice(notice_msg);
        }
    }

    /// <summary>
    /// Raises the user level from the new best distance via get_level_by_distance. For each level
    /// gained it sends an lv event numbered add_level + 2 and unlocks that level's reward skin when
    /// its id is positive, queuing it in lv_up_added_skins_. Example: going from 1 to 3 loops
    /// add_level 1 and 2, sending lv3 and lv4. Game info is saved only on a gain; user info is
    /// saved and stats recomputed on every call.
    /// </summary>
    void try_level_up()
    {
        var json = JsonDataMgr.inst_;
        var user_info = JsonDataMgr.inst_.user_;

        int prev_level = user_info.level;
        user_info.level = json.get_level_by_distance(user_info.level, boat_.total_move);

        if (user_info.level > prev_level) {
            int reward_skin = 0;
            for (int add_level = prev_level; user_info.level > add_level; add_level++) {

                string event_name = string.Format(@"lv{0}", add_level + 2);
                Dictionary<string, string> event_values = new Dictionary<string, string>();
                event_values.Add(@"level", (add_level + 2).ToString());
                AppsFlyer.trackRichEvent(event_name, event_values);

                //update reward skin
                reward_skin = json.get_reward_skin_id_by_level(add_level);

                if (0 < reward_skin) {
                    json.game_.add_skin(reward_skin);
                    InGameUIMgr.inst_.boat_selector.on_unlock_skin(reward_skin);
                    lv_up_added_skins_.Add(reward_skin);
                }
            }

            check_boat_cnt_achievements(JsonDataMgr.inst_.game_.skin_list.Count);
            json.game_.save_game_info();
        }

        user_info.save_user_info();
        user_info.calculate_stat_data();
    }

    /// <summary>
    /// Each threshold is checked on its own, so a best of 6000 unlocks both the 1000 and the 5000
    /// achievement in one call, each with the value 100.
    /// </summary>
    void check_dist_achievements(float _dist)
    {
        if (1000 <= _dist) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_DIST_1000", 100);
        }
        if (5000 <= _dist) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_DIST_5000", 100);
        }
        if (10000 <= _dist) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_DIST_10000", 100);
        }
    }

    /// <summary>
    /// Same pattern, using the skin list count taken after the new unlocks.
    /// </summary>
    void check_boat_cnt_achievements(int _boat_skin_count)
    {
        if (10 <= _boat_skin_count) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_BOAT_10", 100);
        }
        if (20 <= _boat_skin_count) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_BOAT_20", 100);
        }
        if (30 <= _boat_skin_count) {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement(@"ACHIEVEMENT_ID_BOAT_30", 100);
        }
    }

    /// <summary>
    /// Posts the best distance truncated to a long, then requests the nickname and sends the rank
    /// request from the callback.
    /// </summary>
    void update_leader_boards(float _best_dist)
    {
        GOS_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore((long)_best_dist, @"LEADERBOARD_ID_BEST_DIST");

        // Rank Update
        GOS_AppHelper.Instance.GPGS_AGC_GetUserNickName((_nick) => {
            // Uses the device identifier as gsn and reads the nickname from
            // GOS_AppHelper.Instance.GOS_Nickname.
            send_to_rank_api(SystemInfo.deviceUniqueIdentifier, GOS_AppHelper.Instance.GOS_Nickname, _best_dist);
        });
    }

    /// <summary>
    /// Builds the form fields for the rank request, formats the point to two decimals in the
    /// current culture (1234.5 becomes 1234.50), and sends it to Def.get_net_url(). Only a failed
    /// result acts, by calling NetRequestRetry(false); success is ignored.
    /// </summary>
    void send_to_rank_api(string _gsn, string _nick, float _best_dist)
    {
        Dictionary<string, object> fields = new Dictionary<string, object>();
        fields.Add(@"pg", @"rank_bestscore");
        fields.Add(@"gsn", _gsn);
        fields.Add(@"appId", @"APP_ID");
        fields.Add(@"point", _best_dist.ToString(@"0.00"));
        fields.Add(@"nickname", _nick);

        Debug.LogFormat(@"send_rank_api gsn:{0} id:{1} pt:{2}", _gsn, @"APP_ID", _best_dist.ToString("0.00"));

        GOS_AppHelper.Instance.NetRequestUrl(Def.get_net_url(), fields, (bool _result, object _response) => {
            if (false == _result) {
                GOS_AppHelper.Instance.NetRequestRetry(false);
            }
        });
    }
}
