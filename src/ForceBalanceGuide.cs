using UnityEngine;

/// <summary>
/// Plain class driven through on_update. Time is frozen at timeScale 0 meanwhile, so all timing
/// uses unscaledDeltaTime.
/// </summary>
public class ForceBalanceGuide 
{
    BoatController boat_ = null; // 조작할 보트

    // 기준 해상도 대비 비율로 드래그 회전 민감도를 보정한다.
    private const float DEFAULT_SCREEN_WIDTH = 720.0f;
    private const float DEFAULT_SCREEN_HEIGHT = 1280.0f;

    private const float DRAG_ROTATE_RATIO = 0.3f;           // 드래그시 회전 민감도
    private const float TWEEN_POS_HEIGHT = 430.0f;
    private Vector3 rotate_vector_ = Vector3.zero;

    private float perfact_continue_time_ = 0f;              // 퍼펙트 유지 시간
    private bool is_perfact_status_ = false;                // 퍼펙트 모드 여부

    private static readonly float PERFACT_CONTINUE_TIME = 0.1f;	// 밸런스 달성 유지 시간
    
    private bool is_x_only_ = false;

    //////////////////////////////////////////////////////////////////////
    // 로직 함수

    // Update
    public void on_update()
    {		
        rotate_input_check();
        rotate_update();

        var balance_range = BalanceGuide.get_boat_balance_range(boat_.transform, boat_.boat_ani.transform);
        // 0.95 is the perfect threshold. It must hold for more than 0.1 s unscaled, and dropping
        // below resets the timer.
        if(0.95f <= balance_range)
        {
            if(!is_perfact_status_)
            {
                is_perfact_status_ = true;
                perfact_continue_time_ = 0.0f;		
            }
            perfact_continue_time_ += Time.unscaledDeltaTime;
        }
        else
        {
            if(is_perfact_status_)
            {
                is_perfact_status_ = false;
                perfact_continue_time_ = 0.0f;      // 벗어나면 리셋.
            }
        }
    }
    
    // check balance state complete
    public bool is_complete_state()
    {        
        if(PERFACT_CONTINUE_TIME < perfact_continue_time_)
        {
            return true;
        }
        return false;
    }

    // 초기화
    public void initialize(bool _is_x_only)
    {
        boat_ = InGameMgr.inst_.boat;

        is_x_only_ = _is_x_only;		// bounceboard Rotation for x, in tutorial
        
        // 값 초기화
        rotate_vector_ = Vector3.zero;

        // The game is paused until close_force_balance_ui restores timeScale to 1.
        Time.timeScale = 0.0f;
    }

    // 닫기 (회전 초기화 및 타임 스케일 복구)
    public void close_force_balance_ui()
    {
        rotate_vector_ = Vector3.zero;
        boat_.set_rotate_vector(rotate_vector_);
        // 타임 스케일 정상화
        Time.timeScale = 1.0f;              
    }

    // 회전값 갱신
    private void rotate_input_check()
    {
        // Drag Check.
        Vector2 drag_vec = Vector2.zero;	// 터치 이동 delta 값
        bool is_drag = false;

        // 터치 체크.
        if(0 < Input.touchCount)
        {
            if(TouchPhase.Moved == Input.GetTouch(0).phase) 	// 터치가 움직였다면.
            {
                drag_vec = -Input.GetTouch(0).deltaPosition; 	// -delta 로 넣어줘야 한다.
                is_drag = true;
            }
        }

        if(is_drag)
        {
            // 현재 해상도에 따라서 비율 값 계산.
            float width_ratio = DRAG_ROTATE_RATIO * (1f / (Screen.width / DEFAULT_SCREEN_WIDTH));
            float height_ratio = DRAG_ROTATE_RATIO * (1f / (Screen.height / DEFAULT_SCREEN_HEIGHT));

            // 세로 드래그는 x 회전, 가로 드래그는 roll 회전에 들어가게 함.
            if(is_x_only_)
            {
                rotate_vector_.x += (-drag_vec.y * height_ratio);		
            }
            else
            {
                rotate_vector_.z += (drag_vec.x * width_ratio);			
            }
        }    
    
        // 값 clamp
        if(90 < Mathf.Abs(rotate_vector_.x))
        {
            rotate_vector_.x = 90.0f * Mathf.Sign(rotate_vector_.x);
        }
        if(90 < Mathf.Abs(rotate_vector_.z))
        {
            rotate_vector_.z = 90.0f * Mathf.Sign(rotate_vector_.z);		
        }

        // input values to boat controller
        boat_.set_rotate_vector(rotate_vector_);
    }

    // 각 컴포넌트의 갱신
    private void rotate_update()
    {
        // 보트 회전
        boat_.transform.Rotate(rotate_vector_.x * Time.unscaledDeltaTime, 0f, 0f);

        // 보트 롤 회전
        boat_.boat_ani.transform.Rotate(0f, 0f, rotate_vector_.z * Time.unscaledDeltaTime);
    }
}
