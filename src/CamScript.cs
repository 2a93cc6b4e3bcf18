/*
 * Moves a camera rig, this transform, so that it trails the boat at a distance that grows with the
 * boat's boosted speed. Each frame, unless there is no target or select mode is on, it wanders the
 * rig's rotation in the ready and reset-play states, eases the rotation back to zero in play, and
 * then follows the boat. The main camera, parented to a pivot node, is moved separately by tweens
 * for zoom shakes and boat selection. The boat's 200-unit z wrap arrives through
 * on_boat_pos_reset, which keeps the rig in step.
 */
using UnityEngine;
using DG.Tweening;

public class CamScript : MonoBehaviour {
	private const float IDLE_ROTATE_X_MAX = 10f;
	private const float IDLE_ROTATE_X_MIN = -10f;
	private const float IDLE_ROTATE_Y_MAX = 10f;
	private const float IDLE_ROTATE_Y_MIN = -25f;
	private const float IDLE_CAM_ROT_SPEED = 0.7f;
	private const float IDLE_CAM_RECOVER_SPEED = 5f;
	private const float CAM_DIST_MAX = 28f;									//카메라 거리 최대 한계

	private Transform cam_mover_;							//카메라 거리 제어 객체
	private Transform target_boat_;						//타겟 보트
	private Vector3 target_rotate_ = Vector3.zero;		//idle에서 가는 목표 회전값

	/// <summary>
	/// The follow distance is speed / 300 × 20. Speed 150 gives 10, and the 28-unit cap is reached
	/// at speed 420.
	/// </summary>
	private const float SPEED_FACTOR = 300f;		//스피드 판정 수치
	private const float SPEED_FACTOR2 = 20f;		//스피드 판정 수치
	private const float BOOST_FOLLOW_FACTOR = 1.3f;

	[SerializeField] private Transform main_cam_;
	[SerializeField] private Transform pivot_node_;
	private bool boat_select_mode_ = false;
	/// <summary>
	/// cur_boost_ratio_ is an eased copy of the boat's boost, so the distance changes gradually
	/// when a boost starts or ends.
	/// </summary>
	private float cur_boost_ratio_ = 1f;
	private float target_boost_ratio_ = 1f;

	public Transform main_cam { get { return main_cam_; } }

	// 초기화
	void Awake () {
		cam_mover_ = transform;
		reset_game ();
	}

	//갱신
	void Update () {
		if ( null == target_boat_ ) { return; }
		if ( boat_select_mode_ ) { return; }
		//상태에 따라 카메라 자동 회전 이벤트 처리
		if ( InGameMgr.inst_.game_state == eGameState.kReady || InGameMgr.inst_.game_state == eGameState.kResetPlay ) {
			idle_cam_update ();
		}
		else if ( InGameMgr.inst_.game_state == eGameState.kPlay ) {
			idle_cam_recover_update ();
		}
		boat_follow_update ();
	}
	//게임 리셋 함수
	public void reset_game () {
		cam_mover_.localPosition = Vector3.zero;
		main_cam_.localPosition = Vector3.zero;
		cur_boost_ratio_ = target_boost_ratio_ = 1f;
	}

	//배 사망 시, 
	public void on_dead () {
		// Snaps the rig onto the boat's position and leaves its rotation as it is.
		cam_mover_.localPosition = target_boat_.localPosition;
	}
	
	//카메라 줌의 흔들림 처리
	public void set_cam_produce ( float _zoom_pos, float _shake_value, float _duration ) {
		// The sequence zooms for 0.2 s, shakes for duration − 0.3 s, then returns for 0.2 s, so
		// duration 1 gives a 0.7 s shake and 1.1 s in total.
		var cam_sequence = DOTween.Sequence ();
		cam_sequence.Append ( main_cam_.DOLocalMoveZ ( _zoom_pos, 0.2f ) );
		cam_sequence.Append ( main_cam_.DOShakePosition ( _duration - 0.3f, _shake_value, 10, 90f ) );
		cam_sequence.Append ( main_cam_.DOLocalMove ( Vector3.zero, 0.2f ) );
		cam_sequence.Play ();
	}
	//일시 정지 -> 홈화면으로 나갔을 때, 모든 트윈 종료
	public void on_pause_to_home () {
		// KillAll stops every DOTween tween in the game, not only the camera's.
		DOTween.KillAll ();
	}

