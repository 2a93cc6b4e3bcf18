/*
 * Shows a notice message, and on close asks JsonDataMgr to record the choice not to show it next
 * time if that toggle is checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeDlg : UIMenuSequence
{
    [SerializeField]
    private Text txt_notice_ = null;
    [SerializeField]
    private Toggle chk_not_next_ = null;

    #region functions
    public void show_notice(string _msg)
    {
        base.set_last_menu();
        this.gameObject.SetActive(true);

        // Literal backslash-n pairs become real line breaks, so "a\\nb" shows on two lines.
        this.txt_notice_.text = _msg.Replace("\\n", "\n");
        // The toggle starts unchecked on every show.
        this.chk_not_next_.isOn = false;
    }

    #region event
    public void on_btn_close_notice()
    {
        base.clear_last_menu();
        if(this.chk_not_next_.isOn)
        {
            JsonDataMgr.inst_.save_notice_next_next_show();
        }
        this.gameObject.SetActive(false);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
    }
    #endregion
    //! UIMenuSequence
    public override void close_by_back_press()
    {
        this.on_btn_close_notice();
    }
    #endregion
}
