/*
 * Runs the player's boat through one round, driven by per-state calls from the game manager. Each
 * touch during play reads a gear result from the gear UI, which can start a timed speed multiplier
 * and shows matching effects. Once the last gear is used, the input-end update lets the boost run
 * out, slows the boat, and launches it off a jump board; while it is airborne, drags spin it.
 * Water hits after the jump count bounces, cut speed and add a balance bonus. Z wraps every 200
 * units, and the round ends once speed and vertical velocity settle.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatController : MonoBehaviour {
	private const string INPUT_OK_EFF_NAME = "ok";
	private const string INPUT_GOOD_EFF_NAME = "good";
	private const string INPUT_PERFECT_EFF_NAME = "perfect";
	private const string INPUT_CRAZY_EFF_NAME = "crazy";
	private const string INPUT_ANI_NODE = "goodjob";
	private const float DEFAULT_SCREEN_WIDTH = 720f;
	private const float DEFAULT_SCREEN_HEIGHT = 1280f;
	private const float DRAG_ROTATE_RATIO = 0.3f;
	private const float MIN_STOP_ACEEL = -1f;
	private const float BOUNCE_EFF_MIN_SCALE_SIZE = 0.4f;
	private const float ROATE_APPLY_MIN_HEIGHT = 2f;
	/// <summary>
	/// Slot indices into effects_, in the order attach_effects fills it: 0 is the move trail, 1 to
	/// 3 are the boost tiers, and 4 to 7 are the result nodes under the input animator.
	/// </summary>
	private const int EFFECT_IDX_MOVE = 0;
	private const int EFFECT_IDX_BOOST1 = 1;
	private const int EFFECT_IDX_BOOST2 = 2;
	private const int EFFECT_IDX_BOOST3 = 3;
	private const int EFFECT_IDX_INPUT_EFF0 = 4;
	private const int EFFECT_IDX_INPUT_EFF1 = 5;
	private const int EFFECT_IDX_INPUT_EFF2 = 6;
	private const int EFFECT_IDX_INPUT_EFF3 = 7;

	private Animator ani_;							//보트 스킨 애니메이터
	private Animator input_ani_;					//입력 결과 애니메이터
	private Rigidbody rb_;
	private int cur_gear_cnt_;
	private int max_gear_cnt_;
	private int zone_move_cnt_;
	private float cur_speed_;
	/// <summary>
	/// Zero means no boost is running, and every boost check tests against zero. Otherwise it is
	/// the Time.time at which the boost ends.
	/// </summary>
	private float boost_end_time_;
	private float total_move_;
	private int bounce_count_;
	private bool is_jumped_;
	private string cur_skin_prefab_ = string.Empty;
	private List<GameObject> effects_ = new List<GameObject> ();
	private float boost_speed_ = 1f;
	/// <summary>
	/// kError works as "no result": passing it to play_boost_effect only clears the boost trails.
	/// </summary>
	private eInputResult last_input_result_ = eInputResult.kError;
	private Vector3 rotate_vector_ = Vector3.zero;
	private string move_sound_id_ = string.Empty;
	private string fly_sound_id_ = string.Empty;
	private string boost_sound_id_ = string.Empty;
	private int skin_id_ = -1;

	public float cur_speed { get { return cur_speed_; } }
	public float cur_boost { get { return boost_speed_; } }
	public float total_move { get { return total_move_; } }
	public float boat_z_pos { get { return transform.localPosition.z; } }
	public Animator boat_ani { get { return ani_; } }
	public int skin_id { get { return skin_id_; } }
	public bool is_jump { get { return is_jumped_; } }
	public Vector3 rotate_vec { get { return rotate_vector_; } }

	// 초기화
	void Awake () {
		rb_ = GetComponent<Rigidbody> ();
		// The input result animator is the child named "goodjob". It stays disabled until
		// play_boost_effect starts it, and the receiver gets a reference back to this boat.
		var input_node = Util.find_game_object ( gameObject, INPUT_ANI_NODE );
		input_ani_ = input_node.GetComponent<Animator> ();
		input_ani_.enabled = false;
		var receiver = input_node.GetComponent<AniEventReceiver> ();
		receiver.boat_ = this;
	}

	//보트 스킨 배치
	public void set_boat ( int _skin_id, string _prefab_path, Vector2 _size, float _col_z_pos, float _ani_y_pos, float _height_offset ) {
		// Choosing the prefab that is already placed returns early, so the skin id, offsets and
		// collider keep their old values. A different prefab first destroys the old skin instance
		// and uncaches its prefab.
		if ( string.Empty != cur_skin_prefab_ ) {
			if ( _prefab_path == cur_skin_prefab_ ) {
				return;
			}
			Destroy ( ani_.gameObject );
			ani_ = null;
			ObjectMgr.inst_.uncache_object ( cur_skin_prefab_ );
		}
		ObjectMgr.inst_.cache_object ( _prefab_path );
		input_ani_.transform.localPosition = new Vector3 ( 0f, _ani_y_pos, 0f );
		skin_id_ = _skin_id;
		var skin_obj = ObjectMgr.inst_.instantiate_obj ( transform, _prefab_path );
		skin_obj.transform.localPosition = new Vector3 ( 0f, _height_offset, 0f );
		skin_obj.SetActive ( true );
		var col = gameObject.GetComponent<CapsuleCollider> ();
		// The collider's center height equals its radius. For example, size (0.5, 3) with z 1
		// gives center (0, 0.5, 1), radius 0.5 and height 3.
		var col_center = new Vector3 ( 0f, _size.x, _col_z_pos );
		col.center = col_center;
		col.radius = _size.x;
		col.height = _size.y;
		ani_ = skin_obj.GetComponent<Animator> ();
		cur_skin_prefab_ = _prefab_path;
	}

	public void set_rotate_vector ( Vector3 _vec ) {
		rotate_vector_ = _vec;
	}

	//게임 시작
	public void on_start_game () {
		// The gear count starts at 1 and is raised by each touch. This method needs set_boat and
		// attach_effects to have run, because it uses ani_ and effects_[0].
		cur_gear_cnt_ = 1;
		max_gear_cnt_ = JsonDataMgr.inst_.user_.max_gear_cnt_;
		bounce_count_ = 0;
		transform.localRotation = Quaternion.identity;
		ani_.transform.localRotation = Quaternion.identity;
		InGameUIMgr.inst_.gear.set_next_gear ( cur_gear_cnt_ );
		InGameUIMgr.inst_.gear.update_gear_info ( cur_gear_cnt_, max_gear_cnt_ );
		effects_[EFFECT_IDX_MOVE].SetActive ( true );
		ani_.Play ( "run" );
	}

	public void on_play_state () {
		// The looping sound's id is kept so that on_pause and set_dead can stop it later.
		move_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Acceleration", true, 0.6f );
	}

	//게임 리셋 함수
	public void reset_game () {
		// Clears the per-round state and velocities and reactivates the object that set_dead hid.
		// ani_ is checked because a reset can come before any skin is placed.
		is_jumped_ = false;
		zone_move_cnt_ = 0;
		total_move_ = 0f;
		cur_speed_ = 0f;
		boost_end_time_ = 0f;
		boost_speed_ = 1f;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		rb_.velocity = Vector3.zero;
		rb_.angularVelocity = Vector3.zero;
		gameObject.SetActive ( true );
		ObjectMgr.inst_.boat_destroy_.SetActive ( false );
		if ( null != ani_ ) {
			ani_.Play ( "idle" );
			ani_.transform.localRotation = Quaternion.identity;
		}
		ObjectMgr.inst_.win_effect_.SetActive ( false );
		effects_[EFFECT_IDX_MOVE].SetActive ( false );
		play_boost_effect ( eInputResult.kError );
	}

	//일시 정지
	public void on_pause () {
		// Stops each looping sound that has a stored id.
		if ( string.Empty != move_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( move_sound_id_ );
			move_sound_id_ = string.Empty;
		}
		if ( string.Empty != fly_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( fly_sound_id_ );
			fly_sound_id_ = string.Empty;
		}
		if ( string.Empty != boost_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( boost_sound_id_ );
		}
	}

	//일시 정지 해제
	public void on_resume () {
		// Loops restart only in the play and input-end states. An airborne boat gets the wind
		// loop; otherwise the engine loop and move trail come back.
		if ( InGameMgr.inst_.game_state == eGameState.kPlay || InGameMgr.inst_.game_state == eGameState.kInputEnd ) {
			if ( is_jumped_ ) {
				fly_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Air_wind", true, 0.6f );
			}
			else {
				move_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Acceleration", true, 0.6f );
				effects_[EFFECT_IDX_MOVE].SetActive ( true );
			}
			// Turbo resumes only while a boost is still timed and the last result was Perfect or
			// Crazy, the same two tiers that start it in play_boost_effect.
			if ( 0f != boost_end_time_ ) {
				if ( last_input_result_ == eInputResult.kPerfect || last_input_result_ == eInputResult.kCrazy ) {
					boost_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Turbo", true, 0.6f );
				}
			}
		}
	}

	//이펙트 연결
	public void attach_effects ( GameObject _move, GameObject _boost1, GameObject _boost2, GameObject _boost3 ) {
		// The order of these Adds defines the EFFECT_IDX constants. A second call would append
		// eight more entries, and the constants would still point at the first eight.
		effects_.Add ( _move );
		effects_.Add ( _boost1 );
		effects_.Add ( _boost2 );
		effects_.Add ( _boost3 );
		effects_.Add ( Util.find_game_object ( input_ani_.gameObject, INPUT_OK_EFF_NAME ) );
		effects_.Add ( Util.find_game_object ( input_ani_.gameObject, INPUT_GOOD_EFF_NAME ) );
		effects_.Add ( Util.find_game_object ( input_ani_.gameObject, INPUT_PERFECT_EFF_NAME ) );
		effects_.Add ( Util.find_game_object ( input_ani_.gameObject, INPUT_CRAZY_EFF_NAME ) );
		foreach ( var effect in effects_ ) {
			effect.SetActive ( false );
		}
	}

	//배 사망 처리
	public void set_dead () {
		// Zeroes speed and boost, hides the boat, and shows the wreck object at its last position.
		// It then stops every stored loop and plays the break sound once.
		cur_speed_ = 0f;
		boost_end_time_ = 0f;
		boost_speed_ = 1f;
		effects_[EFFECT_IDX_MOVE].SetActive ( false );
		play_boost_effect ( eInputResult.kError );
		gameObject.SetActive ( false );
		ObjectMgr.inst_.boat_destroy_.transform.localPosition = transform.localPosition;
		ObjectMgr.inst_.boat_destroy_.SetActive ( true );
		InGameMgr.inst_.vivrate ();
		if ( string.Empty != move_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( move_sound_id_ );
			move_sound_id_ = string.Empty;
		}
		if ( string.Empty != fly_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( fly_sound_id_ );
			fly_sound_id_ = string.Empty;
		}
		if ( string.Empty != boost_sound_id_ ) {
			SoundManager.s_Inst.StopSound ( boost_sound_id_ );
			boost_sound_id_ = string.Empty;
		}
		SoundManager.s_Inst.PlayEffect ( transform.localPosition, "Sound/Break", false, 0.6f );
	}

	//플레이 상태 갱신
	public void on_update_play () {
		// When a running boost expires, part of its speed is kept. For example, speed 10, boost
		// 1.5 and a save ratio of 0.2 give 10 + 10 × 1.5 × 0.2 = 13.
		if ( 0f != boost_end_time_ && Time.time > boost_end_time_ ) {
			InGameUIMgr.inst_.gear.set_next_gear ( cur_gear_cnt_ );
			cur_speed_ += cur_speed_ * boost_speed_ * Setup.inst_.BOOST_SPEED_SAVE_RATIO;
			boost_end_time_ = 0f;
			boost_speed_ = 1f;
			if ( string.Empty != boost_sound_id_ ) {
				SoundManager.s_Inst.StopSound ( boost_sound_id_ );
				boost_sound_id_ = string.Empty;
			}
			play_boost_effect ( eInputResult.kError );
		}
		// Base speed rises by the user's configured acceleration per second. The boost multiplier
		// only applies inside move_update.
		cur_speed_ += JsonDataMgr.inst_.user_.speed_accel_ * Time.deltaTime;
		move_update ();
	}

	//입력 종료 상태 갱신
	public void on_update_input_end () {
		// While a boost is still running, the boat only moves at boosted speed and returns early,
		// which skips slowdown, jump and end checks. When the boost expires, the gear UI is hidden
		// and the jump board is shown at the boat's position and speed.
		if ( 0f != boost_end_time_ ) {
			if ( Time.time > boost_end_time_ ) {
				InGameUIMgr.inst_.gear.show_gear ( false );
				boost_end_time_ = 0f;
				boost_speed_ = 1f;
				play_boost_effect ( eInputResult.kError );
				ObjectMgr.inst_.jump_board_.show_jump_board ( transform.localPosition, cur_speed_ );
				if ( string.Empty != boost_sound_id_ ) {
					SoundManager.s_Inst.StopSound ( boost_sound_id_ );
					boost_sound_id_ = string.Empty;
				}
			}
			else {
				move_update ();
				return;
			}
		}
		slowdown_update ();
		jumpboard_update ();
		// The round ends once speed is zero and vertical velocity is within 0.05. It is a win only
		// if the boat has left the jump board and the board is hidden; otherwise the boat dies and
		// the round is lost.
		if ( 0f >= cur_speed_ ) {
			if ( 0.05f >= Mathf.Abs ( rb_.velocity.y ) ) {
				if ( is_jumped_ && !ObjectMgr.inst_.jump_board_.active_self ) {
					ObjectMgr.inst_.win_effect_.SetActive ( true );
					InGameMgr.inst_.change_state ( eGameState.kResultWin );
				}
				else {
					set_dead ();
					InGameMgr.inst_.change_state ( eGameState.kResultLose );
				}
			}
		}
		// Drag input and spin apply only above height 2.
		if ( ROATE_APPLY_MIN_HEIGHT < transform.localPosition.y ) {
			rotate_input_check ();
			rotate_update ();
		}
	}

	//보트 터치 입력 처리
	public void on_boat_touch ( bool _call_by_tutorial = false ) {
		// While a tutorial exists, screen touches are ignored; only the tutorial's own call with
		// true gets through.
		if ( null != Tutorial.inst_ && !_call_by_tutorial ) {
			return;
		}
		// Outside the play state, a touch can only close an open boat selector.
		if ( InGameMgr.inst_.game_state != eGameState.kPlay ) {
			if ( InGameUIMgr.inst_.boat_selector.is_opened ) {
				InGameUIMgr.inst_.boat_selector.on_btn_open_ui ();
			}
			return;
		}
		if ( 0f != boost_end_time_ ) {
			InGameUIMgr.inst_.gear.set_next_gear ( cur_gear_cnt_ + 1 );
		}
		// The gear UI returns the boost multiplier and writes the touch's grade into
		// last_input_result_.
		var gear_value = InGameUIMgr.inst_.gear.get_gear_vaule ( out last_input_result_ );
		cur_gear_cnt_++;
		InGameUIMgr.inst_.gear.update_gear_info ( cur_gear_cnt_, max_gear_cnt_ );
		// Logs the grade and level as 1-based values and the gear number from before the
		// increment.
		Util.AppLog ( "game_gear", "Geargrade", (int)last_input_result_ + 1, "Status", cur_gear_cnt_ - 1, "Level", JsonDataMgr.inst_.user_.level + 1, "enter_time", InGameMgr.inst_.game_enter_time_ );
		// The PlayerPrefs flag means the first_play event is sent only while the flag is unset, so
		// normally just once.
		if ( 0 == PlayerPrefs.GetInt ( "LOG_FIRST_GEAR", 0 ) ) {
			PlayerPrefs.SetInt ( "LOG_FIRST_GEAR", 1 );
			var event_values = new Dictionary<string, string> ();
			event_values.Add ( "game_gear", (cur_gear_cnt_ - 1).ToString () );
			event_values.Add ( "status", ((int)last_input_result_).ToString () );
			AppsFlyer.trackRichEvent ( "first_play", event_values );
		}
		// A touch during a boost still counts a gear and plays its effects, but it neither changes
		// the multiplier nor extends the timer.
		if ( 0f == boost_end_time_ ) {
			boost_speed_ = gear_value;
			boost_end_time_ = JsonDataMgr.inst_.user_.boost_sec_ + Time.time;
		}
		play_boost_effect ( last_input_result_ );
		// With max_gear_cnt_ 3, the touches move the count from 1 to 2, 2 to 3, and 3 to 4; the
		// third touch switches to input-end.
		if ( max_gear_cnt_ < cur_gear_cnt_ ) {
			InGameMgr.inst_.change_state ( eGameState.kInputEnd );
		}
	}

	//보트 업그레이드 연출
	public void on_boat_upgrade () {
		var upgrade_effect = ObjectMgr.inst_.instantiate_obj ( transform, Def.BOAT_UPGRADE );
		upgrade_effect.SetActive ( true );
		upgrade_effect.transform.localPosition = Vector3.zero;
	}

	//입력 결과 애니메이션 종료
	public void on_input_animation_end () {
		// Turns off the result animator and hides result slots 4 to 7.
		input_ani_.enabled = false;
		for ( int i = EFFECT_IDX_INPUT_EFF0; EFFECT_IDX_INPUT_EFF3 >= i; i++ ) {
			if ( effects_[i].activeSelf ) {
				effects_[i].SetActive ( false );
			}
		}
	}

	//이동 처리
	void move_update () {
		var cur_pos = transform.localPosition;
		// The wrap check runs before the step, so z stays within [0, 200) plus one frame's
		// movement.
		check_z_reset_event ( ref cur_pos );
		cur_pos.z += cur_speed_ * boost_speed_ * Time.deltaTime;
		transform.localPosition = cur_pos;
		// total_move_ is the unwrapped distance. For example, z 150 after 2 wraps gives 550.
		total_move_ = transform.localPosition.z + zone_move_cnt_ * 200f;
	}

	//감속 처리
	void slowdown_update () {
		// accel is clamped to at most -1, so the boat always slows by at least 1 unit per second.
		// For example, speed 5 with ratio -0.1 gives -0.5, which becomes -1, while speed 50 keeps
		// -5. Speed is then floored at zero.
		var accel = cur_speed_ * Setup.inst_.STOP_ACCEL_RATIO;
		if ( MIN_STOP_ACEEL < accel ) {
			accel = MIN_STOP_ACEEL;
		}
		cur_speed_ += accel * Time.deltaTime;
		if ( 0f > cur_speed_ ) {
			cur_speed_ = 0f;
		}
		move_update ();
	}

	//점프대 판정 처리
	void jumpboard_update () {
		switch ( ObjectMgr.inst_.jump_board_.board_trigger_check ( transform.localPosition ) ) {
		// Enter means the boat is on the board and is launched; exit means it has left the
		// board and is airborne.
		case JumpBoardData.TRIGGER_ENTER:
			// Entering the board launches the boat and stops the move trail. The tutorial always
			// spins it at -90 degrees per second of pitch; otherwise pitch and roll rates are
			// drawn within ±random_rotate_range_.
			boat_push_up ( cur_speed_ );
			effects_[EFFECT_IDX_MOVE].SetActive ( false );
			if ( null != Tutorial.inst_ ) {
				rotate_vector_ = new Vector3 ( -90f, 0f, 0f );
			}
			else {
				var range = JsonDataMgr.inst_.user_.random_rotate_range_;
				rotate_vector_ = new Vector3 ( Random.Range ( -range, range ), 0f, Random.Range ( -range, range ) );
			}
			SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Jump", false, 0.6f );
			break;
		case JumpBoardData.TRIGGER_EXIT:
			ObjectMgr.inst_.jump_board_.hide_jump_board ();
			// Setting is_jumped_ enables the water bounce handling and lets the end check count as
			// a win.
			is_jumped_ = true;
			if ( string.Empty != move_sound_id_ ) {
				SoundManager.s_Inst.StopSound ( move_sound_id_ );
				move_sound_id_ = string.Empty;
			}
			fly_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Air_wind", true, 0.6f );
			break;
		}
	}

	//물 튕김 처리
	void OnCollisionEnter ( Collision collision ) {
		// Only water hits after the jump count as bounces.
		if ( is_jumped_ && "water" == collision.collider.tag ) {
			var bounce_effect = ObjectMgr.inst_.instantiate_obj ( null, Def.LANDING_EFFECT );
			bounce_effect.transform.localPosition = transform.localPosition;
			bounce_effect.SetActive ( true );
			bounce_count_++;
			var effect_data = bounce_effect.GetComponent<EffectData> ();
			if ( null != effect_data ) {
				// The effect scale is 0.6 / n + 0.4: 1.0, 0.7, 0.6 and so on. The bounce sound's
				// volume is the part above 0.4, which is 0.6 / n.
				var scale = 0.6f / bounce_count_ + BOUNCE_EFF_MIN_SCALE_SIZE;
				effect_data.change_scale ( Vector3.one * scale, true );
				SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Bounce", false, scale - BOUNCE_EFF_MIN_SCALE_SIZE );
			}
			if ( 1 == bounce_count_ ) {
				// Only the first bounce adds an upward force, and that force scales with the
				// current speed.
				rb_.AddForce ( new Vector3 ( 0f, cur_speed_ * Setup.inst_.FIRST_BOUND_JUMP_UP, 0f ) );
			}
			cur_speed_ *= Setup.inst_.BOUND_SPEED_SUB_RATIO;
			// The bonus is added after the count is raised because get_boat_rotate_bonus divides
			// by bounce_count_.
			cur_speed_ += get_boat_rotate_bonus ();
			// Only the first two bounces pick a new spin. In the tutorial, only the first bounce
			// sets a roll rate of -90.
			if ( 3 > bounce_count_ ) {
				if ( null != Tutorial.inst_ ) {
					if ( 2 > bounce_count_ ) {
						rotate_vector_ = new Vector3 ( 0f, 0f, -90f );
					}
				}
				else {
					// The range halves with each bounce: a half on bounce 1, a quarter on bounce 2.
					var range = JsonDataMgr.inst_.user_.random_rotate_range_ / (1 << bounce_count_);
					rotate_vector_ = new Vector3 ( Random.Range ( -range, range ), 0f, Random.Range ( -range, range ) );
					fix_nan_rotate ( ref rotate_vector_ );
				}
			}
		}
	}

	//부스트 이펙트 처리
	void play_boost_effect ( eInputResult _result ) {
		// Always hides boost trails 1 to 3. A real result also restarts the result animation from
		// time 0 and clears the old result node, while kError leaves the result nodes as they are.
		for ( int i = EFFECT_IDX_BOOST1; EFFECT_IDX_BOOST3 >= i; i++ ) {
			if ( effects_[i].activeSelf ) {
				effects_[i].SetActive ( false );
			}
		}
		if ( eInputResult.kError != _result ) {
			input_ani_.enabled = true;
			input_ani_.Play ( INPUT_ANI_NODE, 0, 0f );
			for ( int i = EFFECT_IDX_INPUT_EFF0; EFFECT_IDX_INPUT_EFF3 >= i; i++ ) {
				if ( effects_[i].activeSelf ) {
					effects_[i].SetActive ( false );
				}
			}
		}
		switch ( _result ) {
		// Ok shows only its result node and no boost trail.
		case eInputResult.kOk:
			effects_[EFFECT_IDX_INPUT_EFF0].SetActive ( true );
			break;
		case eInputResult.kGood:
			effects_[EFFECT_IDX_BOOST1].SetActive ( true );
			effects_[EFFECT_IDX_INPUT_EFF1].SetActive ( true );
			break;
		case eInputResult.kPerfect:
			effects_[EFFECT_IDX_BOOST2].SetActive ( true );
			effects_[EFFECT_IDX_INPUT_EFF2].SetActive ( true );
			boost_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Turbo", true, 0.6f );
			break;
		case eInputResult.kCrazy:
			effects_[EFFECT_IDX_BOOST3].SetActive ( true );
			effects_[EFFECT_IDX_INPUT_EFF3].SetActive ( true );
			boost_sound_id_ = SoundManager.s_Inst.PlayEffectAttach ( transform, "Sound/Turbo", true, 0.6f );
			break;
		}
	}

	//점프대에서 위로 밀어 올림
	void boat_push_up ( float _push_val ) {
		// The push scales with speed up to JUMP_BOOST_MIN_SPEED. For example, speed 15 against 30
		// gives ratio 0.5, so the upward force is half of bounce_boost_ plus 15.
		var ratio = _push_val / Setup.inst_.JUMP_BOOST_MIN_SPEED;
		if ( 1f < ratio ) {
			ratio = 1f;
		}
		var boost = JsonDataMgr.inst_.user_.bounce_boost_ * ratio;
		rb_.AddForce ( new Vector3 ( 0f, boost + cur_speed_, 0f ) );
	}

	//드래그 회전 입력 처리
	void rotate_input_check () {
		// Tutorial spins are scripted, so drag input is ignored while a tutorial exists.
		if ( null != Tutorial.inst_ ) {
			return;
		}
		var drag = Vector2.zero;
		bool is_drag = false;
		if ( 0 < Input.touchCount ) {
			if ( TouchPhase.Moved == Input.GetTouch ( 0 ).phase ) {
				// Only the first touch, and only in its Moved phase, counts, with its delta
				// negated.
				drag = -Input.GetTouch ( 0 ).deltaPosition;
				is_drag = true;
			}
		}
		if ( is_drag ) {
			// The ratios are normalized to a 720×1280 screen. A 1440-wide screen halves ratio_x to
			// 0.15, so the same physical swipe gives the same spin.
			var ratio_x = DRAG_ROTATE_RATIO * (1f / (Screen.width / DEFAULT_SCREEN_WIDTH));
			var ratio_y = DRAG_ROTATE_RATIO * (1f / (Screen.height / DEFAULT_SCREEN_HEIGHT));
			// A vertical drag changes the pitch rate and a horizontal drag changes the roll rate,
			// each clamped to ±180 degrees per second.
			rotate_vector_.x += -drag.y * ratio_y;
			rotate_vector_.z += drag.x * ratio_x;
			if ( 180f < Mathf.Abs ( rotate_vector_.x ) ) {
				rotate_vector_.x = Mathf.Sign ( rotate_vector_.x ) * 180f;
			}
			if ( 180f < Mathf.Abs ( rotate_vector_.z ) ) {
				rotate_vector_.z = Mathf.Sign ( rotate_vector_.z ) * 180f;
			}
		}
	}

	//배 영점 도달 확인
	void check_z_reset_event ( ref Vector3 _cur_pos ) {
		// For example, z 201.3 becomes 1.3, and road, camera and an active jump board are all
		// shifted by the same 200 units. The transform is written here so that move_update's next
		// read agrees with the shift.
		if ( 200f <= _cur_pos.z ) {
			InGameMgr.inst_.road_mgr.on_boat_pos_reset ();
			ObjectMgr.inst_.cam_script_.on_boat_pos_reset ();
			_cur_pos.z -= 200f;
			transform.localPosition = _cur_pos;
			zone_move_cnt_++;
			if ( ObjectMgr.inst_.jump_board_.active_self ) {
				ObjectMgr.inst_.jump_board_.on_reset_boat_postion ( 200f );
			}
		}
	}

	//회전 적용
	void rotate_update () {
		// Pitch turns the boat root, while roll turns only the skin child.
		transform.Rotate ( rotate_vector_.x * Time.deltaTime, 0f, 0f );
		ani_.transform.Rotate ( 0f, 0f, rotate_vector_.z * Time.deltaTime );
	}

	//착지 균형 보너스
	float get_boat_rotate_bonus () {
		// The balance is measured between the root and skin rotations and reported to the game
		// manager for the first two bounces only. The bonus shrinks per bounce: balance 0.8,
		// landing_bonus_ 10 and bounce 2 give 4.
		var balance = BalanceGuide.get_boat_balance_range ( transform, ani_.transform );
		if ( 3 > bounce_count_ ) {
			InGameMgr.inst_.set_water_bounce_event ( balance );
		}
		return balance * (JsonDataMgr.inst_.user_.landing_bonus_ / bounce_count_);
	}

	//회전값 보정
	void fix_nan_rotate ( ref Vector3 ref_vec ) {
		// Components under 0.01 in magnitude, or NaN, become zero.
		if ( 0.01f > Mathf.Abs ( ref_vec.x ) || float.IsNaN ( ref_vec.x ) ) {
			ref_vec.x = 0f;
		}
		if ( 0.01f > Mathf.Abs ( ref_vec.z ) || float.IsNaN ( ref_vec.z ) ) {
			ref_vec.z = 0f;
		}
	}
}
