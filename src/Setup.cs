/*
 * Holds the game's tuning numbers and colors as public fields that can be edited in the inspector.
 * Awake publishes the object through the static inst_ so other scripts can read the values. The
 * values written here are only defaults; whatever is set on the scene object in the inspector
 * replaces them.
 */
using UnityEngine;
using UnityEngine.Events;

public class Setup : MonoBehaviour {
    /// <summary>
    /// Null until Awake runs; a script that reads it earlier gets null.
    /// </summary>
    public static Setup inst_ = null;

    // 전체 체크
    public float GOOD_ACCEL = 1.2f;


    public float PERFECT_ACCEL = 1.5f;
    public float CRAZY_ACCEL = 2f;

    // 기어 사용시 속도 증가 비율 
    public float GEAR_VELOCITY_PER_LV = 0.1f;

    // 기어 사용시 기어가 도는 속도
    public float GEAR_SPEED = 0.2f;

    public float STOP_ACCEL_RATIO = -0.25f;
    public float BOUND_SPEED_SUB_RATIO = 0.3f;
    public float MAX_PERFECT_RATIO = 0.15f;
    public float GOOD_LIMIT_RATIO = 0.1f;

    // 개선 되는 수치
    public float PERFECT_RATIO_PER_LEVEL = 0.015f;

    public float CRAZY_RATIO = 0.2f;
    public float JUMP_BOOST_MIN_SPEED = 150;
    public float FIRST_BOUND_JUMP_UP = 3.0f;
    public float BOOST_SPEED_SAVE_RATIO = 0.1f;

    // GOOD
    public float GOOD_Z_ZOOM_POS = 1f;
    public float GOOD_Z_SHAKE_VAL = 0.05f;

    //PERFECT    
    //PERFECT 수치 체크시 참고 할 변수
    public float PERFECT_Z_ZOOM_POS = 2f;
    public float PERFECT_Z_SHAKE_VAL = 0.1f;

    //CRAZY
    //CRAZY 수치 체크시 참고 할 변수
    public float CRAZY_Z_ZOOM_POS = 3f;
    public float CRAZY_Z_SHAKE_VAL = 0.2f;

    public Vector3 SELECT_MODE_POS = new Vector3(8.4f, 4.8f, 3.0f);
    public Vector3 SELECT_MODE_ROT = new Vector3(11.9f, -104.0f, 3.7f);
    public float SELECT_TWEEN_DURATION = 0.3f;

    public float BOUNCE_BALANCE = 0.8f;
    public Color BOUNCE_LV_1_COLOR = Color.white;
    public Color BOUNCE_LV_2_COLOR = Color.white;
    public Color BOUNCE_LV_3_COLOR = Color.white;
    public Color BOUNCE_LV_4_COLOR = Color.white;
    public Color BOUNCE_LV_FAIL_COLOR = Color.red;
    /// <summary>
    /// Color components are RGBA in the 0 to 1 range.
    /// </summary>
    public Color BOUNCE_BALANCE_COLOR = new Color(1.0f, 0.517f, 0.0f, 1.0f);
    public Color BOUNCE_BALANCE_COLOR_TO = new Color(1.0f, 0.917f, 0.7f, 1.0f);

    public float BOUNCE_COLOR_TWEEN_DURATION = 0.3f;

    /// <summary>
    /// Gold amounts use long, matching the long gold cost type in UpgradeContentsUI.
    /// </summary>
    public long BOUNCE_GOLD_REWARD = 100;
    public int ADS_UPGRADE_PLAY_CNT = 5;

    public long FIRST_GAME_GOLD_GIVE = 1000;
    public int GEAR_ACCEL_GUIDE_LEVEL_MAX = 5;

    void Awake()
    {
        // If several instances exist, the one that woke last is the one published.
        inst_ = this;
    }
}
