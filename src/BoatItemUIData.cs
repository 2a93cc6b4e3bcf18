/*
 * Represents one boat skin slot in the skin scroll list. set_item_data wires the slot to its
 * parent list, loads the selected and unselected button sprites for the skin, and then calls
 * set_skin. set_skin shows either the owned icon and name or a locked icon with its unlock level.
 * It then marks the slot selected when its skin matches the saved select_skin. A tap through
 * on_btn_selected_self saves the new selection, swaps the in-game boat and reports to the parent.
 * The parent can then clear other slots with set_unselected_item.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class BoatItemUIData : MonoBehaviour
{
    [SerializeField] Image item_icon_ = null;
    [SerializeField] Image item_icon_frame_ = null;
    [SerializeField] Text txt_desc_ = null;
    [SerializeField] GameObject equip_img_ = null;
    [SerializeField] GameObject new_boat_marker_ = null;

    BoatScrollUI parent_ = null;
    Button self_btn_ = null;
    Image btn_image_ = null;
    Sprite selected_sprite_ = null;
    /// <summary>
    /// Both sprites are looked up once per set_item_data call from the icon map by the names that
    /// JsonDataMgr returns for this skin.
    /// </summary>
    Sprite unselected_sprite_ = null;

    const int LEVEL_STR_ID = 10000014;

    /// <summary>
    /// Kept together with is_enabled_ so that on_language_changed can rebuild the text with the
    /// same arguments.
    /// </summary>
    int unlock_lv_ = 0;
    /// <summary>
    /// Means the skin is owned; set_skin only ever sets it to true, so a slot that has been owned
    /// stays enabled.
    /// </summary>
    bool is_enabled_ = false;
    readonly Color SELECT_FONT_COLOR = new Color(1f, 0.843f, 0.415f, 1f);
    readonly Color UN_SELECT_FONT_COLOR = new Color(0.325f, 0.776f, 1f, 1f);

    const string UNLOCK_STR_FORMAT = "{0} {1}";

    [SerializeField] Color special_font_color_ = Color.white;
    Color owned_frame_color_ = Color.white;
    Color name_color_ = Color.white;

    int skin_id_ = -1;
    public int skin_id { get { return skin_id_; } }

    public GameObject new_boat_marker { get { return new_boat_marker_; } }
    /// <summary>
    /// Selection state is read back from the equip marker that set_selected toggles.
    /// </summary>
    public bool is_selected { get { return equip_img_.activeSelf; } }

    /// <summary>
    /// Must run before any other method, because it caches the parent, button and image that later
    /// calls use.
    /// </summary>
    public void set_item_data(BoatScrollUI _parent, int _skin_id, bool _is_owned, int _unlock_counter_lv, bool _active_self = true)
    {
        parent_ = _parent;
        self_btn_ = GetComponent<Button>();
        btn_image_ = GetComponent<Image>();
        gameObject.SetActive(_active_self);
        new_boat_marker_.SetActive(false);

        // Stores the frame color the slot had when set up, so owned skins can get it back after
        // the locked state painted the frame white.
        owned_frame_color_ = item_icon_frame_.color;
        string selected_sprite_name = string.Empty;
        string unselected_sprite_name = string.Empty;
        JsonDataMgr.inst_.get_boat_select_sprite_name(_skin_id, ref selected_sprite_name, ref unselected_sprite_name);
        selected_sprite_ = ObjectMgr.inst_.map_item_icon_[selected_sprite_name];
        unselected_sprite_ = ObjectMgr.inst_.map_item_icon_[unselected_sprite_name];
        // Special boats (Def.SPECIAL_BOAT_ID_START and up) get the special name color when unselected.
        if (Def.SPECIAL_BOAT_ID_START <= _skin_id)
            name_color_ = special_font_color_;
        else
            name_color_ = UN_SELECT_FONT_COLOR;

        set_skin(_skin_id, _is_owned, _unlock_counter_lv);
    }

    /// <summary>
    /// Re-runs set_skin with the stored values so the localized name or level text is rebuilt.
    /// </summary>
    public void on_language_changed()
    {
        set_skin(skin_id_, is_enabled_, unlock_lv_);
    }

    /// <summary>
    /// Returns false without change when the slot is already owned; otherwise it shows the slot as
    /// owned with the new-boat marker and tells the parent.
    /// </summary>
    public bool set_unlock_skin(int _skin_id)
    {
        if (true == is_enabled_)
            return false;

        gameObject.SetActive(true);
        set_skin(_skin_id, true, 0);
        new_boat_marker_.SetActive(true);
        // Only changes the slot's look and the parent's notice; it does not write select_skin.
        set_selected(true);
        parent_.on_changed_skin(this);
        return true;
    }

    public void on_btn_selected_self()
    {
        // Ignores taps on locked slots and on the skin that is already equipped.
        if (false == is_enabled_ || JsonDataMgr.inst_.game_.select_skin == skin_id_)
            return;

        // The selection is saved before the skin data lookup; if the lookup fails, the method logs
        // and returns without swapping the boat or the visuals.
        JsonDataMgr.inst_.game_.select_skin = skin_id_;
        JsonDataMgr.inst_.game_.save_game_info();

        Vector2 size = Vector2.zero;
        float col_z_pos = 0.0f;
        float ani_y_pos = 0.0f;
        float height_offset = 0.0f;
        string prefab_path = string.Empty;
        if (false == JsonDataMgr.inst_.get_boat_skin_data(skin_id_, ref prefab_path, ref size, ref col_z_pos, ref ani_y_pos, ref height_offset))
        {
            Debug.LogErrorFormat("Skin Data Not Found!! - ID:{0}", skin_id_);
            return;
        }

        InGameMgr.inst_.boat.set_boat(skin_id_, prefab_path, size, col_z_pos, ani_y_pos, height_offset);
        set_selected(true);
        parent_.on_changed_skin(this);
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click", false);
    }

    public bool is_enabled()
    {
        return is_enabled_;
    }

    public void set_unselected_item()
    {
        // Uses the current button sprite as the test for "selected", so only a slot showing the
        // selected sprite is switched back.
        if (selected_sprite_ == btn_image_.sprite)
            set_selected(false);
    }

    private void set_skin(int _skin_id, bool _is_owned, int _unlock_counter_lv)
    {
        skin_id_ = _skin_id;
        unlock_lv_ = _unlock_counter_lv;

        if (true == _is_owned)
        {
            is_enabled_ = true;
            string sprite_file_name = JsonDataMgr.inst_.get_boat_skin_icon(skin_id_, false);
            item_icon_.sprite = ObjectMgr.inst_.map_item_icon_[sprite_file_name];
            item_icon_frame_.color = owned_frame_color_;
            txt_desc_.text = JsonDataMgr.inst_.get_boat_skin_name(skin_id_);
        }
        else
        {
            string sprite_file_name = JsonDataMgr.inst_.get_boat_skin_icon(skin_id_, true);
            item_icon_.sprite = ObjectMgr.inst_.map_item_icon_[sprite_file_name];
            item_icon_frame_.color = Color.white;
            string level_str = JsonDataMgr.inst_.get_localize_str(LEVEL_STR_ID).ToUpper();
            // Locked text shows the upper-cased localized level word and the unlock level plus
            // one; e.g. a stored level of 4 shows "... 5".
            txt_desc_.text = string.Format(UNLOCK_STR_FORMAT, level_str, unlock_lv_ + 1);
        }

        // Locked slots get a disabled button, so on_btn_selected_self is only reachable for owned
        // skins.
        self_btn_.enabled = is_enabled_;
        item_icon_.gameObject.SetActive(true);
        // The selected look always follows the saved select_skin, not the last tap.
        set_selected(JsonDataMgr.inst_.game_.select_skin == skin_id_ ? true : false);
    }

    private void set_selected(bool _is_selected)
    {
        if (_is_selected)
        {
            btn_image_.sprite = selected_sprite_;
            equip_img_.SetActive(true);
            txt_desc_.color = SELECT_FONT_COLOR;
        }
        else
        {
            btn_image_.sprite = unselected_sprite_;
            equip_img_.SetActive(false);
            // Unselected text uses name_color_, which set_item_data chose from the skin id.
            txt_desc_.color = name_color_;
        }
    }
}
