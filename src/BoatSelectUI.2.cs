using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 스킨 선택 화면 UI 코드
/// </summary>
public class BoatSelectUI : UIMenuSequence
{
    /// <summary>
    /// The window slides 1200 units down from its scene position when opening and returns when
    /// closing.
    /// </summary>
    private const float Y_MOVE_VALUE = -1200.0f;
    private const float TWEEN_DURATION = 0.3f;

    [SerializeField]
    private Transform select_window_ = null;
    [SerializeField]
    private GameObject new_btn_mark_ = null;
    [SerializeField]
    private GameObject level_info_ = null;
    [SerializeField]
    private Text txt_level_ = null;
    [SerializeField]
    private Text txt_currency_ = null;
    private BoatScrollUI scroll_ui_ = null;
    private int new_marked_play_cnt_ = 0;
    private float window_start_y_ = 0f;
    private bool is_open_ = false;
    public bool is_opened { get { return this.is_open_; } }

    void Awake()
    {
        this.is_open_ = false;
        // The start y is stored before any tween runs, so closing always returns to the scene
        // position.
        this.window_start_y_ = this.select_window_.localPosition.y;
        this.level_info_.SetActive(false);
        this.select_window_.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before on_language_changed, on_unlock_skin or on_btn_open_ui, because those use
    /// scroll_ui_.
    /// </summary>
    public void initialize_skin_list()
    {
        this.scroll_ui_ = this.select_window_.GetComponent<BoatScrollUI>();
        this.scroll_ui_.create_skin_list();
    }
    public void on_language_changed()
    {
        this.scroll_ui_.on_language_change();
    }

    //! 레벨업으로 인한 스킨 획득시 호출.
    public void on_unlock_skin(int _skin_id)
    {
        bool is_gained = this.scroll_ui_.on_unlock_skin(_skin_id);
        // The play count is recorded only when the mark first turns on, so later unlocks do not
        // extend how long it is shown.
        if(is_gained == true && this.new_btn_mark_.activeSelf == false)
        {
            this.new_btn_mark_.SetActive(true);
            this.new_marked_play_cnt_ = InGameMgr.inst_.game_play_cnt;
        }
    }
    public void on_reset_game()
    {
        // Reset in the same game that showed the mark keeps it, so the player sees it at least one
        // reset later.
        if (this.new_marked_play_cnt_ == InGameMgr.inst_.game_play_cnt)
        {
            return;//! 뉴 마크 표시한 게임에서 리셋.
        }

        this.new_btn_mark_.SetActive(false);
        this.scroll_ui_.set_hide_new_mark();
    }

    #region functions
    public void on_btn_open_ui()
    {
        if(this.is_open_ == false)
        {
            this.select_window_.gameObject.SetActive(true);
            this.select_window_.DOLocalMoveY(this.window_start_y_ + Y_MOVE_VALUE, TWEEN_DURATION);
            this.level_info_.SetActive(true);
            base.set_last_menu();
            this.txt_currency_.text = JsonDataMgr.inst_.get_currency_txt_by_lv(JsonDataMgr.inst_.user_.level);
            // The stored level starts at zero, so one is added for display.
            this.txt_level_.text = (JsonDataMgr.inst_.user_.level+1).ToString();
            this.is_open_ = true;

            this.scroll_ui_.on_open_view();
           
            InGameUIMgr.inst_.on_boat_select_mode(true);
        }
        else
        {
            // The window is hidden only after the slide-out ends, so the close animation stays
            // visible.
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(this.select_window_.DOLocalMoveY(this.window_start_y_, TWEEN_DURATION));
            mySequence.AppendCallback(() => this.select_window_.gameObject.SetActive(false));
            mySequence.Play();

            this.level_info_.SetActive(false);
            this.is_open_ = false;

            InGameUIMgr.inst_.on_boat_select_mode(false);
            base.clear_last_menu();
        }

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
    }
    public override void close_by_back_press()
    {
        this.on_btn_open_ui();
    }

    #endregion
}
