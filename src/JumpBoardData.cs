/*
 * Places a jump board on the road relative to the boat and reports trigger events for it. A caller
 * shows it with show_jump_board, then polls board_trigger_check with the boat position, which
 * returns one of the TRIGGER constants. on_reset_boat_postion shifts the board when the road is
 * re-centred.
 */
using UnityEngine;

public class JumpBoardData : MonoBehaviour 
{
    private const float COLLISION_HIDE_SPEED = 60f;     // KM
    private const float BOARD_HIDE_BOAT_DIST = 40f;     // 보트가 보드를 이 거리만큼 지나가면 사라지게 하기.

    public const int TRIGGER_NONE = 0;
    public const int TRIGGER_ENTER = 1;
    public const int TRIGGER_EXIT = 2;

    [SerializeField]
    private GameObject collision_obj_ = null;
    private bool is_boat_entered_ = false;


    //////////////////////////////////////////////////////////////////////////////


    public int board_trigger_check(Vector3 _boat_pos)
    {
        // An inactive board always returns TRIGGER_NONE. Entry is reported once per show, and any
        // call that reports entry returns before the hide check.
        if(true == gameObject.activeSelf)
        {
            // use trigger
            if(!is_boat_entered_)  // trigger on check
            {
                // Entry fires as soon as the boat's z reaches the board's z.
                if(transform.localPosition.z <= _boat_pos.z)
                {
                    is_boat_entered_ = true;
                    return TRIGGER_ENTER;
                }
            }

            // check board hide
            if(transform.localPosition.z + BOARD_HIDE_BOAT_DIST < _boat_pos.z)
            {                
                hide_jump_board();
                return TRIGGER_EXIT;
            }
        }
        return TRIGGER_NONE;
    }

    public void show_jump_board(Vector3 _boat_pos, float _cur_speed)
    {
        gameObject.SetActive(true);	
		
        // 출력할때 약간 뒤에 출력
        Vector3 pos = _boat_pos;
        // The board appears 20 units ahead of the boat, on the water plane.
        pos.z += 20f;
        pos.y = 0f;
        transform.localPosition = pos;

        // collision obj 활성 여부
        if(COLLISION_HIDE_SPEED > _cur_speed)
        {
            collision_obj_.SetActive(true);
        }
        else
        {
            collision_obj_.SetActive(false);
        }
    }

    // Boat가 이동했을때 보드 조정
    public void on_reset_boat_postion(float _road_dist)
    {
        var fix_pos = transform.localPosition;
        // The road distance is subtracted so the board keeps its place relative to the shifted
        // road.
        fix_pos.z -= _road_dist;
        transform.localPosition = fix_pos;
    }

    public void hide_jump_board()
    {
        gameObject.SetActive(false);
        is_boat_entered_ = false;
    }

    public bool active_self
    {
        get
        {
            return gameObject.activeSelf;
        }
    }
}
