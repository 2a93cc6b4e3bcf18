/*
 * Shows the reward popup at the end of a run or for offline earnings, and pays it out. show_result
 * computes the run reward and pops the panel in after 1.5 s, while show_offline_reward shows a
 * given amount at once; both fill in the plain and doubled amounts. The player either collects the
 * plain amount or watches a rewarded ad for twice as much. In both cases, 1.5 s later
 * change_to_reset either hides an offline popup or moves a run popup on to the reset state. Which
 * label is active, offline_label_ or run_label_, is the mode flag that later branches read, and
 * is_closeing_ blocks back presses while a close is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultUI : UIMenuSequence {
    /// <summary>
    /// Localization ids for the run text, a format string that takes whole meters, and for the
    /// offline text.
    /// </summary>
    private const int INFO_RECORD_ID = 10000065;
    private const int INFO_OFFLINE_ID = 10000061;

    [SerializeField] private Text txt_info_;
    [SerializeField] private Text txt_gold_;
    [SerializeField] private Text txt_ad_gold_;
    [SerializeField] private Button btn_collect_;
    [SerializeField] private Button btn_double_;
    [SerializeField] private Image img_ad_btn_disable_;
    [SerializeField] private GameObject run_label_;
    [SerializeField] private GameObject offline_label_;

    /// <summary>
    /// Amount paid by a plain collect; the ad path pays twice this.
    /// </summary>
    int gold_for_reward_;
    /// <summary>
    /// True while no popup is up or a close is pending. The show methods clear it, and each payout
    /// path sets it again.
    /// </summary>
    bool is_closeing_ = true;
    public void show_result(float _total_dist)
    {
        is_closeing_ = false;
        run_label_.SetActive(true);
        offline_label_.SetActive(false);
        set_last_menu();

        // While the play counter is still 0 or less, the result pays the fixed first-game gold
        // instead of the distance formula.
        if(0 >= JsonDataMgr.inst_.game_.tutorial_play_cnt)
        {
            gold_for_reward_ = (int)Setup.inst_.FIRST_GAME_GOLD_GIVE;
        }
        else
        {
            float cur_lv_currency = 0f;
            // Levels beyond the table reuse its last entry. For example, with 10 entries, level 12
            // reads index 9.
            if(JsonDataMgr.inst_.lv_obj_.JsonData_.Count <= JsonDataMgr.inst_.user_.level)
            {
                cur_lv_currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.lv_obj_.JsonData_.Count - 1);
            }
            else
            {
                cur_lv_currency = JsonDataMgr.inst_.lv_obj_.Getcurrency(JsonDataMgr.inst_.user_.level);
            }
            gold_for_reward_ = Formula.gold_by_dist(cur_lv_currency, _total_dist);
        }

        txt_gold_.text = Util.GetDisplayGoldBeginM(gold_for_reward_);
        txt_ad_gold_.text = Util.GetDisplayGoldBeginM(gold_for_reward_ * 2);
        // The distance is truncated to whole meters for the text.
        txt_info_.text = string.Format(JsonDataMgr.inst_.get_localize_str(INFO_RECORD_ID, string.Empty), (int)_total_dist);

        set_ad_btn_enable(GOS_AppHelper.Instance.isVideoAdsAble);
        // Re-enables collect, which a previous payout turned off.
        btn_collect_.enabled = true;
        // The panel is activated and bounced in only 1.5 s later, by show_invoke_func.
        Invoke("show_invoke_func", 1.5f);
    }

    public void show_offline_reward(int _reward_gold)
    {
        set_last_menu();
        is_closeing_ = false;
        run_label_.SetActive(false);
        offline_label_.SetActive(true);
        // Activated at once, unlike show_result.
        gameObject.SetActive(true);
        gold_for_reward_ = _reward_gold;
        txt_gold_.text = Util.GetDisplayGoldBeginM(gold_for_reward_);
        txt_ad_gold_.text = Util.GetDisplayGoldBeginM(gold_for_reward_ * 2);
        txt_info_.text = JsonDataMgr.inst_.get_localize_str(INFO_OFFLINE_ID, string.Empty);
        set_ad_btn_enable(GOS_AppHelper.Instance.isVideoAdsAble);
        btn_collect_.enabled = true;
        Def.set_tween_out_bounce_scale(gameObject);
    }

    public void hide_result()
    {
        clear_last_menu();
        gameObject.SetActive(false);
    }

    public void on_btn_gold_get()
    {
        // Both buttons go off first, so a second tap or the ad button cannot pay the reward again.
        btn_collect_.enabled = false;
        set_ad_btn_enable(false);
        GameObject getEffect = ObjectMgr.inst_.instantiate_obj(InGameUIMgr.inst_.ui_cam, Def.COIN_EFF_1_UI);
        getEffect.SetActive(true);
        Vector3 pos = txt_gold_.transform.position;
        // The text's world position is copied into the effect's local position under the UI
        // camera, with z forced to -25.
        pos.z = -25f;
        getEffect.transform.localPosition = pos;
        JsonDataMgr.inst_.user_.add_gold(gold_for_reward_);
        JsonDataMgr.inst_.user_.save_user_info();

        // Raising the counter above 0 makes every later result use the distance formula.
        if(0 >= JsonDataMgr.inst_.game_.tutorial_play_cnt)
        {
            ++JsonDataMgr.inst_.game_.tutorial_play_cnt;
            JsonDataMgr.inst_.game_.save_game_info();
        }

        if (offline_label_.activeSelf)
        {
            // The level is logged as level + 1. UserCoin already includes this reward, because
            // add_gold ran first.
            Util.AppLog("get_coin", "Type", "Collect_Reward", "Source", "Offline", "Count", gold_for_reward_, "UserCoin", (int)JsonDataMgr.inst_.user_.gold, "Level", JsonDataMgr.inst_.user_.level + 1);
        }
        else
        {
            Util.AppLog("get_coin", "Type", "Collect_Reward", "Source", "Play", "Count", gold_for_reward_, "UserCoin", (int)JsonDataMgr.inst_.user_.gold, "Level", JsonDataMgr.inst_.user_.level + 1);
            Util.AppLog("gameclear_popup", "Result", "Collect_Reward", "Level", JsonDataMgr.inst_.user_.level + 1);
        }
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Collect_button", false, 0.6f);
        is_closeing_ = true;
        // The close waits 1.5 s so the coin effect and sound can play out.
        Invoke("change_to_reset", 1.5f);
    }

    public void on_btn_ad_gold()
    {
        // Ignored when the button is off or no video ad is ready.
        if (!btn_double_.enabled || !GOS_AppHelper.Instance.isVideoAdsAble)
            return;
        set_ad_btn_enable(false);
        btn_collect_.enabled = false;
        if (offline_label_.activeSelf)
        {
            Util.AppLog("ad_reward_enter", "Souce", "Offline");
        }
        else
        {
            Util.AppLog("ad_reward_enter", "Souce", "Play");
            Util.AppLog("gameclear_popup", "Result", "Ad_Reward", "Level", JsonDataMgr.inst_.user_.level + 1);
        }

        // The last ad time is updated before the ad shows, whatever its outcome.
        JsonDataMgr.inst_.set_last_ad_time_update();

        GOS_AppHelper.Instance.ShowRewardedAds(  (bool _is_completed) => {
            //if success
            if (_is_completed)
            {
                // Pays double only when the ad completes, with the same first-game counter step as
                // a plain collect.
                JsonDataMgr.inst_.user_.add_gold(gold_for_reward_ * 2);
                JsonDataMgr.inst_.user_.save_user_info();

                if (0 >= JsonDataMgr.inst_.game_.tutorial_play_cnt)
                {
                    ++JsonDataMgr.inst_.game_.tutorial_play_cnt;
                    JsonDataMgr.inst_.game_.save_game_info();
                }

                GameObject getEffect = ObjectMgr.inst_.instantiate_obj(InGameUIMgr.inst_.ui_cam, Def.COIN_EFF_1_UI);
                getEffect.SetActive(true);
                Vector3 pos = txt_ad_gold_.transform.position;
                pos.z = -25f;
                getEffect.transform.localPosition = pos;

                InGameMgr.inst_.set_double_reward = true;
                send_ads_reward_event_tracking();
                SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Collect_button", false, 0.6f);
                is_closeing_ = true;
                Invoke("change_to_reset", 1.5f);
            }
            else
            {
                // A skipped or failed ad turns both buttons back on, so the player can still
                // collect.
                btn_collect_.enabled = true;
                set_ad_btn_enable(true);
            }
        }
        );
    }

    public override void close_by_back_press()
    {
        if (gameObject.activeSelf)
        {
            // Back-press during the closing delay, or while Collect is off for a pending ad, is
            // ignored; otherwise it acts as Collect.
            if (is_closeing_ || !btn_collect_.enabled)
                return;
            
            on_btn_gold_get();
        }
    }

    private void show_invoke_func()
    {
        gameObject.SetActive(true);
        Def.set_tween_out_bounce_scale(gameObject);
    }

    private void change_to_reset()
    {
        clear_last_menu();

        // An offline popup refreshes the top panel, which animates the gold label toward the new
        // balance, and then just hides. A run popup instead moves the game to kResetPlay and is
        // not hidden here.
        if (offline_label_.activeSelf)
        {
            InGameUIMgr.inst_.update_top_ui_info();
            gameObject.SetActive(false);
            return;
        }
        InGameMgr.inst_.change_state(eGameState.kResetPlay);
    }

    private void set_ad_btn_enable(bool _enable)
    {
        // Button.enabled switches the component itself, so a disabled button takes no clicks; the
        // overlay image gives the disabled look.
        btn_double_.enabled = _enable;
        img_ad_btn_disable_.enabled = !_enable;
    }

    private void send_ads_reward_event_tracking()
    {
        if (offline_label_.activeSelf)
        {
            Util.AppLog("get_coin", "Type", "Ad_Reward", "Source", "Offline", "Count", gold_for_reward_ * 2, "UserCoin", (int)JsonDataMgr.inst_.user_.gold, "Level", JsonDataMgr.inst_.user_.level + 1);
            Util.AppLog("ad_reward_result", "Source", "Offline");
        }
        else
        {
            Util.AppLog("get_coin", "Type", "Ad_Reward", "Source", "Play", "Count", gold_for_reward_ * 2, "UserCoin", (int)JsonDataMgr.inst_.user_.gold, "Level", JsonDataMgr.inst_.user_.level + 1);
            Util.AppLog("ad_reward_result", "Source", "Play");
        }

        // The count of completed ads persists across sessions in PlayerPrefs.
        int ad_event_cnt = PlayerPrefs.GetInt("LOG_ADS_CNT", 0);
        ++ad_event_cnt;
        PlayerPrefs.SetInt("LOG_ADS_CNT", ad_event_cnt);
        // Tracking events fire only when the count hits exactly 1, 5, 30 or 100. For example, the
        // 30th completed ad sends Ad_BU_Mid; other counts send nothing more.
        switch (ad_event_cnt)
        {
            case 1:
                {
                    string event_name = "first_ad";
                    var event_value = new System.Collections.Generic.Dictionary<string, string>();
                    event_value.Add("AD", ad_event_cnt.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_value);
                }
                break;

            case 5:
                {
                    string event_name = "Ad_BU_Light";
                    var event_value = new System.Collections.Generic.Dictionary<string, string>();
                    event_value.Add("AD", ad_event_cnt.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_value);
                }
                break;

            case 30:
                {
                    string event_name = "Ad_BU_Mid";
                    var event_value = new System.Collections.Generic.Dictionary<string, string>();
                    event_value.Add("AD", ad_event_cnt.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_value);
                }
                break;

            case 100:
                {
                    string event_name = "Ad_BU_Heavy";
                    var event_value = new System.Collections.Generic.Dictionary<string, string>();
                    event_value.Add("AD", ad_event_cnt.ToString());
                    AppsFlyer.trackRichEvent(event_name, event_value);
                }
                break;

            default:
                break;
        }

    }
}
