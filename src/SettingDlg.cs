/*
 * Settings dialog that copies stored options into paired on/off objects when it opens and writes
 * each toggle back when pressed. Sound and vibration are kept in the game save through
 * JsonDataMgr, while the push choice is kept in PlayerPrefs under "PUSH_NOTI". The other buttons
 * hand off to login, achievements, leaderboards, support mail, the policy pages, the store page
 * and the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDlg : UIMenuSequence
{
    private const string VERSION_FORMAT = "VER : {0}";

    [SerializeField]
    private LanguageSelectDlg lang_dlg_ = null;

    [SerializeField]
    private GameObject sound_opt_on_ = null;
    [SerializeField]
    private GameObject sound_opt_off_ = null;

    [SerializeField]
    private GameObject vive_opt_on_ = null;
    [SerializeField]
    private GameObject vive_opt_off_ = null;

    [SerializeField]
    private GameObject push_opt_on_ = null;
    [SerializeField]
    private GameObject push_opt_off_ = null;

    [SerializeField]
    private GameObject ios_group_ = null;
    [SerializeField]
    private GameObject android_group_ = null;

    [SerializeField]
    private Text language_text_ = null;

    [SerializeField]
    private Text txt_ver_ = null;

    public void show_dlg()
    {
        Util.AppLog("buttonclick_event", "Event", "Setting");

        gameObject.SetActive(true);
        set_last_menu();

        // Each option has an on object and an off object, and the stored flag makes exactly one of
        // each pair active. The flags are stored as "off", so false means the option is enabled.
        sound_opt_off_.SetActive(JsonDataMgr.inst_.game_.is_sound_off);
        sound_opt_on_.SetActive(!JsonDataMgr.inst_.game_.is_sound_off);

        vive_opt_off_.SetActive(JsonDataMgr.inst_.game_.is_vivarate_off);
        vive_opt_on_.SetActive(!JsonDataMgr.inst_.game_.is_vivarate_off);

        // With no saved value the default of 1 counts as on, so push starts enabled.
        bool is_on = 0 < PlayerPrefs.GetInt("PUSH_NOTI", 1) ? true : false;
        push_opt_off_.SetActive(!is_on);
        push_opt_on_.SetActive(is_on);

        // Only the iPhone player counts as iOS. Every other platform, the editor included, shows
        // the Android group.
        bool is_android = true;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            is_android = false;
        }
        ios_group_.SetActive(!is_android);
        android_group_.SetActive(is_android);

        Def.set_tween_out_bounce_scale(gameObject);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        update_language_text();
        lang_dlg_.open_ui(false);
        txt_ver_.text = string.Format(VERSION_FORMAT, Application.version);
    }

    public void hide_dlg()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        // The click sound plays before the tween check, so a press during the opening animation
        // still makes a sound but closes nothing.
        if (Def.is_tween_complete(gameObject) == false)
            return;

        clear_last_menu();

        gameObject.SetActive(false);
    }

    public void update_language_text()
    {
        language_text_.text = lang_dlg_.get_language_text();
    }
    public void on_btn_language_select()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        lang_dlg_.open_ui(true, this);
    }

    /// <summary>
    /// _on is the state chosen by the pressed button. It is saved inverted as is_sound_off, and the
    /// mute is applied to SoundManager at once.
    /// </summary>
    public void on_btn_sound_opt(bool _on)
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        sound_opt_off_.SetActive(!_on);
        sound_opt_on_.SetActive(_on);

        JsonDataMgr.inst_.game_.is_sound_off = !_on;
        JsonDataMgr.inst_.game_.save_game_info();

        SoundManager.s_Inst.SetMute(JsonDataMgr.inst_.game_.is_sound_off);
    }

    public void on_btn_vive_opt(bool _on)
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        vive_opt_off_.SetActive(!_on);
        vive_opt_on_.SetActive(_on);

        // Only the saved flag changes here; this dialog does nothing else with it.
        JsonDataMgr.inst_.game_.is_vivarate_off = !_on;
        JsonDataMgr.inst_.game_.save_game_info();
    }

    public void on_btn_push_opt(bool _on)
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        push_opt_off_.SetActive(!_on);
        push_opt_on_.SetActive(_on);

        // Stored as 1 or 0 so that show_dlg's greater-than-zero test reads it back correctly.
        PlayerPrefs.SetInt("PUSH_NOTI", _on ? 1 : 0);

        // Only when the system language is Korean, turning push on shows a toast. It gives the
        // current year, month, day, hour and minute and says that consent to receive advertising
        // information was recorded.
        if (_on && SystemLanguage.Korean == Application.systemLanguage)
        {
            System.DateTime dt = System.DateTime.Now;
            string unity_message = string.Format("{0}년 {1}월 {2}일 {3}시 {4}분\n 광고성 정보가 수신 동의 처리되었습니다.",
                dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute);

            SystemMsg.show_toast_msg(unity_message);
        }
    }

    public void on_btn_start_tutorial()
    {
        // Hides this dialog, starts the tutorial, then switches the UI from the lobby contents to
        // the in-game group.
        gameObject.SetActive(false);
        InGameMgr.inst_.tutorial();

        InGameUIMgr.inst_.lobby_contents.SetActive(false);
        InGameUIMgr.inst_.in_game_group.SetActive(true);
    }
    public void on_btn_review()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
        Util.AppLog("buttonclick_event", "Event", "Rate us");

        Application.OpenURL("market://details?id=com.crazyboat.jump.rider.bounce");
    }

    public void on_btn_achievements()
    {
        Util.AppLog("buttonclick_event", "Event", "Achievement");
        // When not logged in, the achievement UI opens only after a successful login and only if
        // this dialog is still active. A login that completes after the dialog closed opens
        // nothing.
        if (false == TORREREN_AppHelper.Instance.isLoginGPGS_AGC)
        {
            SystemMsg.try_game_center_login((bool _result) =>
            {
                if (_result && gameObject.activeSelf)
                {
                    SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
                    TORREREN_AppHelper.Instance.GPGS_AGC_ShowAchievementUI();
                }
            });
        }
        else
        {
            SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
            TORREREN_AppHelper.Instance.GPGS_AGC_ShowAchievementUI();
        }
    }

    public void on_btn_leader_boards()
    {
        Util.AppLog("buttonclick_event", "Event", "Android LeaderBoard");
        // Same pattern as achievements: log in first, then show the leaderboard only if the login
        // worked and the dialog is still open.
        if (false == TORREREN_AppHelper.Instance.isLoginGPGS_AGC)
        {
            SystemMsg.try_game_center_login((bool _result) =>
            {
                if (_result && gameObject.activeSelf)
                {
                    SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
                    TORREREN_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI(string.Empty);
                }
            });
        }
        else
        {
            SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
            TORREREN_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI(string.Empty);
        }
    }

    public void on_btn_restore()
    {
        Util.AppLog("buttonclick_event", "Event", "MailCS");
        // The mail request carries the user id and the app version along with a fixed subject.
        TORREREN_AppHelper.Instance.TORREREN_MailCS("Crazy Boat Restore Request", TORREREN_AppHelper.Instance.TORREREN_UserID, Application.version);
    }

    public void on_btn_privacy()
    {
        TORREREN_Policy.open_privacy();
    }

    public void on_btn_eula()
    {
        TORREREN_Policy.open_eula();
    }

    public override void close_by_back_press()
    {
        if (Def.is_tween_complete(gameObject) == false)
            return;

        // hide_dlg plays the click sound.
        hide_dlg();
    }
}
