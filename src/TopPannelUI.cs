/*
 * Keeps the top bar current: the gold balance, and the current and best run distances, both
 * measured against the distance needed for the next level. update_info reloads everything from the
 * saved user data. When gold has changed since its last call, it starts a scale tween and a
 * count-up that Update advances each frame over 1.5 s. on_update_move_dist moves the
 * current-distance bar and tilts its marker while a run is going.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class TopPannelUI : MonoBehaviour {
    /// <summary>
    /// Marker tilt in degrees at an empty bar; a full bar tilts by the same amount the opposite
    /// way.
    /// </summary>
    const float ROTATE_Z_MIN_MAX = 13.7f;
    const float GOLD_PRODUCE_SCALE_DURATION = 0.2f;
    const float GOLD_PRODUCE_DURATION = 1.1f;
    /// <summary>
    /// 1.1 + 2 × 0.2 = 1.5 s, the length of the three-step scale tween, so the count-up ends with
    /// the tween.
    /// </summary>
    const float GOLD_PRODUCE_TOTAL_TIME = GOLD_PRODUCE_DURATION + (2.0f * GOLD_PRODUCE_SCALE_DURATION);

    const string STR_DIST_FORMAT = "{0:0}M";
    const string LEVEL_FORMAT = "Lv:{0}";

    [SerializeField] Transform gold_label_;
    [SerializeField] Text txt_gold_;

    [SerializeField] Transform cur_dist_trans_;
    [SerializeField] Text txt_cur_dist_;
    [SerializeField] Text txt_lv_up_dist_;
    [SerializeField] Text txt_best_dist_;
    [SerializeField] Transform best_dist_trans_;

    [SerializeField] Image cur_dist_bar_;
    [SerializeField] Image best_dist_bar_;

    float lv_up_dist_;
    /// <summary>
    /// Time.time at which the count-up ends; 0 means no count-up is running.
    /// </summary>
    float gold_produce_end_;
    /// <summary>
    /// Start value of the count-up; it stays fixed until the count-up ends.
    /// </summary>
    long current_gold_;
    long target_gold_;
    bool is_max_lv_;

    void Awake()
    {
    }

    void Update()
    {
        // While running, the label shows current + gap × elapsed fraction. For example, going from
        // 100 to 250 with 0.75 s left of 1.5 s gives 100 + 150 × 0.5 = 175.
        if (gold_produce_end_ != 0f)
        {
            float remain = gold_produce_end_ - Time.time;
            long disp_gold = 0;

            if (0f > remain || Time.time > gold_produce_end_)
            {
                // At the end, the start value catches up to the target and the label's scale
                // returns to 1.
                disp_gold = current_gold_ = target_gold_;
                gold_produce_end_ = 0f;
                gold_label_.transform.localScale = Vector3.one;
            }
            else
            {
                long gold_gap = target_gold_ - current_gold_;
                disp_gold = current_gold_ + (long)(gold_gap * (1f - remain / GOLD_PRODUCE_TOTAL_TIME));
            }

            txt_gold_.text = Util.GetDisplayGoldBeginM(disp_gold);
        }
    }

    public void update_info()
    {
        UserInfo userinfo = JsonDataMgr.inst_.user_;

        //Get lv up distance
        if(JsonDataMgr.inst_.lv_obj_.JsonData_.Count <= userinfo.level)
        {
            // Past the last level, the last table entry becomes the goal and the label shows MAX.
            lv_up_dist_ = JsonDataMgr.inst_.lv_obj_.Getdistance(JsonDataMgr.inst_.lv_obj_.JsonData_.Count - 1);
            is_max_lv_ = true;
        }
        else
        {
            lv_up_dist_ = JsonDataMgr.inst_.lv_obj_.Getdistance(userinfo.level);
            is_max_lv_ = false;
        }

        if (is_max_lv_)
            txt_lv_up_dist_.text = "MAX";
        else
            txt_lv_up_dist_.text = string.Format(STR_DIST_FORMAT, lv_up_dist_);

        //Update current run distance
        txt_cur_dist_.text = string.Format(STR_DIST_FORMAT, 0f);
        cur_dist_bar_.fillAmount = 0f;
        cur_dist_trans_.localEulerAngles = new Vector3(0f, 0f, ROTATE_Z_MIN_MAX);

        txt_best_dist_.text = string.Format(STR_DIST_FORMAT, (int)userinfo.best_dist);

        //Update best run distance
        float pos = userinfo.best_dist / lv_up_dist_;
        // A best distance beyond the goal fills the bar completely.
        if (1f < pos) pos = 1f;
        best_dist_bar_.fillAmount = pos;

        // With no best distance yet, the best marker is hidden.
        if (JsonDataMgr.inst_.user_.best_dist == 0f)
        {
            best_dist_trans_.gameObject.SetActive(false);
        }
        else
        {
            best_dist_trans_.gameObject.SetActive(true);
            best_dist_trans_.localEulerAngles = new Vector3(0f, 0f, get_rotate_z_by_x_fill(pos));
        }


        // A start value of 0 is treated as the first call, so the label snaps to the balance with
        // no animation. A real balance of 0 also takes this path.
        if (current_gold_ == 0)
        {
            current_gold_ = userinfo.gold;

        }
        else if (userinfo.gold != target_gold_)
        {
            //Gold UI Animation

            Sequence seq = DOTween.Sequence();
            seq.Append(gold_label_.DOScale(1.6f, GOLD_PRODUCE_SCALE_DURATION));
            seq.Append(gold_label_.DOShakeScale(GOLD_PRODUCE_DURATION, new Vector3(GOLD_PRODUCE_SCALE_DURATION, GOLD_PRODUCE_SCALE_DURATION, GOLD_PRODUCE_SCALE_DURATION), 10, 90));
            seq.Append(gold_label_.DOScale(1f, GOLD_PRODUCE_SCALE_DURATION));
            seq.Play();

            gold_produce_end_ = Time.time + GOLD_PRODUCE_TOTAL_TIME;
            current_gold_ = target_gold_;
        }
        target_gold_ = userinfo.gold;
        // Shows the start value; Update counts up from it.
        txt_gold_.text = Util.GetDisplayGoldBeginM(current_gold_);
    }

    public bool is_gold_produceing()
    {
        // Stays true for the whole count-up, since current_gold_ changes only when the count-up
        // ends.
        if (current_gold_ != target_gold_)
        {
            return true;
        }
        return false;
    }

    public void on_update_move_dist(float _move)
    {
        // Clamped to the range 0 to 1 of the level goal.
        float pos = _move / lv_up_dist_;
        if (0f > pos) pos = 0f;
        if (1f < pos) pos = 1f;

        cur_dist_bar_.fillAmount = pos;
        txt_cur_dist_.text = string.Format(STR_DIST_FORMAT, (int)_move);

        cur_dist_trans_.localEulerAngles = new Vector3(0f, 0f, get_rotate_z_by_x_fill(pos));
    }

    float get_rotate_z_by_x_fill(float _x_fill)
    {
        // Maps fill to tilt linearly: a fill of 0 gives +13.7°, 0.5 gives 0°, and 1 gives -13.7°.
        float rotate = (1f - _x_fill) * (ROTATE_Z_MIN_MAX * 2f);
        return rotate - ROTATE_Z_MIN_MAX;
    }
}
