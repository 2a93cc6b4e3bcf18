/*
 * Keeps a water-surface object under the boat at height zero. Every 0.1 s of game time it switches
 * the idle wake effect and the jump guides according to the boat's state and height. On a landing
 * it receives a balance ratio. At or above Setup's bounce threshold it logs a success, pays the
 * balance bonus gold, spawns a coin effect, plays a sound and flashes the water colour before
 * restoring it. Otherwise it logs a failure. Nothing in Update runs until set_boat supplies the
 * boat transform.
 */
using UnityEngine;
using DG.Tweening;

public class BoatButtom : MonoBehaviour 
{
    private const float SHADOW_HIDE_HEIGHT = 100f;
    private const float SHADOW_MAX_ALPHA = 0.4f;
    private const float HIDE_CHECK_SPEED = 10f;
    private const float HEIGHT_INTERVAL = 2f;
    private const float JUMP_GUIDE_SHOW_HEIGHT = 3f;
    private const float UPDATE_INTERVAL = 0.1f;

    private const string WATER_COLOR_NAME = "_Color";

    [SerializeField]
    private GameObject idle_effect_;
    [SerializeField]
    private MeshRenderer water_ren_;

    private Transform target_boat_ = null;

    private float next_update_time_ = 0f;
    private Color water_orig_color_ = Color.white;

    //////////////////////////////////////////////////////////////////////////////////////////
    // Function

    void Awake()
    {
        // The starting water colour is captured once so that each colour flash can snap back to it
        // at the end.
        water_orig_color_ = water_ren_.material.GetColor(WATER_COLOR_NAME);
    }

    // 선박의 위치 갱신
    void Update()
    {
        if(null != target_boat_)
        {
            if(Time.time > next_update_time_)
            {
                next_update_time_ = Time.time + UPDATE_INTERVAL;
                update_idle_effect();                
                update_jump_guide_show();
            }

            // pos update
            Vector3 pos = target_boat_.localPosition;
            // Only x and z follow the boat. y is pinned to 0 so the object stays on the water
            // plane while the boat jumps.
            pos.y = 0f;
            transform.localPosition = pos;
        }
    }

    public void set_boat(Transform _boat)
    {
        target_boat_ = _boat;
    }


    public void on_water_bounce_event(float _ratio)
    {   
        var color = Color.white;        
        if(null != Tutorial.inst_)
        {
            // While a tutorial instance exists the incoming ratio is ignored and replaced with
            // 0.95.
            _ratio = 0.95f;
        }

        // 성공
        if(Setup.inst_.BOUNCE_BALANCE <= _ratio)
        {
            if(null != Tutorial.inst_)
            {
                Tutorial.inst_.on_bounce_event();
            }
            
            color = Setup.inst_.BOUNCE_BALANCE_COLOR;

            // Analytics : Jump 성공
            Util.AppLog("game_landing", "Landinggrade", "Y", "Level", JsonDataMgr.inst_.user_.level + 1, "enter_time", InGameMgr.inst_.game_enter_time_);


            // 코인 획득
            Util.AppLog("get_coin", "Type", "Balance_Reward", "Source", "Play", "Count", (int)Formula.balance_landing_bonus(), "UserCoin", (int)JsonDataMgr.inst_.user_.gold, "Level", JsonDataMgr.inst_.user_.level + 1);

            // 코인 추가 이펙트 출력
            GameObject effect = ObjectMgr.inst_.instantiate_obj(InGameMgr.inst_.boat.transform, Def.COIN_EFF_2);
            effect.SetActive(true);
            effect.transform.localPosition = Vector3.zero;

            // The gold is added after the coin log, so that log's UserCoin value is the balance
            // from before this bonus.
            JsonDataMgr.inst_.user_.add_gold(Formula.balance_landing_bonus());
            InGameUIMgr.inst_.update_top_ui_info();
            
            SoundManager.s_Inst.PlayEffectAttach(InGameMgr.inst_.boat.transform, "Sound/Bounce_coin", false, 0.6f);            
            
            // 물 색상 연출
            DOTween.KillAll(false);            
            water_ren_.material.SetColor(WATER_COLOR_NAME, color);            
            var seq = DOTween.Sequence();            
            seq.Append(water_ren_.material.DOColor(Setup.inst_.BOUNCE_BALANCE_COLOR_TO, 
                WATER_COLOR_NAME, Setup.inst_.BOUNCE_COLOR_TWEEN_DURATION));
            seq.AppendCallback(()=>
            {                                
                water_ren_.material.SetColor(WATER_COLOR_NAME, water_orig_color_);
            });
        }
        // 실패
        else
        {
            // Analytics : Jump 실패
            Util.AppLog("game_landing", "Landinggrade", "N", "Level", JsonDataMgr.inst_.user_.level + 1, "enter_time", InGameMgr.inst_.game_enter_time_);
        }
    }


    private void update_idle_effect()
    {
        // The wake is hidden when the boat is inactive, when its z offset divided by the frame
        // delta exceeds 10, or when the boat is more than 2 units above this object. In every
        // other case it is shown.
        var diff_pos = target_boat_.localPosition - transform.localPosition;
        
        // 숨겨지는 상태와 동시에 높이차이가 벌어질 경우
        if(false == target_boat_.gameObject.activeSelf || 
            HIDE_CHECK_SPEED < diff_pos.z / Time.deltaTime ||
            HEIGHT_INTERVAL < diff_pos.y)
        {
            // 숨겨지 상태면 
            if(idle_effect_.activeSelf)
            {
                idle_effect_.SetActive(false);
            }
        }
        else
        {
            // SetActive is called only on a change of state, which avoids redundant activation
            // every interval.
            if(false == idle_effect_.activeSelf)
            {
                idle_effect_.SetActive(true);
            }
        }
    }


    private void update_jump_guide_show()
    {
        // Both guides appear only in the kInputEnd state with the boat higher than 3 units. During
        // a tutorial the jump guide UI stays hidden but the balance guide is still shown. In any
        // other case both are hidden.
        if(InGameMgr.inst_.game_state == eGameState.kInputEnd &&
            JUMP_GUIDE_SHOW_HEIGHT < target_boat_.localPosition.y)
        {
            if(null == Tutorial.inst_)
            {
                InGameUIMgr.inst_.show_jump_guide(true);
            }
            ObjectMgr.inst_.balance_guide_.show(true);
        }        
        else
        {
            InGameUIMgr.inst_.show_jump_guide(false);
            ObjectMgr.inst_.balance_guide_.show(false);
        }
    }
}
