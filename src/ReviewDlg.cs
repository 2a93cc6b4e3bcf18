/*
 * Rating prompt with three choices. Yes and no both set is_review and save it, and yes also opens
 * the store page. Later only closes the prompt and saves nothing, so the flag stays unset.
 */
using UnityEngine;

public class ReviewDlg : UIMenuSequence
{
    public void show_dlg()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
        gameObject.SetActive(true);
        Def.set_tween_out_bounce_scale(gameObject);
        set_last_menu();
    }
    public void hide_dlg()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
        gameObject.SetActive(false);
        clear_last_menu();
    }
    public void on_btn_click_yes()
    {
        JsonDataMgr.inst_.game_.is_review = true;
        JsonDataMgr.inst_.game_.save_game_info();
        // Closes directly instead of through hide_dlg, so no click sound plays before the app
        // leaves for the store.
        gameObject.SetActive(false);
        clear_last_menu();
        Util.AppLog("buttonclick_event", "Event", "Popup Rate us");
        Application.OpenURL("market://details?id=com.crazyboat.jump.rider.bounce");
    }
    public void on_btn_click_no()
    {
        JsonDataMgr.inst_.game_.is_review = true;
        JsonDataMgr.inst_.game_.save_game_info();

        hide_dlg();
    }

    public void on_btn_click_later()
    {
        hide_dlg();
    }

    public override void close_by_back_press()
    {
        if (Def.is_tween_complete(gameObject) == false)
            return;

        hide_dlg();
    }
}
