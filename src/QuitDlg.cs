/*
 * A quit confirmation popup with a bounce-in tween. Close and back press hide it only after the
 * tween completes, and Yes calls HomeButtonClick_AOS(true) on the app helper.
 */
using UnityEngine;

public class QuitDlg : UIMenuSequence
{
    #region functions
    public void show_dlg()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.gameObject.SetActive(true);
        base.set_last_menu();
        // is_tween_complete checks this tween before any close.
        Def.set_tween_out_bounce_scale(this.gameObject);
    }
    public void hide_dlg()
    {
        // Close requests during the open tween are ignored.
        if (false == Def.is_tween_complete(this.gameObject))
        {
            return;
        }
        base.clear_last_menu();
        this.gameObject.SetActive(false);
    }

    #region event
    public void on_btn_close()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.hide_dlg();
    }
    public void on_btn_yes()
    {
        // Yes does not hide the popup or clear the last menu.
        TORREREN_AppHelper.Instance.HomeButtonClick_AOS(true);
    }
    #endregion

    #region override
    public override void close_by_back_press()
    {
        if (false == Def.is_tween_complete(this.gameObject))
        {
            return;
        }
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.hide_dlg();
    }
    #endregion
    #endregion
}
