/*
 * Drives the boost gauge shown while the boat changes gear. set_next_gear starts a run: it refills
 * the input gauge, picks a drain speed from the gear level and places the perfect and crazy
 * markers. Update then drains the gauge each frame. get_gear_vaule ends the run by grading how far
 * the gauge had drained into an input result and an acceleration factor. If the gauge empties
 * before that call, the boat is killed and the game moves to the lose state. is_input_moded_ is
 * the shared flag that decides whether Update drains the gauge and whether the limit particle
 * shows.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoatGearUI : MonoBehaviour
{
    /// <summary>
    /// Fill of the draining gauge, from 1 (full, set on each new gear) down to 0; the crazy and
    /// perfect images are the threshold markers it is compared against.
    /// </summary>
    [SerializeField] Image img_input_ = null;
    [SerializeField] Image img_crazy_ = null;
    [SerializeField] Image img_perfect_ = null;
    [SerializeField] Transform input_arrow_ = null;
    [SerializeField] GameObject limit_particle_ = null;
    [SerializeField] GameObject gear_eff_obj_ = null;
    [SerializeField] Text gear_info_ = null;

    int cur_gear_lv_ = 0;
    /// <summary>
    /// Fill units drained per second while boosting, set in set_next_gear.
    /// </summary>
    float cur_speed_ = 0.0f;

    const float ROTATE_MAX = 360;

    Animation gear_ani_ = null;

    const float TWEEN_DURATION = 0.15f;

    /// <summary>
    /// True from set_next_gear until get_gear_vaule grades the input; also read from outside
    /// through is_boosting.
    /// </summary>
    bool is_input_moded_ = false;

    private void Awake()
    {
        gear_ani_ = gear_eff_obj_.GetComponent<Animation>();
    }
    void Update()
    {
        // Keeps the limit particle's active state matched to the boosting flag, and only calls
        // SetActive when the two differ.
        if (is_input_moded_ != limit_particle_.activeSelf)
            limit_particle_.SetActive(is_input_moded_);

        if (false == is_input_moded_)
            return;

        // Drains at a frame-rate-independent rate; e.g. cur_speed_ 0.5 empties a full gauge in 2
        // seconds of scaled time.
        float fill_amount = img_input_.fillAmount - (cur_speed_ * Time.deltaTime);

        img_input_.fillAmount = fill_amount;
        input_arrow_.localEulerAngles = new Vector3(0.0f, 0.0f, ROTATE_MAX * fill_amount);

        // Clamps the markers so they never sit above the needle; once passed, the crazy fill
        // equals the input fill, so is_crazy_limit stays true.
        if (img_crazy_.fillAmount > fill_amount)
            img_crazy_.fillAmount = fill_amount;

        if (img_perfect_.fillAmount > fill_amount)
            img_perfect_.fillAmount = fill_amount;

        // Running dry while still boosting ends the run as a loss.
        if (0.0f >= img_input_.fillAmount)
        {
            ObjectMgr.inst_.cam_script_.on_dead();
            InGameMgr.inst_.boat.set_dead();
            InGameMgr.inst_.change_state(eGameState.kResultLose);
        }
    }

    /// <summary>
    /// The marker sizes use cur_gear_lv_ from the last set_next_gear call, which is level 0 before
    /// any gear change.
    /// </summary>
    public void show_gear(bool _bshow)
    {
        gameObject.SetActive(_bshow);
        gear_eff_obj_.SetActive(false);

        if (true == _bshow)
        {
            img_input_.fillAmount = 1.0f;
            generate_perfect_gage();
        }
    }

    // 게이지가 바뀔 때의 연출
    public void update_gear_info(int _cur_lv, int _max_lv)
    {
        gear_info_.text = string.Format("{0}/{1}", (_cur_lv - 1).ToString(), _max_lv.ToString());

        /////////////////////////////////////
        // 부스터 게이지 UI 연출 Effect

        transform.localScale = Vector3.one;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.5f, TWEEN_DURATION));
        sequence.Append(transform.DOScale(1f, TWEEN_DURATION));
        sequence.Play();
        /////////////////////////////////////
    }

    /// <summary>
    /// True once the needle has reached or passed the crazy marker, i.e. fillAmount has drained
    /// down to the crazy fill.
    /// </summary>
    public bool is_crazy_limit()
    {
        if (img_crazy_.fillAmount >= img_input_.fillAmount)
            return true;

        return false;
    }

    public float get_gear_vaule(out eInputResult _ret_result)
    {
        float accel = 1.0f;
        float effect_sec = JsonDataMgr.inst_.user_.boost_sec_;
        float crazy_value = img_crazy_.fillAmount;
        float perfect_value = img_perfect_.fillAmount;

        is_input_moded_ = false;

        // Grades from the tightest band outward and takes the first match; e.g. with crazy 0.15,
        // perfect 0.3 and a fill of 0.2, the crazy test fails and the perfect test passes, giving
        // PERFECT_ACCEL.
        if (crazy_value >= img_input_.fillAmount)
        {
            accel *= Setup.inst_.CRAZY_ACCEL;
            _ret_result = eInputResult.kCrazy;
            ObjectMgr.inst_.cam_script_.set_cam_produce(
                Setup.inst_.CRAZY_Z_ZOOM_POS,
                Setup.inst_.CRAZY_Z_SHAKE_VAL,
                effect_sec);
        }
        else if (perfect_value >= img_input_.fillAmount)
        {
            accel *= Setup.inst_.PERFECT_ACCEL;
            _ret_result = eInputResult.kPerfect;
            ObjectMgr.inst_.cam_script_.set_cam_produce(
               Setup.inst_.PERFECT_Z_ZOOM_POS,
               Setup.inst_.PERFECT_Z_SHAKE_VAL,
               effect_sec);
        }
        else if (perfect_value + Setup.inst_.GOOD_LIMIT_RATIO >= img_input_.fillAmount)
        {
            accel *= Setup.inst_.GOOD_ACCEL;
            _ret_result = eInputResult.kGood;
            ObjectMgr.inst_.cam_script_.set_cam_produce(
               Setup.inst_.GOOD_Z_ZOOM_POS,
               Setup.inst_.GOOD_Z_SHAKE_VAL,
               effect_sec);
        }
        else
        {
            // A miss keeps accel at 1.0 and plays no camera effect.
            _ret_result = eInputResult.kOk;
        }

        /////////////////////////////////////
        // 부스터 게이지 UI 연출 Effect
        
        transform.localScale = Vector3.one;
        // Scale is reset first so that punches from repeated gear changes start from the same
        // size.
        transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0), 0.2f, 1, 1);

        gear_eff_obj_.SetActive(true);
        gear_ani_.Rewind();
        gear_ani_.Play();
        /////////////////////////////////////
        return accel;
    }

    public void set_next_gear(int _cur_gear_lv)
    {
        cur_gear_lv_ = _cur_gear_lv;
        is_input_moded_ = true;
        // Drain speed grows linearly with gear level: base GEAR_SPEED plus GEAR_VELOCITY_PER_LV
        // for each level.
        cur_speed_ = Setup.inst_.GEAR_SPEED + (cur_gear_lv_ * Setup.inst_.GEAR_VELOCITY_PER_LV);
        img_input_.fillAmount = 1.0f;
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Change_gear", false);
        generate_perfect_gage();
    }

    private void generate_perfect_gage()
    {
        // The perfect band shrinks by PERFECT_RATIO_PER_LEVEL per level; e.g. with a max of 0.5
        // and a step of 0.05, level 2 gives 0.4, and the crazy marker is that value scaled by
        // CRAZY_RATIO.
        img_perfect_.fillAmount = Setup.inst_.MAX_PERFECT_RATIO - (cur_gear_lv_ * Setup.inst_.PERFECT_RATIO_PER_LEVEL);
        img_crazy_.fillAmount = img_perfect_.fillAmount * Setup.inst_.CRAZY_RATIO;
    }

    public bool is_boosting { get { return is_input_moded_; } }
}
