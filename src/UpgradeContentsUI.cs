/*
 * Runs the upgrade panel with four tabs, speed, boost, bounce and offline gold, each paired with a
 * level table in JsonDataMgr and a user level. Changing tabs calls update_button_select to restyle
 * the tabs, then fill_update_contents to work out the cost, the texts and whether the gold button
 * works. An upgrade goes through upgrade_contents, paid in gold or granted after a rewarded ad. At
 * most one tab holds an ad offer at a time; set_random_ads_upgrdade creates it, and it is cleared
 * when used or when that tab reaches its top level. cur_contents_, cur_gold_cost_, is_enabled_ and
 * each tab's is_ads_enable_ are shared by these methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class UpgradeContentsUI : MonoBehaviour
{
    private const float BTN_TW_TIME = 1.0f;
    /// <summary>
    /// Added to y when ads are cleared; negative, so the panel moves down by 130 units.
    /// </summary>
    private const float NO_ADS_UI_HEIGHT = -130f;

    /// <summary>
    /// tab_groups_ is indexed by (int)eUpgradeContents and walked 0 to 3, so it needs four entries
    /// in kSpeed, kBoost, kBounce, kOfflineGold order.
    /// </summary>
    [System.Serializable]
    public class TabGroup
    {
        public GameObject ads_enanbled_marker_;
        public GameObject disabled_;
        public Button btn_;
        public Image icon_;
        public bool is_ads_enable_;
    }

    [SerializeField]
    private List<TabGroup> tab_groups_;
    [SerializeField]
    private List<Image> contents_bg_;
    [SerializeField]
    private Button btn_upgrade_;
    [SerializeField]
    private GameObject upgrade_disable_;
    [SerializeField]
    private GameObject btn_upgrade_ads_;
    [SerializeField]
    private Text txt_up_;
    [SerializeField]
    private Text upgrade_cost_;
    [SerializeField]
    private Image upgrade_icon_;
    [SerializeField]
    private Image title_bar_;
    [SerializeField]
    private Text txt_desc_main_;
    [SerializeField]
    private Text txt_desc_opt_;

    /// <summary>
    /// kError means no tab chosen yet; the first show_contents replaces it with kSpeed.
    /// </summary>
    private eUpgradeContents cur_contents_ = eUpgradeContents.kError;
    /// <summary>
    /// Cost of the next level of the current tab; fill_update_contents sets it, the gold button and
    /// the upgrade log read it.
    /// </summary>
    private long cur_gold_cost_ = 0;
    /// <summary>
    /// True only when the tab is below its top level and gold covers cur_gold_cost_.
    /// </summary>
    private bool is_enabled_ = false;

    private readonly Color SPEED_BG_COLOR   = new Color(0.960f, 0.341f, 0.364f, 1.0f);
    private readonly Color BOOST_BG_COLOR   = new Color(0.996f, 0.678f, 0.372f, 1.0f);
    private readonly Color BOUNCE_BG_COLOR  = new Color(0.219f, 0.737f, 0.611f, 1.0f);
    private readonly Color OFFLINE_BG_COLOR = new Color(0.709f, 0.333f, 0.984f, 1.0f);
    private readonly Color SPEED_TITLE_COLOR   = new Color(0.854f, 0.239f, 0.262f, 1.0f);
    private readonly Color BOOST_TITLE_COLOR   = new Color(0.960f, 0.596f, 0.247f, 1.0f);
    private readonly Color BOUNCE_TITLE_COLOR  = new Color(0.074f, 0.623f, 0.490f, 1.0f);
    private readonly Color OFFLINE_TITLE_COLOR = new Color(0.627f, 0.282f, 0.874f, 1.0f);
    private readonly Color DISABLED_ICON_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.6f);
    private readonly Color ENABLED_ICON_COLOR = Color.white;
    private readonly Color ENABLED_GOLD_COLOR = new Color(0.858f, 0.368f, 0.101f, 1.0f);
    private readonly Color ENABLED_UP_ICON_COLOR = new Color(0.984f, 0.537f, 0.298f, 1.0f);
    private readonly Color DISABLED_UP_TXT_COLOR = new Color(0.396f, 0.388f, 0.368f, 1.0f);
    private readonly Color DISABLED_ICON_GOLD_TXT_COLOR = new Color(0.756f, 0.756f, 0.756f, 1.0f);

    private void Awake()
    {
        btn_upgrade_.transform.localScale = Vector3.one;
    }

    public void show_contents()
    {
        if (eUpgradeContents.kError == cur_contents_)
        {
            cur_contents_ = eUpgradeContents.kSpeed;
            update_button_select();
        }

        // Refreshed before activation, so the panel opens with current gold and levels.
        fill_update_contents();

        gameObject.SetActive(true);

        btn_upgrade_.transform.localScale = Vector3.one;
    }

    public void hide_contents()
    {
        gameObject.SetActive(false);
    }

    public void set_ad_clear_pos(bool _is_clear)
    {
        RectTransform rect = this.gameObject.GetComponent<RectTransform>();

        // Only true moves the panel; a second call with true moves it again, to -260 in total.
        if (true == _is_clear)
        {
            Vector2 anchor = rect.anchoredPosition;
            anchor.y += NO_ADS_UI_HEIGHT;
            rect.anchoredPosition = anchor;
        }
    }

    public void on_btn_tab(int _type)
    {
        // _type is taken as the enum value directly and must be 0 to 3.
        cur_contents_ = (eUpgradeContents)_type;

        update_button_select();
        fill_update_contents();

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
    }

    public void on_btn_contents_lv_up()
    {
        JsonDataMgr json_mgr = JsonDataMgr.inst_;
        // Gold is checked again here because it may have changed since is_enabled_ was last
        // computed.
        if(cur_gold_cost_ > json_mgr.user_.gold)
        {
            return;
        }

        if (false == is_enabled_)
        {
            return;
        }

        // Gold is taken off before the level goes up.
        json_mgr.user_.add_gold(-cur_gold_cost_);
        upgrade_contents(cur_contents_);
    }

    public void on_btn_ads_contents_lv_up()
    {
        // The offer and its button are removed before the ad is shown, so they are gone whether or
        // not the reward is earned.
        btn_upgrade_ads_.SetActive(false);
        tab_groups_[(int)cur_contents_].is_ads_enable_ = false;
        InGameMgr.inst_.full_complete_cnt = 0;

        if(true == GOS_AppHelper.Instance.isVideoAdsAble)
        {
            GOS_AppHelper.Instance.ShowRewardedAds((bool _complete) =>
            {
                if(true == _complete)
                {
                    // Passes true so no gold is taken and the log records "Ad".
                    upgrade_contents(cur_contents_, true);
                }
            });
        }
    }

    public void set_random_ads_upgrdade()
    {
        if(false == GOS_AppHelper.Instance.isVideoAdsAble)
        {
            return;
        }

        // Leaves if any tab already carries an offer, keeping at most one.
        foreach (var iter in tab_groups_)
        {
            if (true == iter.is_ads_enable_)
            {
                return;
            }
        }

        // The integer Range excludes 4, so it picks 0 to 3.
        eUpgradeContents next_target = (eUpgradeContents)UnityEngine.Random.Range(0, 4);
        JsonDataMgr json = JsonDataMgr.inst_;
        bool is_enable = false;
        switch (next_target)
        {
            case eUpgradeContents.kSpeed:
                // The top level is Count - 1. Example: 21 rows and speed_lv 20 gives 20 > 20,
                // false, so no offer is made on this call.
                is_enable = (json.lv_speed_.JsonData_.Count - 1) > json.user_.speed_lv;
                break;
            case eUpgradeContents.kBoost:
                is_enable = (json.lv_boost_.JsonData_.Count - 1) > json.user_.boost_lv;
                break;
            case eUpgradeContents.kBounce:
                is_enable = (json.lv_bounce_.JsonData_.Count - 1) > json.user_.bounce_lv;
                break;
            case eUpgradeContents.kOfflineGold:
                is_enable = (json.lv_offline_.JsonData_.Count - 1) > json.user_.offline_lv;
                break;
        }

        tab_groups_[(int)next_target].is_ads_enable_ = is_enable;
        update_button_select();
        fill_update_contents();
    }

    /// <summary>
    /// Fills the panel for cur_contents_ from the current level's cost and description and decides
    /// which buttons work.
    /// </summary>
    private void fill_update_contents()
    {
        JsonDataMgr json = JsonDataMgr.inst_;
        switch (cur_contents_)
        {
            case eUpgradeContents.kSpeed:
                {
                    cur_gold_cost_ = json.lv_speed_.Getgold_cost(json.user_.speed_lv);
                    txt_desc_opt_.text = json.get_speed_desc(json.user_.speed_lv);
                    txt_desc_main_.text = string.Format(json.get_localize_str(Def.SPEED_TITLE_LV_ID), json.user_.speed_lv);
                    is_enabled_ = (json.lv_speed_.JsonData_.Count - 1) > json.user_.speed_lv;
                }
                break;
            case eUpgradeContents.kBoost:
                {
                    cur_gold_cost_ = json.lv_boost_.Getgold_cost(json.user_.boost_lv);
                    txt_desc_opt_.text = json.get_boost_desc(json.user_.boost_lv);
                    txt_desc_main_.text = string.Format(json.get_localize_str(Def.BOOST_TITLE_LV_ID), json.user_.boost_lv);
                    is_enabled_ = (json.lv_boost_.JsonData_.Count - 1) > json.user_.boost_lv;
                }
                break;
            case eUpgradeContents.kBounce:
                {
                    cur_gold_cost_ = json.lv_bounce_.Getgold_cost(json.user_.bounce_lv);
                    txt_desc_opt_.text = json.get_bounce_desc(json.user_.bounce_lv);
                    txt_desc_main_.text = string.Format(json.get_localize_str(Def.BOUNCE_TITLE_LV_ID), json.user_.bounce_lv);
                    is_enabled_ = (json.lv_bounce_.JsonData_.Count - 1) > json.user_.bounce_lv;
                }
                break;
            case eUpgradeContents.kOfflineGold:
                {
                    cur_gold_cost_ = json.lv_offline_.Getgold_cost(json.user_.offline_lv);
                    txt_desc_opt_.text = json.get_offline_desc(json.user_.offline_lv);
                    txt_desc_main_.text = string.Format(json.get_localize_str(Def.OFFLINE_TITLE_LV_ID), json.user_.offline_lv);
                    is_enabled_ = (json.lv_offline_.JsonData_.Count - 1) > json.user_.offline_lv;
                }
                break;
        }

        // An ad offer ends when its tab reaches max level.
        if (false == is_enabled_)
        {
            // This runs before the gold check, so lacking gold alone never removes an ad offer.
            tab_groups_[(int)cur_contents_].is_ads_enable_ = false;
        }

        // Example: cost 500, gold 300 turns the gold button off, yet with an ad offer the ad
        // button stays and the colors below stay enabled.
        if (true == is_enabled_ &&
            cur_gold_cost_ > json.user_.gold)
        {
            is_enabled_ = false;
        }
        // The cost is shown even when the button is off.
        upgrade_cost_.text = Util.GetDisplayGoldBeginM(cur_gold_cost_);

        btn_upgrade_ads_.SetActive(tab_groups_[(int)cur_contents_].is_ads_enable_);
        // Disabling the Button component makes it ignore clicks; upgrade_disable_ is the overlay
        // shown in its place.
        btn_upgrade_.enabled = is_enabled_;
        upgrade_disable_.SetActive(is_enabled_ == false);

        // Shown as enabled when either the gold path or the ad path is open.
        if (true == is_enabled_ ||
            true == tab_groups_[(int)cur_contents_].is_ads_enable_)
        {
            txt_up_.color = ENABLED_ICON_COLOR;
            upgrade_cost_.color = ENABLED_GOLD_COLOR;
            upgrade_icon_.color = ENABLED_UP_ICON_COLOR;
        }
        else
        {
            txt_up_.color = DISABLED_UP_TXT_COLOR;
            upgrade_cost_.color = DISABLED_ICON_GOLD_TXT_COLOR;
            upgrade_icon_.color = DISABLED_ICON_GOLD_TXT_COLOR;
        }
    }

    /// <summary>
    /// The selected tab's button is disabled so it can't be picked again; the title bar and
    /// background follow its color.
    /// </summary>
    private void update_button_select()
    {
        for (int i = 0; i < 4; ++i)
        {
            if ((int)cur_contents_ == i)
            {
                tab_groups_[i].btn_.enabled = false;
                tab_groups_[i].disabled_.SetActive(false);
                tab_groups_[i].icon_.color = ENABLED_ICON_COLOR;

                title_bar_.color = get_title_color(cur_contents_);
                Color bg_color = get_bg_color(cur_contents_);
                foreach (var iter in contents_bg_)
                {
                    iter.color = bg_color;
                }

                // The selected tab hides its marker, since btn_upgrade_ads_ already shows its
                // offer.
                tab_groups_[i].ads_enanbled_marker_.SetActive(false);
            }
            else
            {
                tab_groups_[i].btn_.enabled = true;
                tab_groups_[i].disabled_.SetActive(true);
                tab_groups_[i].icon_.color = DISABLED_ICON_COLOR;

                tab_groups_[i].ads_enanbled_marker_.SetActive(tab_groups_[i].is_ads_enable_);
            }
        }
    }

    /// <summary>
    /// The level rises by one with no cap here; callers gate it, the gold path through is_enabled_
    /// and the ad path through an offer that is cleared at the top level.
    /// </summary>
    private void upgrade_contents(eUpgradeContents _target, bool _is_ad_reward = false)
    {
        JsonDataMgr json = JsonDataMgr.inst_;
        string tab_name = string.Empty;
        switch (_target)
        {
            case eUpgradeContents.kSpeed:
                {
                    json.user_.speed_lv += 1;
                    tab_name = "Speed";
                }
                break;
            case eUpgradeContents.kBoost:
                {
                    json.user_.boost_lv += 1;
                    tab_name = "Booster";
                }
                break;
            case eUpgradeContents.kBounce:
                {
                    json.user_.bounce_lv += 1;
                    tab_name = "Bounciness";
                }
                break;
            case eUpgradeContents.kOfflineGold:
                {
                    json.user_.offline_lv += 1;
                    tab_name = "Offline_rewards";
                }
                break;
        }

        // cur_gold_cost_ still holds the price of the level just bought, as fill_update_contents
        // runs only afterwards; for ad upgrades it is the price that was not paid.
        Util.AppLog("upgrade_buy", "Speed", json.user_.speed_lv, "Booster", json.user_.boost_lv, "Bounciness", json.user_.bounce_lv,
                                   "Offline_rewards", json.user_.offline_lv,
                                   "Buy", (true==_is_ad_reward? "Ad":"Coin"),
                                   "Count", (int)cur_gold_cost_,
                                   "UserCoin", (int)json.user_.gold,
                                   "Level", (json.user_.level+1),
                                   "upgrade_tab", tab_name);

        // Refreshes the next cost and button state, then saves and recomputes stats before the
        // achievements read the new levels.
        fill_update_contents();
        json.user_.save_user_info();
        json.user_.calculate_stat_data();
        check_upgrade_achievements();

        ani_upgrade();
        InGameMgr.inst_.boat.on_boat_upgrade();

        InGameUIMgr.inst_.update_top_ui_info();

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Upgrade", false, 0.6f);
    }

    /// <summary>
    /// Uses the highest of the four levels. The thresholds add up, so a level of 25 asks to unlock
    /// both the 10 and 20 achievements, on every upgrade.
    /// </summary>
    private void check_upgrade_achievements()
    {
        int max_value = JsonDataMgr.inst_.user_.speed_lv;
        if (max_value < JsonDataMgr.inst_.user_.boost_lv)
        {
            max_value = JsonDataMgr.inst_.user_.boost_lv;
        }
        if (max_value < JsonDataMgr.inst_.user_.bounce_lv)
        {
            max_value = JsonDataMgr.inst_.user_.bounce_lv;
        }
        if (max_value < JsonDataMgr.inst_.user_.offline_lv)
        {
            max_value = JsonDataMgr.inst_.user_.offline_lv;
        }

        if (10 <= max_value)
        {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("YOUR_ACHIEVEMENT_ID_UPGRADE_10", 100f);
        }
        if (20 <= max_value)
        {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("YOUR_ACHIEVEMENT_ID_UPGRADE_20", 100f);
        }

        if (30 <= max_value)
        {
            GOS_AppHelper.Instance.GPGS_AGC_UnlockAchievement("YOUR_ACHIEVEMENT_ID_UPGRADE_30", 100f);
        }
    }

    private Color get_title_color(eUpgradeContents _type)
    {
        switch (_type)
        {
            case eUpgradeContents.kSpeed: return SPEED_TITLE_COLOR;
            case eUpgradeContents.kBoost: return BOOST_TITLE_COLOR;
            case eUpgradeContents.kBounce: return BOUNCE_TITLE_COLOR;
            case eUpgradeContents.kOfflineGold: return OFFLINE_TITLE_COLOR;
        }

        // Reached for kError or any value outside the four tabs.
        return Color.white;
    }

    private Color get_bg_color(eUpgradeContents _type)
    {
        switch(_type)
        {
            case eUpgradeContents.kSpeed: return SPEED_BG_COLOR;
            case eUpgradeContents.kBoost: return BOOST_BG_COLOR;
            case eUpgradeContents.kBounce: return BOUNCE_BG_COLOR;
            case eUpgradeContents.kOfflineGold: return OFFLINE_BG_COLOR;
        }

        return Color.white;
    }

    private void ani_upgrade()
    {
        Animator contents_Animator = btn_upgrade_.GetComponent<Animator>();
        // Restarts "run" on layer 0 from time 0, so back-to-back upgrades replay it from the
        // start.
        contents_Animator.Play("run", 0, 0);
    }
}
