/*
 * Keeps a guide object on the boat's position and copies the rotation of the boat's animated child
 * every frame. Every 0.1 seconds of real time it grades how level the boat is. The grade picks a
 * tint colour from the Setup thresholds, switches the double-gold bonus UI on or off, and starts
 * or stops a pulsing scale tween on the fixed object. ForceBalanceGuide and others call the static
 * balance calculation on its own.
 */
using UnityEngine;

public class BalanceGuide : MonoBehaviour 
{
    /// <summary>
    /// The throttle reads Time.realtimeSinceStartup, so grading keeps running even while
    /// Time.timeScale is 0.
    /// </summary>
    private const float UPDATE_INTERVAL             = 0.1f;
    
    // balance range
    private const float LV_2_RANGE                  = 0.6f;
    /// <summary>
    /// These are lower bounds for the colour steps. A range below LV_4_RANGE keeps the fail colour.
    /// </summary>
    private const float LV_3_RANGE                  = 0.4f;     // on 0.4
    private const float LV_4_RANGE                  = 0.2f;     // on 0.2

    [SerializeField]
    private Transform in_rotate_obj_;                         // rotate object
    [SerializeField]
    private MeshRenderer out_fix_material_;                   
    [SerializeField]
    private GameObject out_fix_obj_;

    private Transform boat_root_;
    private BoatController ref_boat_;

    private float next_update_time_ = 0f;

    //////////////////////////////////////////////////////////////////////////////////////////
    // Function


    void Update()
    {
        // The boat is looked up lazily and retried every frame until InGameMgr and its boat exist.
        // Until then nothing is drawn or graded.
        if(null == boat_root_ && null != InGameMgr.inst_ && null != InGameMgr.inst_.boat)
        {
            ref_boat_ = InGameMgr.inst_.boat;
            boat_root_ = ref_boat_.transform;
        }

        if(null == boat_root_)
        {
            return;
        }

        // position update
        transform.localPosition = boat_root_.localPosition;
        // Position and rotation follow the boat every frame. Only the colour grading below is
        // throttled.
        in_rotate_obj_.rotation = ref_boat_.boat_ani.transform.rotation;

        if(Time.realtimeSinceStartup < next_update_time_)
        {
            return;
        }
        next_update_time_ = Time.realtimeSinceStartup +  UPDATE_INTERVAL;

        // color    
        float range = get_boat_balance_range(ref_boat_.transform, ref_boat_.boat_ani.transform);
        
        Color fix_color = Setup.inst_.BOUNCE_LV_FAIL_COLOR;
        bool bounce_success = false;    // to show x2 particle and bonus text
        // The checks run from the highest threshold down, so the first match wins. For example, a
        // range of 0.5 (with BOUNCE_BALANCE above 0.6) skips level 1 and level 2 and takes the
        // LV_3 colour.
        if(Setup.inst_.BOUNCE_BALANCE <= range)
        {
            fix_color = Setup.inst_.BOUNCE_LV_1_COLOR;
            bounce_success = true;
        }        
        else if(LV_2_RANGE <= range)
        {
            fix_color = Setup.inst_.BOUNCE_LV_2_COLOR;
        }
        else if(LV_3_RANGE <= range)
        {
            fix_color = Setup.inst_.BOUNCE_LV_3_COLOR;
        }
        else if(LV_4_RANGE <= range)
        {
            fix_color = Setup.inst_.BOUNCE_LV_4_COLOR;
        }
        
        // show x2 gold
        if(bounce_success != InGameUIMgr.inst_.balance_bonus_gold.gameObject.activeSelf)
        {
            InGameUIMgr.inst_.balance_bonus_gold.gameObject.SetActive(bounce_success);
        }

        out_fix_material_.material.SetColor("_TintColor", fix_color);

        scale_update(bounce_success);
    }


    // 지금 보트의 balance 비율
    public static float get_boat_balance_range(Transform _x_trans, Transform _z_trans)
    {
        // The result is the average of two scores in 0..1. Each axis whose converted angle lies
        // strictly within ±90 degrees scores 1 - |angle|/90, and any other angle scores 0. For
        // example, pitch 18 and roll 0 give (0.8 + 1) / 2 = 0.9.
        var balance_mag = _x_trans.localEulerAngles.magnitude;
        var roll_mag = _z_trans.localEulerAngles.magnitude;

        balance_mag = Util.make_rotate_360_to_180_degree(balance_mag);
        roll_mag = Util.make_rotate_360_to_180_degree(roll_mag);

        float range = 0;
        // 선수 각도
        if (90 > balance_mag && -90 < balance_mag)
        {
            range = 1.0f - Mathf.Abs(balance_mag)/90.0f;
        }

        // 롤 각도
        if (90 > roll_mag && -90 < roll_mag)
        {
            range += 1.0f - Mathf.Abs(roll_mag)/90.0f;
        }

        if(0 > range)
        {
            return 0f;
        }

        range /= 2f;
        return range;
    }


    public void show(bool _bshow)
    {        
        gameObject.SetActive(_bshow);        
    }
   

    /// <summary>
    /// A pulse is added only when no iTween is attached, so successful checks every 0.1 s do not
    /// stack tweens. On failure the tween is destroyed and the scale reset so the object does not
    /// stay mid-pulse.
    /// </summary>
    private void scale_update(bool _tw_apply)
    {
        if(_tw_apply)
        {
            // 걸어놓지 않았다면
            if(null == out_fix_obj_.GetComponent<iTween>())
            {
                out_fix_obj_.transform.localScale = Vector3.one;
                // The scale ping-pongs between 1 and 1.1 every 0.3 s and ignores time scale.
                iTween.ScaleTo(out_fix_obj_, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 0.3f, "easetype", "linear", "looptype", "pingPong", "ignoretimescale", true));
            }
        }
        else
        {
            iTween old = out_fix_obj_.GetComponent<iTween>();
            // 걸어놨다면
            if(null != out_fix_obj_.GetComponent<iTween>())
            {
                Destroy(old);
                out_fix_obj_.transform.localScale = Vector3.one;
            }
        }
    }
}
