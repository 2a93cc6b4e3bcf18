using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Skip controls for the tutorial overlay; every handler does nothing once Tutorial.inst_ is null.
/// </summary>
public class Tutorial_UI : MonoBehaviour
{
    [SerializeField] GameObject skip_popup_ = null;
    [SerializeField] EventTrigger tap_event_ = null;
    [SerializeField] RectTransform rt_ = null;

    private void Awake()
    {
        var safe_area = Screen.safeArea;
        // Shifts the panel down by the top safe-area share of a 1280-unit height (safe_area.y is
        // the bottom inset); e.g. a 60 px inset on a 2400 px screen moves it by 32 units.
        var h_ratio = 1f - ((safe_area.y + safe_area.height) / Screen.height);
        rt_.anchoredPosition = new Vector2(rt_.anchoredPosition.x,
            -(1280f * h_ratio));

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        // Forwards every pointer-down on the tap area to the running tutorial.
        entry.callback.AddListener((data) => { if (null != Tutorial.inst_) Tutorial.inst_.on_touch(); });
        tap_event_.triggers.Add(entry);
    }

    private void Update()
    {
        if (null != Tutorial.inst_)
        {
            // The back key toggles the skip popup rather than leaving the game.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (true == skip_popup_.activeSelf)
                    on_btn_skip_no_click();
                else
                    on_btn_skip_click();
            }
        }
    }

    public void on_btn_skip_click()
    {
        if (null != Tutorial.inst_)
            skip_popup_.SetActive(true);
    }

    public void on_btn_skip_yes_click()
    {
        if (null != Tutorial.inst_)
        {
            skip_popup_.SetActive(false);
            // Release comes before timeScale is restored, so a tutorial frozen mid-step still ends
            // unpaused.
            Tutorial.inst_.release();

            Time.timeScale = 1.0f;
            ObjectMgr.inst_.cam_script_.on_pause_to_home();
            InGameMgr.inst_.change_state(eGameState.kResetPlay);

            // Parsing throws if game_enter_time_ does not match this exact pattern.
            System.DateTime enter_time = System.DateTime.ParseExact(InGameMgr.inst_.game_enter_time_, "yyyy-MM-dd HH:mm:ss", JsonDataMgr.KR_Format_);
            System.TimeSpan ts = System.DateTime.Now - enter_time;

            Util.AppLog("game_clear",
                        "Result", "P",               // P(Play) - D(Dead) - R(Retry) - S(Show AD) - H(Home) - Q(Quit)
                        "enter_type", InGameMgr.inst_.game_enter_type_,              // O(Onboarding) - L(Local Noti) - R(Remote Noti)
                        "Level", JsonDataMgr.inst_.user_.level + 1, // 유저가 획득한 Level
                        "Level_Dist", 0, // 유저가 획득한 Level 총 이동 거리 
                        "Best", "N",                 // Level에서의 Best - Y(Best 갱신) - (null or N)(Best 갱신하지 못함)
                        "Speed", JsonDataMgr.inst_.user_.speed_lv,    // 유저 속도 레벨 
                        "Booster", JsonDataMgr.inst_.user_.boost_lv,   // 유저 부스터 레벨 
                        "Bounciness", JsonDataMgr.inst_.user_.bounce_lv, // 유저 바운스 레벨 
                        "Offline_rewards", JsonDataMgr.inst_.user_.offline_lv, // 유저 오프라인 보상 레벨 
                        "cur_playtime_dt", (int)ts.TotalSeconds, // 플레이 시간 
                        "enter_time", InGameMgr.inst_.game_enter_time_ // 진입시간 
                        );
        }
    }

    public void on_btn_skip_no_click()
    {
        if (null != Tutorial.inst_)
            skip_popup_.SetActive(false);
    }
}
