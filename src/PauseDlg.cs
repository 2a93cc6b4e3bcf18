/*
 * A pause menu. show_dlg stops the boat and the music, plays an open tween, freezes time with
 * timeScale 0, and logs a game_clear event with Result "P" and the seconds since game_enter_time_.
 * Resume, home and back press all wait until the open tween completes, then hide the menu and
 * restore timeScale 1. Resume also resets the entry timestamp and logs a game_enter of type
 * "Resume". Nothing opens while a Tutorial instance exists.
 */
using UnityEngine;

public class PauseDlg : UIMenuSequence
{
    #region functions
    public void show_dlg()
    {
        if(null != Tutorial.inst_)
        {
            return;
        }
        this.gameObject.SetActive(true);
        base.set_last_menu();
        InGameMgr.inst_.boat.on_pause();
        SoundManager.s_Inst.StopBGM();

        // The tween this starts is what is_tween_complete later checks before any close.
        Def.set_tween_out_bounce_scale(this.gameObject);
        Time.timeScale = 0.0f;
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        // ParseExact needs this exact format, which on_btn_resume also writes, and it throws
        // FormatException on any mismatch.
        System.DateTime game_start_date = System.DateTime.ParseExact(InGameMgr.inst_.game_enter_time_,
            "yyyy-MM-dd HH:mm:ss", JsonDataMgr.KR_Format_);
        // For example, entering at 10:00:00 and pausing at 10:02:30 logs 150 seconds.
        System.TimeSpan cur_play_time = System.DateTime.Now - game_start_date;
        //! appLog n 게임 클리어
        Util.AppLog("game_clear",
            "Result", "P",
            "enter_type", InGameMgr.inst_.game_enter_type_,
            "Level", (JsonDataMgr.inst_.user_.level + 1),
            "Level_Dist", 0,
            "Best", "N",
            "Speed", JsonDataMgr.inst_.user_.speed_lv,
            "Booster", JsonDataMgr.inst_.user_.boost_lv,
            "Bounciness", JsonDataMgr.inst_.user_.bounce_lv,
            "Offline_rewards", JsonDataMgr.inst_.user_.offline_lv,
            "cur_playtime_dt", (int)(cur_play_time.TotalSeconds),
            "enter_time", InGameMgr.inst_.game_enter_time_);
    }
    public void hide_dlg()
    {
        // Closing is refused while the open tween is still running.
        if(false == Def.is_tween_complete(this.gameObject))
        {
            return;
        }
        base.clear_last_menu();
        this.gameObject.SetActive(false);
        // Restores normal time after the freeze in show_dlg.
        Time.timeScale = 1.0f;
    }

    #region event
    public void on_btn_resume()
    {
        // As with home, resuming waits for the open tween, which hide_dlg would refuse.
        if ( false == Def.is_tween_complete(this.gameObject) )
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.hide_dlg();
        InGameMgr.inst_.boat.on_resume();

        // A fresh entry time, so the next pause measures from this resume.
        InGameMgr.inst_.game_enter_time_ = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        InGameMgr.inst_.game_enter_type_ = "Resume";

        //! app log n 게임 입장.
        Util.AppLog("game_enter", "Boat", InGameMgr.inst_.boat.skin_id,
            "Level", (JsonDataMgr.inst_.user_.level + 1),
            "enter_type", InGameMgr.inst_.game_enter_type_,
            "enter_time", InGameMgr.inst_.game_enter_time_);
    }
    public void on_btn_home()
    {
        if ( false == Def.is_tween_complete(this.gameObject) )
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.hide_dlg();
        // The camera is sent home before the state changes to kResetPlay.
        ObjectMgr.inst_.cam_script_.on_pause_to_home();
        InGameMgr.inst_.change_state(eGameState.kResetPlay);
    }
    #endregion
    //! UIMenuSequence
    public override void close_by_back_press()
    {
        if(false == Def.is_tween_complete(this.gameObject))
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.hide_dlg();
    }
    #endregion
}
