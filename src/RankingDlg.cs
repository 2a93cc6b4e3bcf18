/*
 * Shows a leaderboard dialog that asks the ranking server for the top 100 rows plus the player's
 * own rank and score, then builds one scroll row per entry by cloning a hidden template. show_dlg
 * clears the old rows and calls request_rank_list only after the 60-second cooldown has passed;
 * otherwise the previous list stays on screen. The response callback fills the player's rank
 * fields first and then calls on_recive_rank_data, which relies on those fields to find the
 * player's own row. A successful login from the logon button sends the request again without
 * checking the cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingDlg : UIMenuSequence
{
    /// <summary>
    /// 갱신 불가능 시간
    /// </summary>
    private const float RANK_LIST_REQ_COOL_TIME = 60f;

    /// <summary>
    /// 갱신 요청하는 등수
    /// </summary>
    private const string RANK_LIST_REQ_COUNT_STR = "100";

    [SerializeField]
    private RankDefaultItem default_item_ = null;

    [SerializeField]
    private Transform scroll_view_contents_ = null;

    [SerializeField]
    private GameObject logon_btn_group_ = null;    // 이를 보일지 마질지는 TORREREN_AppHelper에 로그인 여부로 판단

    [SerializeField]
    private GameObject net_error_msg_ = null;

    // UI 보여지는 내 랭킹 정보
    [SerializeField]
    private Text my_rank_ = null;

    [SerializeField]
    private Text my_nick_ = null;

    [SerializeField]
    private Text my_dist_ = null;

    // 리스트 기억
    private List<GameObject> rank_list_ = null;

    // 갱신 가능한 시간
    private float rank_list_request_able_time_ = 0f;

    void Awake()
    {
        rank_list_ = new List<GameObject>();

        // Moving the template out of scroll_view_contents_ and hiding it keeps it from showing up
        // as an extra row among the clones.
        default_item_.transform.SetParent(transform);
        default_item_.gameObject.SetActive(false);
    }

    public void show_dlg()
    {
        set_last_menu();

        gameObject.SetActive(true);
        Def.set_tween_out_bounce_scale(gameObject);
        net_error_msg_.SetActive(false);
        logon_btn_group_.SetActive(TORREREN_AppHelper.Instance.isLoginGPGS_AGC == false);
        Util.AppLog("buttonclick_event", "Event", "Ranking");

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        // Inside the cooldown nothing is cleared or requested, so the data from the last success
        // is shown again. Example: a success at 100 s sets the deadline to 160 s; reopening at 130
        // s keeps the old data, and reopening at 161 s refreshes it.
        if (Time.realtimeSinceStartup > rank_list_request_able_time_)
        {
            // These placeholders stay if the request fails. my_nick_ also keeps "-" when the
            // nickname is empty, because the callback only overwrites it for a non-empty nickname.
            my_nick_.text = "-";
            my_rank_.text = "-";
            my_dist_.text = "-";
            foreach (GameObject row in rank_list_)
            {
                Destroy(row);
            }
            rank_list_.Clear();
            TORREREN_AppHelper.Instance.NetRequestRetry(false);
            request_rank_list(SystemInfo.deviceUniqueIdentifier, TORREREN_AppHelper.Instance.TORREREN_Nickname);
        }
    }

    public void hide_dlg()
    {
        // Closing is ignored while the opening tween is still running.
        if (Def.is_tween_complete(gameObject) == false)
            return;

        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");

        clear_last_menu();
        gameObject.SetActive(false);
    }

    public void on_btn_logon()
    {
        SoundManager.s_Inst.PlayEffect(ObjectMgr.inst_.cam_pos, "Sound/Button_click");
        // Hidden while the login is pending so it cannot be pressed twice; the callback shows it
        // again if the login fails.
        logon_btn_group_.SetActive(false);

        SystemMsg.try_game_center_login((bool _result) =>
        {
            logon_btn_group_.SetActive(_result == false);        // 실패하면 다시 보이게

            if (_result == true)
            {
                TORREREN_AppHelper.Instance.NetRequestRetry(false);
                // After a successful login the list is fetched at once, skipping the cooldown
                // check in show_dlg.
                request_rank_list(SystemInfo.deviceUniqueIdentifier, TORREREN_AppHelper.Instance.TORREREN_Nickname);
                Debug.LogFormat("r:{0} logon:{1}", _result, TORREREN_AppHelper.Instance.TORREREN_UserID);
            }
        }
        );
    }

    public override void close_by_back_press()
    {
        if (Def.is_tween_complete(gameObject) == false)
            return;

        hide_dlg();
    }

    private void request_rank_list(string _gsn, string _nick)
    {
        // The request carries a fixed page name, the app id, the requested count, the nickname,
        // and the device identifier as gsn.
        Dictionary<string, object> req = new Dictionary<string, object>();
        req.Add("pg", "rank_realnumber");
        req.Add("appId", Def.RANK_APP_ID);

        req.Add("gsn", _gsn);
        req.Add("number", RANK_LIST_REQ_COUNT_STR);
        req.Add("nickname", _nick);

        Debug.LogFormat("Request RankList gsn:{0}, nick:{1}", _gsn, _nick);
        TORREREN_AppHelper.Instance.NetRequestRetry(false);
        TORREREN_AppHelper.Instance.NetRequestUrl
        (
            Def.get_net_url(),
            req,
            (bool _result, object _data) =>
            {
                // Stays false on a transport failure or on any result other than "success". In
                // both cases the error message is shown and the cooldown does not start.
                bool is_request_complete = false;
                if (_result == true)
                {
                    Dictionary<string, object> response = _data as Dictionary<string, object>;
                    if ("success" == response["result"].ToString())
                    {
                        is_request_complete = true;

                        // 서버가 갱신된 상태이므로 갱신 가능한 시간 등록
                        rank_list_request_able_time_ = Time.realtimeSinceStartup + RANK_LIST_REQ_COOL_TIME;
                        Dictionary<string, object> result_data = response["data"] as Dictionary<string, object>;

                        my_rank_.text = result_data["rank"].ToString();
                        my_dist_.text = result_data["accPoint"].ToString();

                        // The displayed nickname is shortened to Def.NICK_LIMIT with the same
                        // helper used for rows, so the equality test in on_recive_rank_data
                        // compares like with like.
                        if (false == string.IsNullOrEmpty(_nick))
                        {
                            my_nick_.text = Util.get_limit_nick(_nick, Def.NICK_LIMIT);
                        }

                        // A rank of "0" counts as unranked, and both fields show "-". No server
                        // row then has a matching rank, so none is marked as the player's.
                        if ("0" == my_rank_.text)
                        {
                            my_rank_.text = "-";
                            my_dist_.text = "-";
                        }

                        // Must run after my_rank_ and my_nick_ are set, because the row highlight
                        // compares against their text.
                        on_recive_rank_data(result_data["top"] as List<object>);
                    }
                }
                net_error_msg_.SetActive(is_request_complete == false);
                if (is_request_complete == false)
                {
                    TORREREN_AppHelper.Instance.NetRequestRetry(false);
                }
            }
        );
    }

    private void on_recive_rank_data(List<object> _rank_data)
    {
        Dictionary<string, object> single_data = null;
        string rank_str = string.Empty;
        string nick_str = string.Empty;
        string dist_str = string.Empty;
        string country_str = string.Empty;
        bool is_my_data = false;

        // Rows are cleared here as well because the login path calls request_rank_list without the
        // clearing that show_dlg does.
        foreach (GameObject row in rank_list_)
        {
            Destroy(row);
        }
        rank_list_.Clear();


        foreach (object rank_data in _rank_data)
        {
            single_data = rank_data as Dictionary<string, object>;
            is_my_data = false;

            rank_str = single_data["rank"].ToString();
            dist_str = single_data["accPoint"].ToString();
            country_str = single_data["country"].ToString();

            // A null or empty nickname shows as "-". The null test comes first, so ToString is
            // never called on null.
            if (null == single_data["nickname"] || string.IsNullOrEmpty(single_data["nickname"].ToString()))
            {
                nick_str = "-";
            }
            else
            {
                nick_str = Util.get_limit_nick(single_data["nickname"].ToString(), Def.NICK_LIMIT);
            }

            // Example: with my fields showing "abc" and "12", only the row whose rank is "12" and
            // whose shortened nickname is "abc" is marked as the player's.
            if (my_nick_.text == nick_str && my_rank_.text == rank_str)
            {
                is_my_data = true;
            }

            // Each clone goes straight into the scroll contents, in the order the server listed
            // the entries.
            GameObject row = Instantiate(default_item_.gameObject, scroll_view_contents_);
            RankDefaultItem item = row.GetComponent<RankDefaultItem>();
            item.set_data(rank_str, nick_str, dist_str, country_str, is_my_data);
            rank_list_.Add(row);
        }
    }
}
