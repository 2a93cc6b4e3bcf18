/*
 * A language picker opened from SettingDlg. Each LangData ties a button image to a SystemLanguage
 * and an optional second language value. Opening highlights the saved language. Taps only change
 * the pending choice in sel_lang_, and OK saves that choice and refreshes every localized text,
 * the settings label, the upgrade contents and the boat names. Closing hands last-menu status back
 * to the parent settings dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 설정창의 다국어 선택 버튼
/// </summary>
public class LanguageSelectDlg : UIMenuSequence
{
    //! inspector
    [SerializeField]
    private Sprite selected_ = null;
    [SerializeField]
    private Sprite un_selected_ = null;
    [SerializeField]
    private List<LangData> lang_list_ = null;
    [System.Serializable]
    public class LangData
    {
        public Image btn_img_ = null;
        public int sub_lang_ = -1;
        public SystemLanguage lang_ = SystemLanguage.Unknown;
    }

    private SettingDlg parent_ui_ = null;
    /// <summary>
    /// The pending choice between a tap and OK.
    /// </summary>
    private SystemLanguage sel_lang_ = SystemLanguage.Unknown;

    #region functions
    /// <summary>
    /// Closing passes null but does not clear parent_ui_, so on close, last-menu status goes back
    /// to the parent set when the picker opened.
    /// </summary>
    public void open_ui(bool _open, SettingDlg _parent = null)
    {
        this.gameObject.SetActive(_open);
        if (true == _open)
        {
            base.set_last_menu();
            this.parent_ui_ = _parent;
            this.select_language(JsonDataMgr.inst_.game_.langage);
        }
        else if (null != this.parent_ui_)
        {
            InGameUIMgr.inst_.set_last_menu_ui(this.parent_ui_);
        }
    }
    /// <summary>
    /// Returns the label of the button that matches the saved language through lang_ or sub_lang_.
    /// If several match, the later one wins, and an empty string is returned when none match.
    /// </summary>
    public string get_language_text()
    {
        int lang = JsonDataMgr.inst_.game_.langage;

        GameObject lang_obj = null;
        foreach (LangData data in this.lang_list_)
        {
            if ( (int)data.lang_ == lang)
            {
                lang_obj = 
                    Util.find_game_object(data.btn_img_.gameObject, "Text");
            }
            else if(-1 != data.sub_lang_)
            {
                if(data.sub_lang_ == lang)
                {
                    lang_obj = 
                        Util.find_game_object(data.btn_img_.gameObject, "Text");
                }
            }
        }

        if(null == lang_obj)
        {
            return string.Empty;
        }

        Text lang_text = lang_obj.GetComponent<Text>();
        return lang_text.text;
    }

    #region event
    public void on_btn_close()
    {
        this.open_ui(false, null);
    }
    public void on_btn_ok()
    {
        // Closes first so the parent takes last-menu status back, then stops early if the choice
        // did not change.
        this.open_ui(false, null);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);

        if (JsonDataMgr.inst_.game_.langage == (int)this.sel_lang_)
        {
            return;
        }

        JsonDataMgr.inst_.game_.langage = (int)this.sel_lang_;
        JsonDataMgr.inst_.game_.save_game_info();
        JsonDataMgr.inst_.setup_localize_language(this.sel_lang_);
        // Only active LocalizeText objects are refreshed, because includeInactive is not passed.
        LocalizeText[] localize_texts = InGameUIMgr.inst_.transform.GetComponentsInChildren<LocalizeText>();
        for (int i = 0; i < localize_texts.Length; i++)
        {
            localize_texts[i].RefreshLocalizeText();
        }

        // parent_ui_ is set only by open_ui(true), so OK relies on the picker having been opened
        // with its parent.
        this.parent_ui_.update_language_text();
        InGameUIMgr.inst_.up_contents.show_contents();

        InGameUIMgr.inst_.boat_selector.on_language_changed();
    }
    public void on_btn_language_select(int _lang)
    {
        this.select_language(_lang);
    }
    #endregion

    //! UIMenuSequence
    public override void close_by_back_press()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
        this.open_ui(false, null);
    }
    #endregion

    #region internal_function
    /// <summary>
    /// Every button whose lang_ or sub_lang_ equals the choice shows the selected sprite, and all
    /// others show the unselected sprite.
    /// </summary>
    private void select_language(int _lang)
    {
        this.sel_lang_ = (SystemLanguage)_lang;

        foreach (LangData data in this.lang_list_)
        {
            if (data.lang_ == this.sel_lang_)
            {
                data.btn_img_.sprite = this.selected_;
            }
            else if(-1 != data.sub_lang_)
            {
                if (data.sub_lang_ == _lang)
                {
                    data.btn_img_.sprite = this.selected_;
                }
                else
                {
                    data.btn_img_.sprite = this.un_selected_;
                }
            }
            else
            {
                data.btn_img_.sprite = this.un_selected_;
            }
        }
    }
    #endregion
}
