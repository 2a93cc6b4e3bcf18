/*
 * Runs the first-play tutorial as a timed step machine laid over the race. check_tutorial creates
 * the one instance, and initialize loads the mask and UI prefabs and enters the first step. Update
 * then calls the handler for seq_, and most handlers advance with next_seq once a real-time delay
 * has passed or a game condition is met. Each crazy step pauses the game when the gear gauge
 * reaches its crazy marker, and a touch reported through on_touch resumes it. The balance steps
 * drive a ForceBalanceGuide, and on_bounce_event and on_result bring in outside events. release
 * tears everything down, whether the tutorial ends normally or is skipped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Start position of the mask object under the main camera, placed 10 units in front of it.
    /// </summary>
    static Vector3 MASK_OBJ_START_POS = new Vector3(0.0f, 0.0f, 10.0f);
    /// <summary>
    /// Offset added to the gear UI's world position so the mask circle sits on the gauge.
    /// </summary>
    static Vector3 MASK_ANI_POS_CRAZY = new Vector3(0.06f, 0.1f, 0.0f);
    static Vector3 MASK_ANI_POS_BOAT = new Vector3(-0.1f, -0.9f, 0.0f);

    /// <summary>
    /// Step delays in seconds, measured against realtimeSinceStartup so they keep running while
    /// timeScale is 0.
    /// </summary>
    float start0_time_ = 0.7f;
    float speed1_guide_time_ = 1.0f;
    float crazy123_contiue_time_ = 0.8f;
    float crazy12_r_time_ = 0.8f;
    float crazy3_r_time_ = 2.0f;
    float jump8_bal2_time_ = 1.0f;
    float good9_msg2_time_ = 2.0f;

    const int MSG1 = 10000082;
    const int MSG258 = 10000080;
    const int MSG3 = 10000081;
    const int MSG4 = 10000083;
    const int MSG6 = 10000084;
    const int MSG7 = 10000085;

    const int MSG9 = 10000086;
    const int BALANCE1_DESC_MSG = 10000087;
    const int BALANCE2_DESC_MSG = 10000088;
    const int GOOD_LUCK_MSG = 10000083;

    GameObject tutorial_ui_ = null;
    GameObject mask_obj_ = null;
    Animator mask_ani_ = null;
    Text txt_msg_ = null;
    GameObject touch_msg_ = null;
    GearGuideUI gear_guide_ = null;
    ForceBalanceGuide balance_ = null;

    /// <summary>
    /// next_seq steps to the next numeric value, so the declared order is the tutorial order;
    /// inserting or reordering a member changes which step follows which.
    /// </summary>
    public enum eSEQ
    {
        kError = 0,
        k0Start,
        k1SpeedGuide,
        k2Crazy1,
        k2Crazy1_r,
        k3Crazy2,
        k3Crazy2_r,
        k4Crazy3,
        k4Crazy3_r,
        k5JumpBalance,
        k7BonusWait,
        k7BonusMsg,
        k8JumpBalance2,
        k9GoodMsg2,
        k10GoodLuck,
    }
    /// <summary>
    /// Current step; initialize sets it to kError and then calls next_seq so k0Start begins with a
    /// fresh flag_time_.
    /// </summary>
    eSEQ seq_ = eSEQ.k0Start;
    float bonus7_msg_wait_time_ = 0.0f;
    /// <summary>
    /// Zero means "no bounce yet"; on_bounce_event sets an absolute real time here.
    /// </summary>
    float bonus7_msg_wait_end_time_ = 0.0f;
    float bonus7_msg_continue_time_ = 0.0f;
    float good10_luck_contiue_time_ = 0.0f;
    float good10_luck_result_time_ = 0.0f;

    /// <summary>
    /// Absolute real times set by on_result; zero marks each one as not set or already handled.
    /// </summary>
    float good10_luck_end_time_ = 0.0f;
    float good10_luck_result_end_time = 0.0f;

    /// <summary>
    /// Real time at which the current step began, set by next_seq and by on_result.
    /// </summary>
    float flag_time_ = 0.0f;
    const string TUTORIAL_MASK = "Prefab/tutorial_mask";
    const string TUTORIAL_UI = "Prefab/tutorial_ui";
    float total_dist_ = 0.0f;

    public static Tutorial inst_ = null;
    /// <summary>
    /// Starts the tutorial only when the saved track play count is 0 or _force_start is true, and
    /// returns whether it started.
    /// </summary>
    public static bool check_tutorial(bool _force_start = false)
    {
        int play_cnt = PlayerPrefs.GetInt(Def.TRACK_PLAY_CNT, 0);
        if (0 < play_cnt && _force_start == false)
            return false;

        GameObject new_obj = new GameObject("Tutorial");
        inst_ = new_obj.AddComponent<Tutorial>();
        inst_.initialize();

        return true;
    }

    /// <summary>
    /// Undoes what initialize set up (objects, cached prefabs, hidden pause button), recalculates
    /// user stats, and clears inst_ so later calls to the static instance see null.
    /// </summary>
    public void release()
    {
        JsonDataMgr.inst_.user_.calculate_stat_data();

        if (null != mask_obj_)
        {
            GameObject.Destroy(mask_obj_);
            mask_obj_ = null;
        }

        if (null != tutorial_ui_)
        {
            GameObject.Destroy(tutorial_ui_);
            tutorial_ui_ = null;
        }

        if (null != balance_)
        {
            balance_.close_force_balance_ui();
            balance_ = null;
        }

        Util.find_game_object(InGameUIMgr.inst_.in_game_group, "pause_btn").SetActive(true);
        ObjectMgr.inst_.uncache_object(TUTORIAL_UI);
        ObjectMgr.inst_.uncache_object(TUTORIAL_MASK);
        GameObject.Destroy(gameObject);
        inst_ = null;
    }

    /// <summary>
    /// Touches matter only in the three crazy steps; any other step ignores them.
    /// </summary>
    public void on_touch()
    {
        switch (seq_)
        {
            case eSEQ.k2Crazy1:
                try_crazy_input(MSG3);
                break;
            case eSEQ.k3Crazy2:
                try_crazy_input(MSG6);
                break;
            case eSEQ.k4Crazy3:
                try_crazy_input(MSG9);
                break;
        }
    }

    /// <summary>
    /// Only the bonus wait step reacts; it schedules the step change for bonus7_msg_wait_time_
    /// after the bounce.
    /// </summary>
    public void on_bounce_event()
    {
        if (eSEQ.k7BonusWait == seq_)
        {
            bonus7_msg_wait_end_time_ = Time.realtimeSinceStartup + bonus7_msg_wait_time_;
        }
    }

    /// <summary>
    /// Jumps straight to k10GoodLuck from whatever step is running and schedules both the result
    /// screen and the teardown from the current real time.
    /// </summary>
    public void on_result(float _total_dist)
    {
        total_dist_ = _total_dist;
        show_msg(true, GOOD_LUCK_MSG);
        mask_ani_.transform.localPosition = MASK_ANI_POS_BOAT;
        mask_ani_.Play("Mask");
        mask_obj_.SetActive(true);
        good10_luck_end_time_ = good10_luck_contiue_time_ + Time.realtimeSinceStartup;
        good10_luck_result_end_time = good10_luck_result_time_ + Time.realtimeSinceStartup;
        seq_ = eSEQ.k10GoodLuck;
        flag_time_ = Time.realtimeSinceStartup;
    }

    private void initialize()
    {
        // Prefabs are cached before they are instantiated below; release uncaches them.
        ObjectMgr.inst_.cache_object(TUTORIAL_UI);
        ObjectMgr.inst_.cache_object(TUTORIAL_MASK);

        JsonDataMgr.inst_.user_.set_tutorial_status();

        mask_obj_ = ObjectMgr.inst_.instantiate_obj(ObjectMgr.inst_.cam_script_.main_cam, TUTORIAL_MASK);
        mask_obj_.transform.localPosition = MASK_OBJ_START_POS;
        mask_obj_.SetActive(false);
        tutorial_ui_ = ObjectMgr.inst_.instantiate_obj(InGameUIMgr.inst_.transform, TUTORIAL_UI);
        tutorial_ui_.SetActive(true);
        gear_guide_ = Util.find_game_object(tutorial_ui_, "gear_guide").GetComponent<GearGuideUI>();
        gear_guide_.show(false);
        touch_msg_ = Util.find_game_object(tutorial_ui_, "touch_msg");
        touch_msg_.SetActive(false);
        // The pause button is hidden for the tutorial and shown again in release.
        Util.find_game_object(InGameUIMgr.inst_.in_game_group, "pause_btn").SetActive(false);

        mask_ani_ = Util.find_game_object(mask_obj_, "Mask").GetComponent<Animator>();
        txt_msg_ = Util.find_game_object(tutorial_ui_, "txt_msg").GetComponent<Text>();
        show_msg(true, MSG1);

        seq_ = eSEQ.kError;
        next_seq();
    }

    private void Update()
    {
        switch (seq_)
        {
            case eSEQ.k0Start:
                update_0start();
                break;
            case eSEQ.k1SpeedGuide:
                update_1speed_guide();
                break;
            case eSEQ.k2Crazy1:
                update_2crazy1();
                break;
            case eSEQ.k2Crazy1_r:
                update_2crazy1_r();
                break;
            case eSEQ.k3Crazy2:
                update_3crazy2();
                break;
            case eSEQ.k3Crazy2_r:
                update_3crazy2_r();
                break;
            case eSEQ.k4Crazy3:
                update_4crazy3();
                break;
            case eSEQ.k4Crazy3_r:
                update_4crazy3_r();
                break;
            case eSEQ.k5JumpBalance:
                update_5jump_bal();
                break;
            case eSEQ.k7BonusWait:
                update_7bonus_wait_msg();
                break;
            case eSEQ.k7BonusMsg:
                update_7bonus_msg();
                break;
            case eSEQ.k8JumpBalance2:
                update_8jump_bal2();
                break;
            case eSEQ.k9GoodMsg2:
                update_9good_msg2();
                break;
            case eSEQ.k10GoodLuck:
                update_10good_luck();
                break;
        }
    }

    /// <summary>
    /// Each *_time_ check below compares real time with flag_time_ plus that step's delay, so the
    /// step advances after the delay whatever the time scale.
    /// </summary>
    private void update_0start()
    {
        if (Time.realtimeSinceStartup > flag_time_ + start0_time_)
            next_seq();
    }

    private void update_1speed_guide()
    {
        if (Time.realtimeSinceStartup > flag_time_ + speed1_guide_time_)
        {
            mask_obj_.SetActive(true);
            // Puts the mask on the gear gauge and slows its animation to 0.3 while the first gauge
            // drains.
            mask_ani_.transform.localPosition = InGameUIMgr.inst_.gear_ui.transform.position + MASK_ANI_POS_CRAZY;
            mask_ani_.speed = 0.3f;
            mask_ani_.Play("Mask");
            gear_guide_.show(true);

            next_seq();
        }
    }

    private void update_2crazy1()
    {
        // The timeScale test stops the pause from firing again while already paused, and the delay
        // gives a short window after the step starts before the crazy check counts.
        if (0.0f < Time.timeScale &&
            Time.realtimeSinceStartup > flag_time_ + crazy123_contiue_time_ &&
            InGameUIMgr.inst_.gear.is_crazy_limit())
        {
            mask_ani_.speed = 1.0f;
            // Switches to the touch prompt and freezes the game; try_crazy_input resumes it on the
            // next touch.
            show_msg(true, -1, true);

            Time.timeScale = 0.0f;
        }
    }

    private void update_2crazy1_r()
    {
        if (Time.realtimeSinceStartup > flag_time_ + crazy12_r_time_)
        {
            show_msg(true, MSG4);
            next_seq();
        }
    }

    private void update_3crazy2()
    {
        if (0.0f < Time.timeScale &&
            Time.realtimeSinceStartup > flag_time_ + crazy123_contiue_time_ &&
            InGameUIMgr.inst_.gear.is_crazy_limit())
        {
            // Unlike the first crazy step, the mask and guide were hidden by try_crazy_input, so
            // they are shown again here.
            mask_obj_.SetActive(true);
            gear_guide_.show(true);
            show_msg(true, -1, true);

            Time.timeScale = 0.0f;
        }
    }

    private void update_3crazy2_r()
    {
        if (Time.realtimeSinceStartup > flag_time_ + crazy12_r_time_)
        {
            show_msg(true, MSG7);
            next_seq();
        }
    }

    private void update_4crazy3()
    {
        if (0.0f < Time.timeScale &&
            Time.realtimeSinceStartup > flag_time_ + crazy123_contiue_time_ &&
            InGameUIMgr.inst_.gear.is_crazy_limit())
        {
            mask_obj_.SetActive(true);
            gear_guide_.show(true);
            show_msg(true, -1, true);

            Time.timeScale = 0.0f;
        }
    }

    private void update_4crazy3_r()
    {
        if (Time.realtimeSinceStartup > flag_time_ + crazy3_r_time_)
        {
            // After the third crazy result the message is hidden instead of replaced, and the next
            // step is the jump balance.
            show_msg(false);
            next_seq();
        }
    }

    private void update_5jump_bal()
    {
        // Waits for the boat to jump, then builds the balance guide once; later frames either
        // update it or, once it reports complete, close it and advance.
        if (InGameMgr.inst_.boat.is_jump && null == balance_)
        {
            balance_ = new ForceBalanceGuide();
            balance_.initialize(true);
            show_msg(true, BALANCE1_DESC_MSG);
            mask_ani_.transform.localPosition = MASK_ANI_POS_BOAT;
            mask_ani_.Play("Mask");
            mask_obj_.SetActive(true);
        }
        else if (null != balance_)
        {
            if (balance_.is_complete_state())
            {
                balance_.close_force_balance_ui();
                balance_ = null;
                mask_obj_.SetActive(false);
                show_msg(false);
                next_seq();
            }
            else
            {
                balance_.on_update();
            }
        }
    }

    private void update_7bonus_wait_msg()
    {
        // Waits until on_bounce_event has set an end time and that time has passed; the field is
        // cleared so a later bounce can set it again.
        if (0.0f != bonus7_msg_wait_end_time_ && Time.realtimeSinceStartup > bonus7_msg_wait_end_time_)
        {
            bonus7_msg_wait_end_time_ = 0.0f;
            next_seq();
        }
    }

    private void update_7bonus_msg()
    {
        if (Time.realtimeSinceStartup > flag_time_ + bonus7_msg_continue_time_)
            next_seq();
    }

    private void update_8jump_bal2()
    {
        // The second balance guide starts from a delay after the step begins, not from a jump, and
        // is built with initialize(false).
        if (null == balance_ && Time.realtimeSinceStartup > flag_time_ + jump8_bal2_time_)
        {
            balance_ = new ForceBalanceGuide();
            balance_.initialize(false);
            show_msg(true, BALANCE2_DESC_MSG);
            mask_ani_.transform.localPosition = MASK_ANI_POS_BOAT;
            mask_ani_.Play("Mask");
            mask_obj_.SetActive(true);
        }
        else if (null != balance_)
        {
            if (balance_.is_complete_state())
            {
                balance_.close_force_balance_ui();
                balance_ = null;
                mask_obj_.SetActive(false);
                show_msg(false);
                next_seq();
            }
            else
            {
                balance_.on_update();
            }
        }
    }

    private void update_9good_msg2()
    {
        if (Time.realtimeSinceStartup > flag_time_ + good9_msg2_time_)
            next_seq();
    }

    private void update_10good_luck()
    {
        // Each timer fires once and is zeroed afterwards; when both are due in the same frame, the
        // result screen opens before release destroys the tutorial.
        if (0.0f != good10_luck_result_end_time && Time.realtimeSinceStartup > good10_luck_result_end_time)
        {
            InGameUIMgr.inst_.on_result_state(total_dist_, true);
            good10_luck_result_end_time = 0.0f;
        }

        if (0.0f != good10_luck_end_time_ && Time.realtimeSinceStartup > good10_luck_end_time_)
        {
            good10_luck_end_time_ = 0.0f;
            release();
        }
    }

    private void next_seq()
    {
        // Enum arithmetic moves to the next declared step and restamps the step's start time.
        seq_ = (eSEQ)(seq_ + 1);
        flag_time_ = Time.realtimeSinceStartup;
    }

    private void try_crazy_input(int _result_msg_id)
    {
        // Acts only while the crazy step has paused the game, so touches before the pause do
        // nothing.
        if (0.0f == Time.timeScale)
        {
            // Sends the paused touch to the boat as a real input, then resumes time and moves to
            // the matching _r step, which shows the next message after its delay.
            InGameMgr.inst_.boat.on_boat_touch(true);
            mask_obj_.SetActive(false);
            gear_guide_.show(false);
            show_msg(true, _result_msg_id);
            Time.timeScale = 1.0f;
            next_seq();
        }
    }

    private void show_msg(bool _show, int _msg_id = -1, bool _is_touch_msg = false)
    {
        if (_show)
        {
            // A negative id clears the text instead of looking up a localized string.
            if (0 <= _msg_id)
                txt_msg_.text = JsonDataMgr.inst_.get_localize_str(_msg_id);
            else
                txt_msg_.text = string.Empty;
            
            // The touch prompt and the text message are shown one at a time, never both.
            if (_is_touch_msg)
            {
                touch_msg_.SetActive(true);
                txt_msg_.gameObject.SetActive(false);
            }
            else
            {
                touch_msg_.SetActive(false);
                txt_msg_.gameObject.SetActive(true);
            }
        }
        else
        {
            touch_msg_.SetActive(false);
            txt_msg_.gameObject.SetActive(false);
        }
    }
}
