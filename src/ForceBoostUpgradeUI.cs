/*
 * A modal prompt that shows the current boost upgrade's cost, description and level title, and
 * performs the upgrade on confirm. show_ui registers the prompt as last menu and hides the banner
 * ad. The confirm button closes it, runs the upgrade, and shows the banner again only when ads are
 * not cleared and a banner has loaded. Back press does nothing, so confirming is the only way out
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForceBoostUpgradeUI : UIMenuSequence
{
    [SerializeField]
    private Text force_upgrade_opt_ = null;
    [SerializeField]
    private Text force_upgrade_cost_ = null;
    [SerializeField]
    private Text force_upgrade_title_ = null;
    [SerializeField]
    private Transform force_upgrade_parent_ = null;
    [SerializeField]
    private Transform force_upgrade_contents_ = null;

    void Awake()
    {
        // Hidden until show_ui is called.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// The contents are moved under their parent and shown once here; the banner ad is hidden on
    /// each show of this prompt.
    /// </summary>
    void Start()
    {
        this.force_upgrade_contents_.SetParent(this.force_upgrade_parent_);
        this.force_upgrade_contents_.gameObject.SetActive(true);
    }

    #region functions
    public void show_ui()
    {
        base.set_last_menu();
        this.gameObject.SetActive(true);
        TORREREN_AppHelper.Instance.SetVisibleBannerAds(false);

        // The cost for the current boost_lv, formatted by GetDisplayGoldBeginM.
        this.force_upgrade_cost_.text =
            Util.GetDisplayGoldBeginM(JsonDataMgr.inst_.lv_boost_.Getgold_cost(JsonDataMgr.inst_.user_.boost_lv), false);

        this.force_upgrade_opt_.text = JsonDataMgr.inst_.get_boost_desc(JsonDataMgr.inst_.user_.boost_lv);
        // Localized string BOOST_TITLE_LV_ID is used as a format string, with the boost level filling {0}.
        this.force_upgrade_title_.text = 
            string.Format(JsonDataMgr.inst_.get_localize_str(Def.BOOST_TITLE_LV_ID, string.Empty), JsonDataMgr.inst_.user_.boost_lv);
    }

    #region event
    public void on_btn_force_boost_upgrade()
    {
        this.gameObject.SetActive(false);
        base.clear_last_menu();

        // The upgrade runs after the prompt has closed.
        InGameUIMgr.inst_.up_contents.on_btn_contents_lv_up();

        if(JsonDataMgr.inst_.game_.is_ad_clear == false)
        {
            if(TORREREN_AppHelper.Instance.isBannerLoaded == true)
            {
                TORREREN_AppHelper.Instance.SetVisibleBannerAds(true);
            }
        }
    }
    #endregion

    //! UIMenuSequence
    public override void close_by_back_press()
    {
    }
    #endregion

    #region property
    /// <summary>
    /// True while the prompt's object is active.
    /// </summary>
    public bool is_open { get { return this.gameObject.activeSelf; } }
    #endregion
}
