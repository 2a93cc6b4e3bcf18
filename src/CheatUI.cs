/*
 * A debug panel whose buttons edit saved user and game data directly: gold, upgrade levels, player
 * level, best distance, language and granted skins. on_btn_cheat_open caches JsonDataMgr and its
 * user_ the first time it runs. The gold, downgrade, level and best-score buttons use those cached
 * fields, so the panel has to be opened once before they work. Each change is saved, and then the
 * UI it affects is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 체트기능 수행.
/// </summary>
public class CheatUI : MonoBehaviour
{
    [SerializeField]
    private GameObject group_ = null;
    [SerializeField]
    private Text cur_lang_ = null;
    [SerializeField]
    private Toggle crazy_opt_ = null;

    private UserInfo user_ = null;
    private JsonDataMgr json_ = null;
    private List<int> boat_rewards_ = new List<int>();
    /// <summary>
    /// Reads the toggle's live state every time.
    /// </summary>
    public bool is_crazy_opt { get { return crazy_opt_.isOn; } }

    void Awake()
    {
        this.group_.SetActive(false);
    }

    #region functions
    public void on_btn_cheat_open()
    {
        this.group_.SetActive(!this.group_.activeSelf);

        // Cached lazily on the first open and kept afterwards.
        if(this.json_ == null)
        {
            this.json_ = JsonDataMgr.inst_;
            this.user_ = json_.user_;
        }

        // The language is stored as the int value of SystemLanguage.
        SystemLanguage cur_lang = (SystemLanguage)JsonDataMgr.inst_.game_.langage;
        this.cur_lang_.text = cur_lang.ToString();
    }
    public void on_btn_cheat_close()
    {
        this.group_.SetActive(false);
        this.gameObject.SetActive(false);
    }
    public void on_btn_gold_add(int _gold_add)
    {
        this.user_.add_gold(_gold_add);
        this.user_.save_user_info();
        InGameUIMgr.inst_.update_top_ui_info();
    }
    public void on_btn_cheat_tutorial()
    {
        InGameMgr.inst_.tutorial();
        InGameUIMgr.inst_.lobby_contents.SetActive(false);
        InGameUIMgr.inst_.in_game_group.SetActive(true);
    }
    public void on_btn_speed_down()
    {
        // Levels stop at 0, and a button press at 0 does nothing.
        if (0 >= this.user_.speed_lv) return;

        this.user_.speed_lv--;
        this.user_.save_user_info();
        this.user_.calculate_stat_data();
        InGameUIMgr.inst_.up_contents.show_contents();
    }
    public void on_btn_boost_down()
    {
        if (0 >= this.user_.boost_lv) return;

        this.user_.boost_lv--;
        this.user_.calculate_stat_data();
        this.user_.save_user_info();
        InGameUIMgr.inst_.up_contents.show_contents();
    }
    public void on_btn_bounce_down()
    {
        if (0 >= this.user_.bounce_lv) return;

        this.user_.bounce_lv--;
        this.user_.calculate_stat_data();
        this.user_.save_user_info();
        InGameUIMgr.inst_.up_contents.show_contents();
    }
    public void on_btn_offline_down()
    {
        if (0 >= this.user_.offline_lv) return;

        this.user_.offline_lv--;
        this.user_.calculate_stat_data();
        this.user_.save_user_info();
        InGameUIMgr.inst_.up_contents.show_contents();
    }
    public void on_btn_language_select(int _lang)
    {
        JsonDataMgr.inst_.game_.langage = _lang;
        JsonDataMgr.inst_.game_.save_game_info();

        this.cur_lang_.text = ((SystemLanguage)_lang).ToString();
        JsonDataMgr.inst_.setup_localize_language((SystemLanguage)_lang);
        
        // Refreshes every LocalizeText under InGameUIMgr so the new language appears at once. Only
        // active ones are found, because includeInactive is not passed.
        LocalizeText[] localize_texts = InGameUIMgr.inst_.transform.GetComponentsInChildren<LocalizeText>();
        for(int i = 0; i < localize_texts.Length; i++)
        {
            localize_texts[i].RefreshLocalizeText();
        }
    }
    public void on_btn_get_random_special_boat()
    {
        int count = JsonDataMgr.inst_.boat_random_.JsonData_.Count;
        // Random.Range with ints excludes the upper bound, so the row is 0 to count-1.
        int rand_index = UnityEngine.Random.Range(0, count);

        // The reward list is kept across presses and handed by ref to skin_add_event.
        boat_rewards_.Add(JsonDataMgr.inst_.boat_random_.Getskin_id(rand_index));
        // The skin just rolled is the last element; earlier ones may still wait for their show.
        int reward_skin = boat_rewards_[boat_rewards_.Count - 1];

        JsonDataMgr.inst_.game_.add_skin(reward_skin);
        JsonDataMgr.inst_.game_.save_game_info();

        InGameUIMgr.inst_.boat_selector.on_unlock_skin(reward_skin);
        ObjectMgr.inst_.level_produce_.skin_add_event(ref boat_rewards_);
        InGameUIMgr.inst_.on_boat_select_mode(true);
    }
    public void on_btn_level_up(int _lv)
    {
        // _lv may be negative.
        int level = this.user_.level + _lv;
        // The target must be from 0 up to the lv_obj_ row count, inclusive. For example, level 3
        // with _lv 2 gives 5.
        if (0 > level) return;
        if (this.json_.lv_obj_.JsonData_.Count < level) return;

        //! 이전 레벨부터 목표 레벨 까지 보상으로 지급해야되는 스킨들 리스트 업.
        int old_level = this.user_.level;
        // Only raising the level grants skins. Going from 3 to 5 checks the rewards for levels 3
        // and 4.
        if(level > old_level)
        {
            int reward_skin = 0;
            for (int i = old_level; level > i; ++i)
            {
                reward_skin = this.json_.get_reward_skin_id_by_level(i);
                // A value of 0 or below means that level gives no skin.
                if (0 < reward_skin)
                {
                    this.json_.game_.add_skin(reward_skin);
                    InGameUIMgr.inst_.boat_selector.on_unlock_skin(reward_skin);

                    //! 적용중인 보트도 교체함.
                    Vector2 size = Vector2.zero;
                    float col_z_pos = 0f;
                    float ani_y_pos = 0f;
                    float height_offset = 0f;
                    string prefab_path = string.Empty;
                    JsonDataMgr.inst_.get_boat_skin_data(reward_skin, ref prefab_path, ref size, ref col_z_pos, ref ani_y_pos, ref height_offset);
                    // Each reward is equipped in turn, so the last one in the range ends up on the
                    // boat.
                    InGameMgr.inst_.boat.set_boat(reward_skin, prefab_path, size, col_z_pos, ani_y_pos, height_offset);
                }
            }

            // Game info is saved once, after all grants.
            this.json_.game_.save_game_info();       
        }


        // The new level is saved whether it went up or down.
        this.user_.level = level;
        this.user_.save_user_info();

        this.user_.calculate_stat_data();

        InGameUIMgr.inst_.update_top_ui_info();
    }
    public void on_btn_best_score_del()
    {
        this.user_.best_dist = 0;
        this.user_.save_user_info();
        InGameUIMgr.inst_.update_top_ui_info();
    }
    #endregion
}
