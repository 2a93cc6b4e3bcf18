/*
 * Daily reward wheel with six slots. Slots 1, 3, 4 and 6 pay gold scaled from a base reward, and
 * slots 2 and 5 award a random boat skin. A spin is allowed once per 24 hours, tracked by a
 * timestamp string saved in PlayerPrefs under "SPIN_COOL". on_spin_run picks the result up front,
 * then Update drives a state machine: kStart speeds the wheel animator up, kEnding slows it, and
 * kResult waits until spin_rotate_node_ is within 5 degrees of the chosen slot. The wheel then
 * stops, the cooldown is saved and the reward is granted. Gold ends with a coin effect and a
 * delayed close, while a skin is unlocked and the popup closes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinPopup : UIMenuSequence
{
	/// <summary>
	/// Update acts only in kIdle, kStart, kEnding and kResult. During kComplete it does nothing
	/// while the popup waits for the invoked wait_complete.
	/// </summary>
	public enum eSPIN_STEP
	{
		kIdle = 0,				//동작 중이 아님
		kStart = 1,             //회전 1차 - 속도 증가
		kRun = 2,               //회전 2차 - 최고속도
		kEnding = 3,            //회전 3차 - 감속 후 결과 칸에서 멈춤
        kResult = 4,            // 결과 보상 연출
        kComplete = 5,          // 보상 날라오고 완료
    }

    public const string TIME_FORMAT = "yyyyMMddHHmmss";
    public const int SPIN_COOL_TIME = 86400;        // 1일 (24시간)

    private const int TEST_SEC = 10;

    private const string SPIN_ANI_IDLE = "idle";
    private const string SPIN_ANI_RUN = "run";

    [SerializeField]
    private Animator spin_light_ = null;
    [SerializeField]
    private Animator spin_ = null;
    [SerializeField]
    private Transform spin_rotate_node_ = null;
    [SerializeField]
    private EffectData run_effect_ = null;

    [SerializeField]
    private Button run_btn_ = null;
    [SerializeField]
    private GameObject run_btn_eff_ = null;
    [SerializeField]
    private GameObject disabled_ = null;
    [SerializeField]
    private Text txt_timer_ = null;
    [SerializeField]
    private GameObject cheat_btn_ = null;


    [SerializeField]
    private GameObject dlg_root_ = null;

    [SerializeField]
    private Text txt_coin_slot1_ = null;

    [SerializeField]
    private Text txt_coin_slot3_ = null;

    [SerializeField]
    private Text txt_coin_slot4_ = null;

    [SerializeField]
    private Text txt_coin_slot6_ = null;


    // 보상 구간 설정
    private const int RATIO1_COIN = 25;
    /// <summary>
    /// Together with RATIO1_COIN these are cumulative upper bounds on a roll from 0 to 99. Each
    /// slot's chance is the gap from the previous bound: 25, 10, 20, 20, 10 and 15 percent for
    /// slots 1 to 6.
    /// </summary>
    private const int RATIO2_BOAT = 35;
    private const int RATIO3_COIN = 55;
    private const int RATIO4_COIN = 75;
    private const int RATIO5_BOAT = 85;
    private const int RATIO6_COIN = 100;

    // 코인 배수 설정
    private const float SLOT1_RATIO = 1.2f;
    /// <summary>
    /// These multiply the same base reward for the gold slots: slot 3 pays the base, slot 4 half
    /// again, and slot 6 double.
    /// </summary>
    private const float SLOT3_RATIO = 1.0f;
    private const float SLOT4_RATIO = 1.5f;
    private const float SLOT6_RATIO = 2.0f;

    // 최소 보장 골드
    private const float DEFAULT_GOLD = 500f;


    private const int SPIN_DICE = 6;                //회전판의 칸수

    /// <summary>
    /// 6 slots of 60 degrees make a full turn. Slot n stops at (n − 1) × 60 degrees, so slot 4
    /// stops at 180.
    /// </summary>
    private const float SPIN_ANGLE = 60f;           // 회전판 한칸의 각도

    private const float SPIN_END_TIME_MIN = 3f;     // 종료할때 감속시간 최소
    private const float SPIN_END_TIME_MAX = 5f;     // 종료할때 감속시간 최대

    /// <summary>
    /// The minimum keeps the wheel turning after it slows down, so it can still reach the target
    /// angle.
    /// </summary>
    private const float MAX_SPIN_SPEED = 3f;        //가속 최대
    private const float MIN_SPIN_SPEED = 0.4f;      //감속 최소


    private eSPIN_STEP state_ = eSPIN_STEP.kIdle;
    /// <summary>
    /// 0 means no saved spin; idle_update then treats the cooldown as already over.
    /// </summary>
    private long last_spin_ticks_ = 0;

    /// <summary>
    /// Earliest realtimeSinceStartup at which idle_update checks the cooldown again.
    /// </summary>
    private float next_spin_enable_check_ = 0f;

    /// <summary>
    /// Holds the slot from 1 to 6 once a spin has started, and -1 before the first spin.
    /// </summary>
    private int spin_result_ = -1;

    /// <summary>
    /// Length in seconds of the speed-up phase; spin_result_wait_time_ is the pause after the wheel
    /// stops.
    /// </summary>
    private float spin_start_time_ = 1f;
    private float spin_result_wait_time_ = 1f;
    private float spin_end_wait_time_;
    /// <summary>
    /// In kResult this also acts as a flag: 0 means the wheel has not yet been stopped on the
    /// target.
    /// </summary>
    private float next_state_time_;

    /// <summary>
    /// A value above 0 picks the gold ending in result_update. get_random_dice_result resets it, so
    /// gold from an earlier spin cannot carry into a skin result.
    /// </summary>
    private long reward_gold_;

    private System.Collections.Generic.List<int> reward_skin_ = new System.Collections.Generic.List<int>();

    void Awake()
    {
        cheat_btn_.SetActive(false);
    }

    void Update()
    {
        switch (state_)
        {
            case eSPIN_STEP.kIdle:
                idle_update();
                break;

            case eSPIN_STEP.kStart:
                start_update();
                break;

            case eSPIN_STEP.kEnding:
                ending_update();
                break;

            case eSPIN_STEP.kResult:
                result_update();
                break;
        }
    }

    public void open_ui(bool _is_reopen = false)
    {
        set_last_menu();

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
        gameObject.SetActive(true);

        // 일단 슬롯 멈춰있는 상태로 타이머 상태 체크하여 갱신
        spin_.Play(0);
        spin_.speed = 0f;

        spin_light_.Play(SPIN_ANI_IDLE);
        run_effect_.gameObject.SetActive(false);
        spin_rotate_node_.localRotation = Quaternion.identity;

        // The preview uses the same formula as save_reward, so the labels match the payouts. Best
        // distance is raised to at least 500, and currency comes from the user's level row, or
        // from the last row when the level is past the end of the table. Example: a base reward of
        // 1000 shows 1200, 1000, 1500 and 2000 on slots 1, 3, 4 and 6, and the cast to long drops
        // fractions.
        float chest_gold = JsonDataMgr.inst_.user_.best_dist;

        if (DEFAULT_GOLD > chest_gold)
        {
            chest_gold = DEFAULT_GOLD;
        }

        float currency = 0f;
        if (JsonDataMgr.inst_.lv_obj_.JsonData_.Count <= JsonDataMgr.inst_.user_.level)
        {
            currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.lv_obj_.JsonData_.Count - 1);
        }
        else
        {
            currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.user_.level);
        }

        float reward = Formula.gold_by_dist(currency, chest_gold);

        txt_coin_slot1_.text = Util.GetDisplayGoldBeginM((long)(reward * SLOT1_RATIO));
        txt_coin_slot3_.text = Util.GetDisplayGoldBeginM((long)(reward * SLOT3_RATIO));
        txt_coin_slot4_.text = Util.GetDisplayGoldBeginM((long)(reward * SLOT4_RATIO));
        txt_coin_slot6_.text = Util.GetDisplayGoldBeginM((long)(reward * SLOT6_RATIO));


        // The saved time is read again on every open, so a spin saved in an earlier session is
        // picked up.
        state_ = eSPIN_STEP.kIdle;
        string saved_time = PlayerPrefs.GetString("SPIN_COOL", string.Empty);

        if (false == string.IsNullOrEmpty(saved_time))
        {
            // ParseExact throws if the stored string does not match the yyyyMMddHHmmss format.
            System.DateTime spin_cool = System.DateTime.ParseExact(saved_time, TIME_FORMAT, JsonDataMgr.KR_Format_);
            last_spin_ticks_ = spin_cool.Ticks;
        }

        // The run button starts hidden on each open, so idle_update checks the cooldown again and
        // decides whether to show it.
        run_btn_.gameObject.SetActive(false);
        run_btn_eff_.SetActive(false);
        disabled_.SetActive(true);

        // A reopen skips the intro sound, the opening tween and the analytics log.
        if (false == _is_reopen)
        {
            SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Spin_intro");
            Def.set_tween_out_bounce_scale(dlg_root_);
            Util.AppLog("buttonclick_event", "Event", "Daily_spin");
        }
    }

    public void on_spin_run()
    {
        // Ignored unless idle, so a second tap during a spin neither restarts the wheel nor rolls
        // again.
        if (eSPIN_STEP.kIdle != state_)
            return;

        // The outcome is fixed here, before any animation; the rest of the spin only steers the
        // wheel to it.
        spin_result_ = get_random_dice_result();
        spin_.speed = 1f;
        spin_light_.Play(SPIN_ANI_RUN);
        run_effect_.gameObject.SetActive(true);
        run_effect_.set_loop(true);
        run_btn_.interactable = false;
        run_btn_eff_.SetActive(false);

        state_ = eSPIN_STEP.kStart;
        next_state_time_ = Time.realtimeSinceStartup + spin_start_time_;
    }

    public void on_button_close()
    {
        // Closing is blocked until the state is back to kIdle, and this covers the back key as
        // well.
        if (state_ != eSPIN_STEP.kIdle)
            return;

        clear_last_menu();

        gameObject.SetActive(false);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
    }

    public void on_btn_cheat_timer_reset()
    {
    }

    int get_random_dice_result()
    {
        reward_gold_ = 0L;
        reward_skin_.Clear();

        // Range with int arguments excludes the upper bound, so the roll runs from 0 to 99.
        // Example: 30 is not below 25 but is below 35, so it lands on slot 2; 90 passes every test
        // and lands on slot 6.
        int result = UnityEngine.Random.Range(0, RATIO6_COIN);

        if (result < RATIO1_COIN)
        {
            return 1;
        }
        if (result < RATIO2_BOAT)
        {
            return 2;
        }
        if (result < RATIO3_COIN)
        {
            return 3;
        }
        if (result < RATIO4_COIN)
        {
            return 4;
        }
        if (result < RATIO5_BOAT)
        {
            return 5;
        }
        return 6;
    }

    void idle_update()
    {
        //대기시간 뺀다.
        if (false == run_btn_.gameObject.activeSelf && Time.realtimeSinceStartup > next_spin_enable_check_)
        {
            //갱신 시간 체크..
            next_spin_enable_check_ = Time.realtimeSinceStartup + 0.5f;
            // Checks at most every half second and only while the run button is hidden, so once a
            // spin is available the timer text stops updating.
            System.TimeSpan cool_time = new System.TimeSpan(0, 0, SPIN_COOL_TIME);

            // With no saved spin, elapsed equals the cooldown, so the button appears without any
            // timer text.
            System.TimeSpan elapsed_time = cool_time;

            if (0L < last_spin_ticks_)
            {
                elapsed_time = new System.TimeSpan(System.DateTime.Now.Ticks - last_spin_ticks_);

                System.TimeSpan remain_time = cool_time - elapsed_time + new System.TimeSpan(System.TimeSpan.TicksPerSecond - 1);
                // A tick short of a second is added, so the time shows rounded up to the whole
                // second: 00:00:01 during the final second, 00:11:00 with 10:59.4 left, 24:00:00 just
                // after a spin.
                txt_timer_.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remain_time.TotalHours, remain_time.Minutes, remain_time.Seconds);
            }

            // Example: a spin saved 24 hours and 3 seconds ago gives 86403 seconds, which reaches
            // 86400 and reveals the button.
            if (SPIN_COOL_TIME <= (int)elapsed_time.TotalSeconds)
            {
                run_btn_.gameObject.SetActive(true);
                run_btn_.interactable = true;
                run_btn_eff_.SetActive(true);
                disabled_.SetActive(false);
            }
        }
    }

    void start_update()
    {
        //1단계 가속 시간 endTime 넘으면 다음단계
        if (Time.realtimeSinceStartup > next_state_time_)
        {
            // Range with float arguments picks a slowdown length between 3 and 5 seconds.
            spin_end_wait_time_ = UnityEngine.Random.Range(SPIN_END_TIME_MIN, SPIN_END_TIME_MAX);
            next_state_time_ = Time.realtimeSinceStartup + spin_end_wait_time_;
            state_ = eSPIN_STEP.kEnding;
            return;
        }

        //방법을 바꿔서 선형으로 상승하도록 하자..
        //전체 Spin 0 ~ max 으로 갔다가 max에서 0까지 가는 시간.. 이 시간을 등분
        float spin_speed = ((spin_start_time_ - (next_state_time_ - Time.realtimeSinceStartup)) / spin_start_time_) * MAX_SPIN_SPEED;
        // Speed rises linearly over spin_start_time_. Example: with 1 second, 0.5 s in gives (1 −
        // 0.5) / 1 × 3 = 1.5.
        if (spin_speed > MAX_SPIN_SPEED)
        {
            spin_speed = MAX_SPIN_SPEED;
        }

        spin_.speed = spin_speed;
    }

    void ending_update()
    {
        //감소 끝나는 시간이면 다음 상태로
        if (Time.realtimeSinceStartup > next_state_time_)
        {
            // Turns off the effect's looping. Setting next_state_time_ to 0 marks the first phase
            // of kResult.
            run_effect_.set_loop(false);
            next_state_time_ = 0;
            state_ = eSPIN_STEP.kResult;
            return;
        }

        //2단계 감소후 원하는 칸에서 멈출 수 있도록 조정.. 최대 3초와 5초 사이..
        float spin_speed = ((next_state_time_ - Time.realtimeSinceStartup) / spin_end_wait_time_) * MAX_SPIN_SPEED;

        // Example: with a 4-second slowdown and 3 s left, the speed is 3 / 4 × 3 = 2.25. Near the
        // end it would drop toward 0 but holds at 0.4, and that speed carries into kResult until
        // the wheel lines up.
        if (spin_speed < MIN_SPIN_SPEED)
        {
            spin_speed = MIN_SPIN_SPEED;
        }

        spin_.speed = spin_speed;
    }

    void result_update()
    {
        // The target for slot n is (n − 1) × 60 degrees, and the wheel counts as matching when it
        // is less than 5 degrees away.
        float result_angle = (spin_result_ - 1) * SPIN_ANGLE;

        float angle_diff = spin_rotate_node_.localEulerAngles.z - result_angle;

        // Second phase: once the wait has passed and the stopped wheel is still on target, the
        // ending is chosen by reward type.
        if (0 != next_state_time_ && Time.realtimeSinceStartup > next_state_time_ && 5f > Mathf.Abs(angle_diff))
        {
            if (0 < reward_gold_)
            {
                state_ = eSPIN_STEP.kComplete;
                GameObject coin = ObjectMgr.inst_.instantiate_obj(InGameUIMgr.inst_.ui_cam, Def.COIN_EFF_1_UI);

                coin.SetActive(true);
                Vector3 pos = spin_rotate_node_.position;

                pos.z = -25;
                coin.transform.localPosition = pos;

                SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Collect_button");
                // wait_complete runs after 1.5 s to return to idle, refresh the top UI and close.
                // Until then the state stays kComplete, so close requests are ignored.
                Invoke("wait_complete", 1.5f);
            }
            else
            {
                // Set to idle before on_button_close, because it refuses to close in any other
                // state.
                state_ = eSPIN_STEP.kIdle;

                if (0 < reward_skin_.Count)
                {
                    foreach (int skin_id in reward_skin_)
                    {
                        InGameUIMgr.inst_.boat_selector.on_unlock_skin(skin_id);
                    }
                    ObjectMgr.inst_.level_produce_.skin_add_event(ref reward_skin_);
                    InGameUIMgr.inst_.on_boat_select_mode(true);
                }
                on_button_close();
            }
        }
        else if (0 == next_state_time_ && 5f > Mathf.Abs(angle_diff))
        {
            // First phase: the wheel has reached the target, so it is frozen, the current time is
            // saved as the cooldown start, and the reward is granted before the wait begins.
            spin_.speed = 0f;
            spin_light_.Play(SPIN_ANI_IDLE);

            next_state_time_ = Time.realtimeSinceStartup + spin_result_wait_time_;
            // Saved to the second, in the same format that open_ui parses.
            PlayerPrefs.SetString("SPIN_COOL", System.DateTime.Now.ToString(TIME_FORMAT));
            save_reward();
        }
    }

    private void save_reward()
    {
        float chest_gold = JsonDataMgr.inst_.user_.best_dist;

        if (DEFAULT_GOLD > chest_gold)
        {
            chest_gold = DEFAULT_GOLD;
        }

        float currency = 0f;
        if (JsonDataMgr.inst_.lv_obj_.JsonData_.Count <= JsonDataMgr.inst_.user_.level)
        {
            currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.lv_obj_.JsonData_.Count - 1);
        }
        else
        {
            currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.user_.level);
        }

        float reward = Formula.gold_by_dist(currency, chest_gold);

        // Slots 1, 3, 4 and 6 set reward_gold_. Slots 2 and 5 each add one skin chosen at random
        // from the boat_random_ table; Range with int arguments excludes data_count.
        switch (spin_result_)
        {
            case 1:
                reward_gold_ = (long)(reward * SLOT1_RATIO);
                break;

            case 3:
                reward_gold_ = (long)(reward * SLOT3_RATIO);
                break;

            case 4:
                reward_gold_ = (long)(reward * SLOT4_RATIO);
                break;

            case 6:
                reward_gold_ = (long)(reward * SLOT6_RATIO);
                break;

            case 2:
                {
                    int data_count = JsonDataMgr.inst_.boat_random_.JsonData_.Count;
                    int rand_index = UnityEngine.Random.Range(0, data_count);
                    reward_skin_.Add(JsonDataMgr.inst_.boat_random_.Getskin_id(rand_index));
                }
                break;
            case 5:
                {
                    int data_count = JsonDataMgr.inst_.boat_random_.JsonData_.Count;
                    int rand_index = UnityEngine.Random.Range(0, data_count);
                    reward_skin_.Add(JsonDataMgr.inst_.boat_random_.Getskin_id(rand_index));
                }
                break;
        }

        int reward_skin_id = 0;
        string reward_type = string.Empty;
        // A skin result leaves reward_gold_ at the 0 set by get_random_dice_result, so the second
        // branch runs for it. Only the first listed skin is added to the save.
        if (0 < reward_gold_)
        {
            JsonDataMgr.inst_.user_.add_gold(reward_gold_);
            JsonDataMgr.inst_.user_.save_user_info();
            reward_type = "coin";
            Util.AppLog("get_coin",
                            "Type", "Daily_Spin",
                            "Source", "Play",
                            "Count", (int)reward_gold_,
                            "UserCoin", (int)JsonDataMgr.inst_.user_.gold,
                            "Level", JsonDataMgr.inst_.user_.level + 1);
        }
        else if (0 < reward_skin_.Count)
        {
            reward_skin_id = reward_skin_[0];
            JsonDataMgr.inst_.game_.add_skin(reward_skin_id);
            JsonDataMgr.inst_.game_.save_game_info();
            reward_type = "boat";
        }
        // Logged for every granted spin: coin results report "coin" with boat 0, and skin results
        // report "boat" with coin 0.
        Util.AppLog("daily_spin", "index", spin_result_, "reward", reward_type, "coin", (int)reward_gold_, "boat", reward_skin_id);
    }

    private void wait_complete()
    {
        state_ = eSPIN_STEP.kIdle;

        InGameUIMgr.inst_.update_top_ui_info();
        on_button_close();
    }

    public override void close_by_back_press()
    {
        // Goes through on_button_close, so a back press is ignored until the spin has finished.
        on_button_close();
    }
}
