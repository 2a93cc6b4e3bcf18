/*
 * Runs the boat skin picker. BoatSelectUI slides a window in and out with DOTween. BoatScrollUI
 * builds one entry per skin from the JSON tables, with special skins (ids 3000 and up) first and
 * regular skins after them. It keeps only one entry marked as selected. BoatRandomUIData is an
 * extra entry whose pick is saved as select_skin, and picking it clears the marks on the skin
 * entries. initialize_skin_list must run first, because every other BoatSelectUI call that touches
 * the list uses the scroll_ui_ it caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BoatRandomUIData : MonoBehaviour 
{
    [SerializeField]
    private Sprite selected_sprite_ = null;
    [SerializeField]
    private Sprite unselected_sprite_ = null;
    [SerializeField]
    private GameObject equip_img_ = null;
    private BoatScrollUI parent_ = null;
    private Image btn_image_ = null;
    /// <summary>
    /// Not serialized and never assigned here, so it stays -1. This entry therefore counts as
    /// selected whenever the saved select_skin is -1.
    /// </summary>
    private int skin_id_ = -1;
    /// <summary>
    /// Must run before the other methods, because it caches the parent list and the Image that
    /// set_selected writes to.
    /// </summary>
    public void set_item_data(BoatScrollUI _parent)
    {
        this.parent_ = _parent;
        this.btn_image_ = this.GetComponent<Image>();
        if(JsonDataMgr.inst_.game_.select_skin == this.skin_id_) 
        {
            this.set_selected(true);
        }
        else
        {
            this.set_selected(false);
        }
    }
    public void on_btn_selected_self()
    {
        // Tapping the entry that is already chosen does nothing, so the save, the list refresh and
        // the sound only happen on a real change.
        if (JsonDataMgr.inst_.game_.select_skin == this.skin_id_) return;
        JsonDataMgr.inst_.game_.select_skin = this.skin_id_;
        JsonDataMgr.inst_.game_.save_game_info();
        this.set_selected(true);
        // After this entry takes the selection, the parent unmarks every skin entry.
        this.parent_.set_random_skin();
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
    }
    public void set_unselected_item()
    {
        // The shown sprite doubles as the selection state, so only an entry that currently shows
        // the selected sprite is switched off.
        if (this.selected_sprite_ != this.btn_image_.sprite) return;
        set_selected(false);
    }
    /// <summary>
    /// The button sprite and the equip marker are always switched together.
    /// </summary>
    private void set_selected(bool _is_selected)
    {
        if(_is_selected == true)
        {
            this.btn_image_.sprite = this.selected_sprite_;
            this.equip_img_.SetActive(true);
        }
        else
        {
            this.btn_image_.sprite = this.unselected_sprite_;
            this.equip_img_.SetActive(false);
        }
    }
}

public class BoatScrollUI : MonoBehaviour
{
    /// <summary>
    /// Used when centering. For example, an item anchored at y -550 puts the content at y 550 - 110
    /// = 440.
    /// </summary>
    private const float HEIGHT_OFFSET = 110f;
    /// <summary>
    /// Ids at or above this are special skins. They are listed by create_special_skin_list and
    /// skipped by create_boat_skin_list.
    /// </summary>
    private const int SPECIAL_SKIN_START_ID = 3000;
    
    [SerializeField]
    private BoatItemUIData default_item_ = null;
    [SerializeField]
    private BoatRandomUIData random_item_ = null;
    [SerializeField]
    private Transform item_parent_ = null;

    /// <summary>
    /// Every skin entry in creation order, special skins first. It does not include the random
    /// entry.
    /// </summary>
    private List<BoatItemUIData> item_list_ = new List<BoatItemUIData>();
    private bool is_first_open_ = true;

    /// <summary>
    /// The template is moved out from under item_parent_ and hidden, and clones are made under
    /// item_parent_. Each call appends new entries, so this runs once.
    /// </summary>
    public void create_skin_list() //! 스킨 전체리스트 생성.
    {
        this.default_item_.transform.SetParent(this.transform);
        this.default_item_.gameObject.SetActive(false);
        this.create_special_skin_list();
        this.create_boat_skin_list();
    }
    public void on_language_change()
    {
        foreach (BoatItemUIData item in this.item_list_)
        {
            item.on_language_changed();
        }
    }
    /// <summary>
    /// On each open, scrolls the list to the selected skin.
    /// </summary>
    public void on_open_view()
    {
        if(is_first_open_ == true)
        {
            this.is_first_open_ = false;
            //! 오픈하자마자 실행하면 위치설정안됨.
            Invoke("set_scroll_center_pos", 0.1f);
        }
        else
        {
            this.set_scroll_center_pos();
        }
    }
    public void set_hide_new_mark()
    {
        foreach (BoatItemUIData item in this.item_list_)
        {
            // Markers that are already hidden are left alone.
            if (item.new_boat_marker.activeSelf == false) continue;
            item.new_boat_marker.SetActive(false);
        }
    }
    /// <summary>
    /// Passes on the result for the first entry with this skin id. It returns false when no entry
    /// matches, and BoatSelectUI shows its new mark only on true.
    /// </summary>
    public bool on_unlock_skin(int _skin_id)
    {
        foreach (BoatItemUIData item in this.item_list_)
        {
            if (_skin_id != item.skin_id) continue;

            return item.set_unlock_skin(_skin_id);
        }

        return false;
    }
    /// <summary>
    /// Called with the newly chosen entry. It clears the random entry and every other entry whose
    /// is_enabled() is true.
    /// </summary>
    public void on_changed_skin(BoatItemUIData _selected)
    {
        this.random_item_.set_unselected_item();
        foreach (BoatItemUIData item in this.item_list_)
        {
            if (_selected == item) continue;
            if (item.is_enabled() == false) continue;
            item.set_unselected_item();
        }
    }
    /// <summary>
    /// Called by the random entry after it took the selection. It unmarks all skin entries.
    /// </summary>
    public void set_random_skin()
    {
        foreach (BoatItemUIData item in this.item_list_)
        {
            item.set_unselected_item();
        }
    }

    #region functions
    //! 선택중인 스킨을 기준으로 해서, 스크롤의 기준위치를 찾아서 설정.
    private void set_scroll_center_pos()
    {
        RectTransform content_rect = this.item_parent_.GetComponent<RectTransform>();

        BoatItemUIData selected_item = null;
        // The first selected entry wins.
        foreach (BoatItemUIData item in this.item_list_)
        {
            if (item.is_selected == true)
            {
                selected_item = item;
                break;
            }
        }

        // With no skin entry selected, for example when the random entry is chosen, the content
        // returns to position zero.
        Vector3 move_anchored_pos = Vector3.zero;
        if (null != selected_item)
        {
            RectTransform select_rect = selected_item.GetComponent<RectTransform>();
            move_anchored_pos = select_rect.anchoredPosition;
            // y is negated and the offset subtracted. x is zeroed, so the list only scrolls
            // vertically.
            move_anchored_pos.y = -move_anchored_pos.y - HEIGHT_OFFSET;
            move_anchored_pos.x = 0;
        }

        content_rect.anchoredPosition = move_anchored_pos;
    }

    /// <summary>
    /// Walks ids upward from 3000 and stops at the first id get_boat_index_by_id reports as -1, so
    /// special ids must be contiguous. For example, if 3000 to 3002 exist and 3003 does not, three
    /// entries are made and 3004 is never checked.
    /// </summary>
    private void create_special_skin_list()
    {
        BoatItemUIData clone_item = null;
        int skin_id = SPECIAL_SKIN_START_ID;
        bool is_owned = false;
        int boat_index = 0;
        while (boat_index != -1)
        {
            boat_index = JsonDataMgr.inst_.get_boat_index_by_id(skin_id);
            if (boat_index != -1)
            {
                is_owned = JsonDataMgr.inst_.game_.is_owned_skin_id(skin_id);
                clone_item = Instantiate(this.default_item_, this.item_parent_) as BoatItemUIData;
                // Passes index 0 and is_owned as the last argument, where regular skins pass their
                // table row and true.
                clone_item.set_item_data(this, skin_id, is_owned, 0, is_owned);
                this.item_list_.Add(clone_item);
            }
            ++skin_id;
        }
    }
    
    /// <summary>
    /// One pass over the boat table rows. Rows with special ids are skipped, so those skins appear
    /// only once.
    /// </summary>
    private void create_boat_skin_list()
    {
        BoatItemUIData clone_item = null;
        int skin_id = 0;
        bool is_owned = false;
        for (int i = 0, cnt = JsonDataMgr.inst_.boat_.JsonData_.Count; cnt > i; ++i)
        {
            clone_item = Instantiate(this.default_item_, this.item_parent_) as BoatItemUIData;
            
            skin_id = JsonDataMgr.inst_.boat_.Getid(i);            
            is_owned = false;
            if (SPECIAL_SKIN_START_ID <= skin_id) continue;

            is_owned = JsonDataMgr.inst_.game_.is_owned_skin_id(skin_id);
            // The row index i is handed to the entry along with its id.
            clone_item.set_item_data(this, skin_id, is_owned, i, true);
            this.item_list_.Add(clone_item);
        }

        // The random entry is set up after the skin list exists.
        this.random_item_.set_item_data(this);
    }
    #endregion
}


/// <summary>
/// 스킨 선택 화면 UI 코드
/// </summary>
public class BoatSelectUI : UIMenuSequence
{
    /// <summary>
    /// Opening slides the window this far from its start. For example, a start y of 600 moves to
    /// 600 - 1200 = -600.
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
    /// <summary>
    /// Play count of the game in which the new mark appeared. on_reset_game uses it to keep the
    /// mark through that game's own reset.
    /// </summary>
    private int new_marked_play_cnt_ = 0;
    /// <summary>
    /// Captured once in Awake. Both tweens use it, so closing returns to the exact start.
    /// </summary>
    private float window_start_y_ = 0f;
    private bool is_open_ = false;
    public bool is_opened { get { return this.is_open_; } }

    void Awake()
    {
        this.is_open_ = false;
        this.window_start_y_ = this.select_window_.localPosition.y;
        this.level_info_.SetActive(false);
        this.select_window_.gameObject.SetActive(false);
    }

    public void initialize_skin_list()
    {
        // Expects BoatScrollUI on the select window object.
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
        // The mark and its play count are only recorded when the mark was hidden. Later unlocks
        // keep the first game's count.
        if(is_gained == true && this.new_btn_mark_.activeSelf == false)
        {
            this.new_btn_mark_.SetActive(true);
            this.new_marked_play_cnt_ = InGameMgr.inst_.game_play_cnt;
        }
    }
    public void on_reset_game()
    {
        // The mark survives a reset in the game where it appeared. The next reset hides the button
        // mark and all item marks.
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
        // The same button toggles the window open and closed.
        if(this.is_open_ == false)
        {
            this.select_window_.gameObject.SetActive(true);
            this.select_window_.DOLocalMoveY(this.window_start_y_ + Y_MOVE_VALUE, TWEEN_DURATION);
            this.level_info_.SetActive(true);
            base.set_last_menu();
            this.txt_currency_.text = JsonDataMgr.inst_.get_currency_txt_by_lv(JsonDataMgr.inst_.user_.level);
            // The level is stored from 0 and shown from 1, so level 4 displays as "5".
            this.txt_level_.text = (JsonDataMgr.inst_.user_.level+1).ToString();
            this.is_open_ = true;

            // Runs after the window is active, so the list can be positioned.
            this.scroll_ui_.on_open_view();
           
            InGameUIMgr.inst_.on_boat_select_mode(true);
        }
        else
        {
            // The window is hidden only after the slide-out ends, so the close animation stays
            // visible, and not when it was opened again meanwhile.
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(this.select_window_.DOLocalMoveY(this.window_start_y_, TWEEN_DURATION));
            mySequence.AppendCallback(() => this.select_window_.gameObject.SetActive(this.is_open_));
            mySequence.Play();

            this.level_info_.SetActive(false);
            this.is_open_ = false;

            InGameUIMgr.inst_.on_boat_select_mode(false);
            base.clear_last_menu();
        }

        // The click sound plays on both open and close.
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false, 0.6f);
    }
    /// <summary>
    /// Back press goes through the same toggle as the button.
    /// </summary>
    public override void close_by_back_press()
    {
        this.on_btn_open_ui();
    }

    #endregion
}
