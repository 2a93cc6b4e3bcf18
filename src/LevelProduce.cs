/*
 * Plays the level-up presentation for newly added boat skins, one after another. skin_add_event
 * hides the player boat, blocks touches, activates this object and starts a 3.2 second hold. After
 * that, Update destroys the previous showcase boat each time both timers have expired. It then
 * either spawns the next skin from the shared list or finishes. Finishing selects the last skin
 * shown, saves, rebuilds the player boat from that skin's data, reopens the boat selector and
 * unblocks touches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelProduce : MonoBehaviour 
{
    private const float BOAT_ADD_EFFECT_TIME = 3.2f;
    private const float BOAT_NEXT_SHOW_TIME = 1.5f;
    private const float BOAT_LAST_SHOW_TIME = 2f;

    /// <summary>
    /// This is the caller's list object, and entries are removed from its front, so the caller's
    /// list is emptied as the presentation runs.
    /// </summary>
    private List<int>   ref_produce_skins_ = null;
    private float       produce_effect_end_time_ = 0f;
    private float       produce_boat_show_end_time_ = 0f;

    private Transform   cur_produce_boat_ = null;
    private int         cur_skin_id_ = 0;

    private bool is_produceing_ = false;
    public bool is_levelup_produceing
    {
        get
        {
            return is_produceing_;
        }
    }

    private readonly Vector3 BOAT_SHOW_POS = new Vector3(0.0f, 0.3f, 0.0f);


    void Update()
    {
        // Both timers must have passed. For example, with an event at t=10 the first boat appears
        // at 13.2 and is held until 14.7, or until 15.2 if it is the last one.
        if(Time.time >= produce_effect_end_time_ && Time.time >= produce_boat_show_end_time_)
        {
            if(null != cur_produce_boat_)
            {
                GameObject.Destroy(cur_produce_boat_.gameObject);
                cur_produce_boat_ = null;
            }

            if(0 >= ref_produce_skins_.Count)
            {
                complte_levelup_produce();
            }
            else
            {
                show_up_next_added_boat();
            }
        }
    }

    public void skin_add_event(ref List<int> _added_skins)
    {
        is_produceing_ = true;
        ref_produce_skins_ = _added_skins;        
        InGameMgr.inst_.boat.gameObject.SetActive(false);
        gameObject.SetActive(true);
        ObjectMgr.inst_.screen_touch_block_obj_.SetActive(true);
        produce_effect_end_time_ = Time.time + BOAT_ADD_EFFECT_TIME;
    }

    private void show_up_next_added_boat()
    {
        cur_skin_id_ = ref_produce_skins_[0];
        Vector2 size = Vector2.zero;
        float col_z_pos = 0f;
        float ani_y_pos = 0.0f;
        float height_offset = 0f;
        string prefab_name = string.Empty;
        JsonDataMgr.inst_.get_boat_skin_data(ref_produce_skins_[0], ref prefab_name, ref size, 
            ref col_z_pos, ref ani_y_pos, ref height_offset);

        // 캐슁
        ObjectMgr.inst_.cache_object(prefab_name);
        cur_produce_boat_ = ObjectMgr.inst_.instantiate_obj(null, prefab_name).transform;
        cur_produce_boat_.gameObject.SetActive(true);
        cur_produce_boat_.transform.localPosition = BOAT_SHOW_POS;
        
        // The entry is removed after spawning so the remaining count decides the hold time.
        ref_produce_skins_.RemoveAt(0);        

        // 지난 보트 종료 시간 주기
        if(0 >= ref_produce_skins_.Count)
        {
            produce_boat_show_end_time_ = Time.time + BOAT_LAST_SHOW_TIME;
        }
        else
        {
            produce_boat_show_end_time_ = Time.time + BOAT_NEXT_SHOW_TIME;
        }

        SoundManager.s_Inst.PlayEffectAttach(transform, "Sound/Level_up", false, 0.6f);
    }

    // 전체 보트 출력이 끝났을때 진행해야하는 로직
    private void complte_levelup_produce()
    {
        // Zeroing the timers and deactivating the object stop Update from running again until the
        // next skin_add_event.
        produce_effect_end_time_ = 0.0f;
        produce_boat_show_end_time_ = 0.0f;
        gameObject.SetActive(false);
        is_produceing_ = false;        
        // cur_skin_id_ still holds the last skin shown, and that skin becomes the selected one.
        JsonDataMgr.inst_.game_.select_skin = cur_skin_id_;
        JsonDataMgr.inst_.game_.save_game_info();

        Vector2 size = Vector2.zero;
        float col_z_pos = 0f;
        float ani_y_pos = 0f;
        float height_offset = 0f;
        string prefab_name = string.Empty;
        JsonDataMgr.inst_.get_boat_skin_data(cur_skin_id_, ref prefab_name, ref size,
            ref col_z_pos, ref ani_y_pos, ref height_offset);

        InGameMgr.inst_.boat.set_boat(cur_skin_id_, prefab_name, size, col_z_pos, ani_y_pos, height_offset);

        InGameMgr.inst_.boat.gameObject.SetActive(true);        
        InGameUIMgr.inst_.boat_selector.on_btn_open_ui();
        ObjectMgr.inst_.screen_touch_block_obj_.SetActive(false);        
    }
}
