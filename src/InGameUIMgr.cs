/*
 * Drives the game's screen-space UI. It holds the lobby, in-game, result and dialog panels and
 * switches them when other scripts call the on_*_state methods at each game-state change. Update
 * feeds the live run distance to the top panel, polls the Escape key and, twice a second,
 * refreshes the spin cooldown badge from a timestamp saved in PlayerPrefs. Back presses go through
 * one slot, last_menu_ui_, which callers fill and empty with set_last_menu_ui and
 * clear_last_menu_ui; while it holds a menu, back closes that menu instead of opening pause or
 * quit. Awake publishes the instance in inst_ and moves anchored panels out of the device's
 * safe-area insets.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameUIMgr : MonoBehaviour {
    /// <summary>
    /// Reference height in UI units; Awake multiplies the safe-area fractions by it to get anchored
    /// offsets.
    /// </summary>
    private const float UI_HEIGHT = 1280f;

    [SerializeField] private BoatSelectUI boat_selector_;
    [SerializeField] private TopPannelUI top_;
    [SerializeField] private UpgradeContentsUI up_contents_;
    [SerializeField] private ResultUI result_;
    [SerializeField] private QuitDlg quit_dlg_;
    [SerializeField] private PauseDlg pause_dlg_;
    [SerializeField] private ReviewDlg review_dlg_;
    [SerializeField] private GiftRewardDlg gift_dlg_;
    [SerializeField] private NoticeDlg notice_dlg_;
    [SerializeField] private SettingDlg setting_dlg_;
    [SerializeField] private GameObject game_center_guide_;
    [SerializeField] private SpinPopup spin_dlg_;
    [SerializeField] private Text balance_bonus_gold_;
    [SerializeField] private ForceBoostUpgradeUI force_upgrade_ui_;

    [SerializeField] private GameObject in_game_group_;
    [SerializeField] private GameObject lobby_contents_;
    [SerializeField] private CheatUI cheat_;

    [SerializeField] private GameObject jump_guide_;
    [SerializeField] private GameObject new_record_marker_;
    [SerializeField] private GameObject btn_start_;
    [SerializeField] private BoatGearUI gear_ui_;
    [SerializeField] private Transform ui_camera_;
    [SerializeField] private Text txt_spin_timer_;
    [SerializeField] private GameObject spin_timer_bg_;
    [SerializeField] private GameObject spin_new_marker_;
    [SerializeField] private GameObject no_ads_btn_;
    /// <summary>
    /// Panels anchored to the top edge, which Awake lowers below the top safe-area inset.
    /// </summary>
    [SerializeField] private List<RectTransform> rt_top_;
    /// <summary>
    /// Panels anchored to the bottom edge, which Awake raises above the bottom safe-area inset.
    /// </summary>
    [SerializeField] private List<RectTransform> rt_buttom_;

    /// <summary>
    /// Set in Awake, so it stays null until this component has awoken; other scripts reach the
    /// panels through it.
    /// </summary>
    public static InGameUIMgr inst_ = null;

    /// <summary>
    /// Menu that takes the next back press. Only one is held, so setting a new one drops the
    /// previous one.
    /// </summary>
    UIMenuSequence last_menu_ui_;
    /// <summary>
    /// Real-time moment after which Update next recomputes the spin badge; it starts at 0, so the
    /// first frame computes it.
    /// </summary>
    float next_spin_timer_update_;

    //Property
    public BoatGearUI gear { get { return gear_ui_; } }
    public BoatSelectUI boat_selector { get { return boat_selector_; } }
    public UpgradeContentsUI up_contents { get { return up_contents_; } }
    public Transform ui_cam { get { return ui_camera_; } }
    public ReviewDlg review_dlg { get { return review_dlg_; } }
    public Text balance_bonus_gold { get { return balance_bonus_gold_; } }
    public ForceBoostUpgradeUI force_upgrade_ui { get { return force_upgrade_ui_; } }
    public GiftRewardDlg gift_dlg { get { return gift_dlg_; } }
    public NoticeDlg notice_dlg { get { return notice_dlg_; } }
    public PauseDlg pause_dlg { get { return pause_dlg_; } }
    public SettingDlg setting_dlg { get { return setting_dlg_; } }
    public GameObject jump_guide { get { return jump_guide_; } }
    public GameObject in_game_group { get { return in_game_group_; } }
    public CheatUI cheat { get { return cheat_; } }
    public TopPannelUI topui { get { return top_; } }
    public BoatGearUI gear_ui { get { return gear_ui_; } }
    public GameObject lobby_contents { get { return lobby_contents_; } }

    void Awake()
    {
        inst_ = this;

        //Set pixelDragThreshold
        var es = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
        if (es != null)
        {
            // Screen.dpi / 2.54 is pixels per centimeter, so a touch must move about 1 cm before
            // it counts as a drag. For example, 254 dpi gives 100 px. A reported dpi of 0 gives a
            // threshold of 0.
            es.pixelDragThreshold = (int)(Screen.dpi / 2.54f);
            Debug.LogFormat("Dpi {0} Threshold {1} Pixcel - {2}, {3} / {4}", Screen.dpi, es.pixelDragThreshold, Screen.width, Screen.height, Screen.safeArea);
        }

        //UI Position
        float up_correctoy = 1f - ((Screen.safeArea.y + Screen.safeArea.height) / Screen.height);
        // Fractions of the screen lost to the safe-area insets at the top and bottom (safeArea.y
        // counts from the bottom), scaled by the 1280-unit reference height. E.g. safeArea.y = 80
        // on a 2000 px screen gives 0.04, so bottom elements shift by 51.2 units.
        float down_correctoy = Screen.safeArea.y / Screen.height;
        // The y is replaced, not offset, so any y the layout gave these panels is lost; x is kept.
        // For example, a safe area ending at 1900 px on a 2000 px screen gives 0.05 and puts top
        // panels at -64.
        foreach (var trans in rt_top_)
        {
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x, -(UI_HEIGHT * up_correctoy));
        }
        foreach (var trans in rt_buttom_)
        {
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x, UI_HEIGHT * down_correctoy);
        }

        // The cheat panel always starts hidden.
        cheat_.gameObject.SetActive(false);
    }

    void Update()
    {
        // The distance updates only while running or after input has ended. In other states the
        // label keeps what on_result_state or update_info last wrote.
        if (InGameMgr.inst_.game_state == eGameState.kPlay || InGameMgr.inst_.game_state == eGameState.kInputEnd)
        {
            top_.on_update_move_dist(InGameMgr.inst_.boat.total_move);
        }

        // Unity reports the Android back button as Escape, so both reach on_back_press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            on_back_press();
        }

        if (Time.realtimeSinceStartup > next_spin_timer_update_)
        {
            // Throttled to every 0.5 s of real time, so changing timeScale does not stop the
            // countdown.
            next_spin_timer_update_ = Time.realtimeSinceStartup + 0.5f;
            //SpinTimer
            string save_time = PlayerPrefs.GetString("SPIN_COOL", string.Empty);
            bool is_spin_able = true;
            if (!string.IsNullOrEmpty(save_time))
            {
                // ParseExact throws if the stored text does not match SpinPopup.TIME_FORMAT under
                // that culture.
                DateTime timer = DateTime.ParseExact(save_time, SpinPopup.TIME_FORMAT, JsonDataMgr.KR_Format_);
                TimeSpan cool_time = new TimeSpan(0, 0, SpinPopup.SPIN_COOL_TIME);
                TimeSpan gap = new TimeSpan(System.DateTime.Now.Ticks - timer.Ticks);
                TimeSpan remain = cool_time - gap;
                // Shows remaining hours:minutes of the 24 h cooldown. Once the gap passes 24 h,
                // remain goes negative and is_spin_able hides the timer instead.
                txt_spin_timer_.text = string.Format("{0:00}:{1:00}", remain.Hours, remain.Minutes);
                // The spin becomes available once the elapsed whole seconds reach SPIN_COOL_TIME.
                is_spin_able = SpinPopup.SPIN_COOL_TIME <= (int)gap.TotalSeconds ? true : false;
            }

            // The badge flips only when it is out of step. The timer background should show
            // exactly while the spin is unavailable, and the new marker exactly while it is
            // available.
            if (is_spin_able == spin_timer_bg_.activeSelf)
            {
                spin_timer_bg_.SetActive(!is_spin_able);
                spin_new_marker_.SetActive(is_spin_able);
            }
        }
    }

    /// <summary>
    /// Returns to the lobby layout: the start button shows, while the in-game group, result popup,
    /// record marker and gear display are hidden.
    /// </summary>
    public void on_loading_state()
    {
        lobby_contents_.SetActive(true);
        btn_start_.SetActive(true);
        in_game_group_.SetActive(false);
        result_.hide_result();
        show_new_record(false);
        gear_ui_.show_gear(false);
    }

    public void on_ready_state()
    {
        top_.update_info();
        // The upgrade panel stays closed while the boat selector is open, so it does not cover the
        // selector.
        if (!boat_selector_.is_opened)
        {
            up_contents_.show_contents();
        }
    }

    public void on_start_state()
    {
        gear_ui_.show_gear(true);
        up_contents_.hide_contents();
        btn_start_.SetActive(false);
    }

    public void on_result_state(float _total_dist, bool _is_call_by_tutorial = false)
    {
        // When a tutorial instance exists, the distance goes to Tutorial.on_result instead. The
        // normal result display then runs only for a call that passes _is_call_by_tutorial = true.
        if (null != Tutorial.inst_ && !_is_call_by_tutorial)
        {
            Tutorial.inst_.on_result(_total_dist);
        }
        else
        {
            gear_ui_.show_gear(false);
            result_.show_result(_total_dist);
            in_game_group_.SetActive(false);
            show_new_record(false);
            // Writes the final distance so the top bar matches the value shown in the popup.
            top_.on_update_move_dist(_total_dist);
        }
    }

    public void on_clear_game_result()
    {
        if (in_game_group_.activeSelf)
        {
            in_game_group_.SetActive(false);
        }
        // Unlike on_loading_state, this also resets the boat selector and leaves the gear display
        // untouched.
        boat_selector_.on_reset_game();
        lobby_contents_.SetActive(true);
        btn_start_.SetActive(true);
        result_.hide_result();
        show_new_record(false);
    }

    public void on_boat_select_mode(bool _bset)
    {
        // Entering select mode hides the start button and upgrade panel and switches the camera;
        // leaving restores them. Only entering is logged.
        btn_start_.SetActive(!_bset);
        up_contents_.gameObject.SetActive(!_bset);
        ObjectMgr.inst_.cam_script_.set_boat_select_mode(_bset);
        if (_bset)
        {
            Util.AppLog("buttonclick_event", "Event", "Boat List");
        }
    }

    public void update_top_ui_info()
    {
        top_.update_info();
    }

    public void show_jump_guide(bool _show)
    {
        // Skips SetActive when the guide is already in the requested state.
        if (_show != jump_guide_.activeSelf)
        {
            jump_guide_.SetActive(_show);
        }
    }

    public void show_new_record(bool _show)
    {
        // Skips SetActive when the marker is already in the requested state.
        if (_show != new_record_marker_.activeSelf)
        {
            new_record_marker_.SetActive(_show);
        }
    }

    public void show_offline_reward(int _gold)
    {
        result_.show_offline_reward(_gold);
    }

    public void show_force_upgrade()
    {
        // Switches the upgrade panel to tab 1 before opening the forced boost upgrade on top of
        // it.
        up_contents_.on_btn_tab(1);
        force_upgrade_ui.show_ui();
    }

    public void set_no_ads_clear(bool _enable)
    {
        // Passing true hides the no-ads button; passing false shows it again.
        no_ads_btn_.SetActive(!_enable);
    }

    public void on_btn_no_ads()
    {
        // A hidden button ignores clicks, so the purchase can start only while it is showing.
        if (!no_ads_btn_.activeSelf)
        {
            return;
        }

        Util.AppLog("buttonclick_event", "Event", "No ads");
        IAPPurchase.try_buy_product();
    }

    #region UI Button action
    public void on_btn_start_play()
    {
        // The state change comes first; then the lobby is hidden and the in-game group shown.
        InGameMgr.inst_.change_state(eGameState.kStart);
        lobby_contents_.SetActive(false);
        in_game_group_.SetActive(true);
    }

    public void on_btn_spin_dlg()
    {
        spin_dlg_.open_ui(false);
    }

    public void show_game_center_guide(bool _show)
    {
        game_center_guide_.SetActive(_show);
    }
    #endregion

    public void set_last_menu_ui(UIMenuSequence _ui)
    {
        last_menu_ui_ = _ui;
    }

    public void clear_last_menu_ui()
    {
        // Empties the slot regardless of which caller set it.
        last_menu_ui_ = null;
    }

    public void on_back_press()
    {

        // Each open layer consumes the press in order: the more-games overlay, then the
        // game-center guide, then the held menu. Only when none is open does back pause a running
        // game or otherwise open the quit dialog.
        if (GOS_AppHelper.Instance.isShowMoreGame)
        {
            GOS_AppHelper.Instance.Close_MoreGame();
            return;
        }

        if (game_center_guide_.activeSelf)
        {
            game_center_guide_.SetActive(false);
            return;
        }
        if (null == last_menu_ui_)
        {
            if (InGameMgr.inst_.game_state == eGameState.kPlay || InGameMgr.inst_.game_state == eGameState.kInputEnd)
            {
                pause_dlg_.show_dlg();
            }
            else
            {
                quit_dlg_.show_dlg();
            }
        }
        else
        {
            last_menu_ui_.close_by_back_press();
        }
    }
}
