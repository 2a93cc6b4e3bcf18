/*
 * Offers up to two gift skins and grants them with one button. check_gift_reward_open queues each
 * gift whose limit date is set and which is not yet owned, and opens the dialog if at least one
 * was queued. on_btn_get adds and unlocks the queued skins, saves, and passes the list to
 * skin_add_event.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GiftRewardDlg : UIMenuSequence
{
    private List<int> gift_skins_ = new List<int>();

    #region functions
    public void check_gift_reward_open()
    {
        DateTime endDate = JsonDataMgr.inst_.get_gift1_limit();
        DateTime endDate2 = JsonDataMgr.inst_.get_gift2_limit();
        bool is_open = false;

        // DateTime.MinValue means there is no gift1 period, so gift1 is not checked.
        if (DateTime.MinValue != endDate)
        {
            int gift1 = JsonDataMgr.inst_.gift1_id();
            if (false ==
                JsonDataMgr.inst_.game_.is_owned_skin_id(gift1))
            {
                is_open = true;
                this.gift_skins_.Add(gift1);
            }
        }

        if (DateTime.MinValue != endDate2)
        {
            int gift2 = JsonDataMgr.inst_.gift2_id();
            if (false ==
                JsonDataMgr.inst_.game_.is_owned_skin_id(gift2))
            {
                is_open = true;
                this.gift_skins_.Add(gift2);
            }
        }

        if(true == is_open)
        {
            this.gameObject.SetActive(true);
            base.set_last_menu();
        }
    }

    #region event
    public void on_btn_get()
    {
        this.gameObject.SetActive(false);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);

        // With nothing queued, the button only hides the dialog.
        if (0 < this.gift_skins_.Count)
        {
            foreach (int _skin_id in this.gift_skins_)
            {
                JsonDataMgr.inst_.game_.add_skin(_skin_id);
                InGameUIMgr.inst_.boat_selector.on_unlock_skin(_skin_id);         
            }

            JsonDataMgr.inst_.game_.save_game_info();
            // The queued list is handed over by ref.
            ObjectMgr.inst_.level_produce_.skin_add_event(ref this.gift_skins_);
            InGameUIMgr.inst_.on_boat_select_mode(true);

            base.clear_last_menu();
        }
    }
    #endregion
    //! UIMenuSequence
    public override void close_by_back_press()
    {
        // Back press takes the gifts, just like the button.
        this.on_btn_get();
    }
    #endregion
}