	//보트 선택 모드
	public void set_boat_select_mode ( bool _bset ) {
		boat_select_mode_ = _bset;
		// Select mode detaches the camera and tweens it to the configured pose, while Update stops
		// following. Leaving the mode re-parents the camera to the pivot and tweens it back to the
		// pivot's origin.
		if ( _bset ) {
			main_cam_.parent = null;
			main_cam_.DOLocalMove ( Setup.inst_.SELECT_MODE_POS, Setup.inst_.SELECT_TWEEN_DURATION );
			main_cam_.DOLocalRotate ( Setup.inst_.SELECT_MODE_ROT, Setup.inst_.SELECT_TWEEN_DURATION );
		}
		else {
			main_cam_.parent = pivot_node_;
			main_cam_.DOLocalMove ( Vector3.zero, Setup.inst_.SELECT_TWEEN_DURATION );
			main_cam_.DOLocalRotateQuaternion ( Quaternion.identity, Setup.inst_.SELECT_TWEEN_DURATION );
		}
	}
	//보트 타겟 배치
	public void set_boat ( Transform _boat_obj ) {
		target_boat_ = _boat_obj;
	}
	//배 영점 도달하였을 경우 처리
	public void on_boat_pos_reset () {
		var cur_pos = cam_mover_.localPosition;
		// Mirrors the boat's 200-unit shift so the follow offset is unchanged.
		cur_pos.z -= 200f;
		cam_mover_.localPosition = cur_pos;
	}
	//Idle 상태에서 카메라 연출
	void idle_cam_update () {
		var cur_rotate = cam_mover_.localEulerAngles;
		// Angles are converted to ±180 so that negative targets compare correctly. When
		// move_to_ward reports true, a new random target is picked: x within -10 to 10, y within
		// -25 to 10.
		cur_rotate.x = Util.make_rotate_360_to_180_degree ( cur_rotate.x );
		float xval = 0f;
		if ( Util.move_to_ward ( ref xval, cur_rotate.x, target_rotate_.x, IDLE_CAM_ROT_SPEED * Time.deltaTime ) ) {
			target_rotate_.x = Random.Range ( IDLE_ROTATE_X_MIN, IDLE_ROTATE_X_MAX );
		}
		cur_rotate.y = Util.make_rotate_360_to_180_degree ( cur_rotate.y );
		float yval = 0f;
		if ( Util.move_to_ward ( ref yval, cur_rotate.y, target_rotate_.y, IDLE_CAM_ROT_SPEED * Time.deltaTime ) ) {
			target_rotate_.y = Random.Range ( IDLE_ROTATE_Y_MIN, IDLE_ROTATE_Y_MAX );
		}
		cur_rotate.x = xval;
		cur_rotate.y = yval;
		cam_mover_.localEulerAngles = cur_rotate;
	}
	//Idle 상태에서 복귀
	void idle_cam_recover_update () {
		//회전 값 복귀 처리
		if ( Quaternion.identity != cam_mover_.localRotation ) {
			// Recovery uses the faster speed of 5 degrees per second, against 0.7 when idle, and
			// aims at zero instead of random targets.
			var cur_rotate = cam_mover_.localEulerAngles;
			cur_rotate.x = Util.make_rotate_360_to_180_degree ( cur_rotate.x );
			float xval = 0f;
			Util.move_to_ward ( ref xval, cur_rotate.x, 0f, IDLE_CAM_RECOVER_SPEED * Time.deltaTime );
			cur_rotate.y = Util.make_rotate_360_to_180_degree ( cur_rotate.y );
			float yval = 0f;
			Util.move_to_ward ( ref yval, cur_rotate.y, 0f, IDLE_CAM_RECOVER_SPEED * Time.deltaTime );
			cur_rotate.x = xval;
			cur_rotate.y = yval;
			cam_mover_.localEulerAngles = cur_rotate;
		}
	}
	//보트 이동에 따른 카메라 위치 수정
	void boat_follow_update () {
		// Boost and speed are read from the game manager's boat, not from target_boat_.
		target_boost_ratio_ = InGameMgr.inst_.boat.cur_boost;
		if ( target_boost_ratio_ != cur_boost_ratio_ ) {
			Util.move_to_ward ( ref cur_boost_ratio_, cur_boost_ratio_, target_boost_ratio_, Time.deltaTime * BOOST_FOLLOW_FACTOR );
		}

		var cur_speed = InGameMgr.inst_.boat.cur_speed * cur_boost_ratio_;
		//스피드가 1 이내이면 동작하지 않음(Mathf.Epsilon이 정밀도가 떨어짐)
		if ( 1 > cur_speed ) {
			return;
		}
		else {
			var distance = cur_speed / SPEED_FACTOR * SPEED_FACTOR2;
			if ( CAM_DIST_MAX < distance ) {
				distance = CAM_DIST_MAX;
			}
			var tr_pos = target_boat_.localPosition;
			var cur_pos = cam_mover_.localPosition;
			// Only y and z follow the boat. Z is placed the computed distance behind it, and x
			// keeps its current value.
			cur_pos.y = tr_pos.y;
			cur_pos.z = tr_pos.z - distance;
			cam_mover_.localPosition = cur_pos;
		}
	}
}
