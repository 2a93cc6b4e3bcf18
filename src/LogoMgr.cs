/*
 * Runs the startup scene from the first frame up to loading the game scene. Awake fits the content
 * panel to the safe area, and Start hides the panels, creates JsonDataMgr and starts IntroGame.
 * IntroGame records the install date on first launch, then initializes GOS_AppHelper and starts
 * LoadGameProcess from that helper's callback. LoadGameProcess plays the logo, waits for
 * analytics, logs first-launch events, bumps the open counter, holds at the privacy panel until
 * the policy is agreed, starts ads and waits for the config download before loading "in_game".
 * Callbacks set fa_init_complete_ and is_config_down_complete_, and the coroutine polls them
 * against deadlines taken from Time.realtimeSinceStartup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.AppLovin;
using Firebase.Analytics;
using Facebook.Unity;
using DG.Tweening;

public class LogoMgr : MonoBehaviour
{
    [SerializeField]
    private Image game_img_bg_;
    [SerializeField]
    private Image game_img_;
    [SerializeField]
    private Image game_title_;

    [SerializeField]
    private RectTransform contents_;

    [SerializeField]
    private GameObject pan_privacy_;
    [SerializeField]
    private GameObject text_clear_config_;
    [SerializeField]
    private GameObject loading_;

    /// <summary>
    /// Set to true by the request callback on success and on failure alike, so it means "answered",
    /// not "succeeded".
    /// </summary>
    private bool is_config_down_complete_ = false;
    /// <summary>
    /// An absolute time in realtimeSinceStartup seconds, not a duration; download_config sets it.
    /// </summary>
    private float config_down_time_out_ = 0;
    private const float APP_CONFIG_TIME_OUT = 5f;
    /// <summary>
    /// Deadline length used by CheckGotItems.
    /// </summary>
    private const float NET_TIME_OUT = 5f;

    /// <summary>
    /// Set by the FA_Init callback; LoadGameProcess waits on it only until fa_init_cool_time_,
    /// which is set 5 seconds after the init callback starts.
    /// </summary>
    private bool fa_init_complete_ = false;
    private float fa_init_cool_time_ = 0;

    /// <summary>
    /// Address of the JSON config that download_config requests.
    /// </summary>
    private string CONFIG_URL
    {
        get
        {
            return "https://config.example/CrazyBoat/LIVE/config.json";
        }
    }

    private void Awake()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 50;

        // Done in Awake so the panel is resized before Start and before the first frame renders.
        SetSafeAreaUI();

        text_clear_config_.SetActive(false);
    }

    /// <summary>
    /// Shrinks contents_ by both safe-area gaps and shifts it by half their difference, scaled to a
    /// 1280-unit reference height. Example: height 2436, safe y 102, safe height 2256 gives 53.6
    /// units at the bottom and 41.0 at the top, so a shift of 6.3 up and a height change of -94.6.
    /// </summary>
    private void SetSafeAreaUI()
    {
        float height = Screen.height;
        Rect safe_area = Screen.safeArea;
        float safe_top = 0;
        float app_bottom = 0;
        // safe_area.y is the gap at the bottom; the top gap is what lies above the safe area.
        if (0 < safe_area.y)
        {
            app_bottom = (safe_area.y / height) * 1280f;
        }

        // True only when the safe area ends below the top of the screen, meaning there is a gap
        // above it.
        if (0 > (safe_area.y + safe_area.height) - height)
        {
            float empty_height = (height - (safe_area.y + safe_area.height));
            safe_top = (empty_height / height) * 1280f;
        }

        if (0 < app_bottom ||
            0 < safe_top)
        {
            float ch = (app_bottom - safe_top) / 2;

            contents_.anchoredPosition = new Vector2(contents_.anchoredPosition.x, contents_.anchoredPosition.y + ch);
            // An x of 0 makes the width equal to the span between the anchors; only the height
            // loses both gaps.
            contents_.sizeDelta = new Vector2(0, -(app_bottom + safe_top));
        }
    }

    private void Start()
    {
        // These stay hidden until LoadGameProcess reveals them step by step.
        game_img_bg_.gameObject.SetActive(false);
        pan_privacy_.SetActive(false);
        loading_.SetActive(false);

        // Must exist before download_config stores the config and before LoadGame reads
        // JsonDataMgr.inst_.
        JsonDataMgr.create_instance();

        StartCoroutine(IntroGame());
    }

    public void test_remove_all_playerprefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private void download_config()
    {
        // The deadline is fixed before the request is sent, so a callback that never arrives still
        // lets the wait loop end.
        config_down_time_out_ = Time.realtimeSinceStartup + APP_CONFIG_TIME_OUT;
        is_config_down_complete_ = false;

        GOS_AppHelper.Instance.NetRequestUrl(CONFIG_URL, null, (bool _result, object _data) =>
        {
            // Marked done before the result is checked, so a failed request also ends the wait at
            // once; config_ then keeps whatever it held before.
            is_config_down_complete_ = true;

            if (false == _result)
            {
                GOS_AppHelper.Instance.NetRequestRetry(false);
                return;
            }
            else
            {
                if (null == JsonDataMgr.inst_)
                {
                    JsonDataMgr.inst_ = new JsonDataMgr();
                }
                // If _data is not a Dictionary<string, object>, the as cast stores null.
                JsonDataMgr.inst_.config_ = _data as Dictionary<string, object>;
            }
        });
    }

    IEnumerator IntroGame()
    {
        yield return new WaitForSeconds(0.1f);

        // Zero means first launch; this value is read before LoadGameProcess raises the stored
        // count.
        int open_cnt = PlayerPrefs.GetInt(Def.TRACK_OPEN_CNT, 0);

        if (0 == open_cnt)
        {
            // Only the first launch stores a date, which is today's midnight in TRACK_TIME_FMT.
            DateTime today_zero_hour = Def.get_today_zero_hour();
            PlayerPrefs.SetString(Def.TRACK_INSTALL_DATE, today_zero_hour.ToString(Def.TRACK_TIME_FMT));
        }

        // LoadGameProcess is started only from this callback, after attribution, Facebook and
        // analytics setup have been called.
        GOS_AppHelper.Instance.InitHelper ("YOUR_APP_INIT_KEY", () =>
        {
            GOS_AppHelper.Instance.AppsFlyer_SendInfo("YOUR_APPSFLYER_DEV_KEY", "YOUR_IOS_APP_ID", "com.crazyboat.jump.rider.bounce");
            GOS_AppHelper.Instance.FB_Init();
            GOS_AppHelper.Instance.FA_Init(open_cnt, () =>
            {
                fa_init_complete_ = true;
            });

            fa_init_cool_time_ = Time.realtimeSinceStartup + 5.0f;

            StartCoroutine(LoadGameProcess(open_cnt));
        });
    }

    private IEnumerator LoadGameProcess(int _open_cnt)
    {
        game_img_bg_.gameObject.SetActive(true);
        game_img_.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        game_title_.DOFade(1.0f, 1.0f);

        yield return new WaitForSeconds(2.0f);

        loading_.SetActive(true);

        // Ends when analytics reports ready or its 5 second deadline passes, whichever is first.
        while (false == fa_init_complete_ &&
               Time.realtimeSinceStartup < fa_init_cool_time_)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // First launch only: a sign_up analytics event with device id and local time, and an
        // AppsFlyer first_open event.
        if (0 == _open_cnt)
        {
            {
                List<Parameter> parameters = new List<Parameter>();

                var deviceId = SystemInfo.deviceUniqueIdentifier;
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                parameters.Add(new Parameter("userID", deviceId));
                parameters.Add(new Parameter("Timestamp", timestamp));

                // Only Android reports "Google"; every other platform, the editor included,
                // reports "Apple".
                if (RuntimePlatform.Android == Application.platform)
                {
                    parameters.Add(new Parameter("sign_up_method", "Google"));
                }
                else
                {
                    parameters.Add(new Parameter("sign_up_method", "Apple"));
                }

                GOS_AppHelper.Instance.FA_LogEvent("sign_up", parameters.ToArray());
            }

            {
                string event_name = "first_open";
                Dictionary<string, string> eveValues = new Dictionary<string, string>();
                eveValues.Add("first_open", "1");
                AppsFlyer.trackRichEvent(event_name, eveValues);
            }

        }

        _open_cnt++;
        // On first launch this stores 1, which the account_check below reads to log "New".
        PlayerPrefs.SetInt(Def.TRACK_OPEN_CNT, _open_cnt);

        Util.AppLog("intro");
        GOS_AppHelper.Instance.Init_LocalPushUse();

        // With no timeout, the flow stays here, polling every 0.5 s, until the policy is agreed;
        // loading is hidden while the panel shows.
        if (false == GOS_AppHelper.Instance.IsAgree_PolicyGOS())
        {
            loading_.SetActive(false);
            pan_privacy_.SetActive(true);
            Util.AppLog("terms_popup");

            while (false == GOS_AppHelper.Instance.IsAgree_PolicyGOS())
            {
                yield return new WaitForSeconds(0.5f);
            }

            pan_privacy_.SetActive(false);
        }

        // Ads are set up only after the policy agreement.
        initialize_ads();
        yield return new WaitForSeconds(0.5f);
        loading_.SetActive(true);

        if (1 == PlayerPrefs.GetInt(Def.TRACK_OPEN_CNT, 0))
        {
            Util.AppLog("account_check", "Event", "New");
        }
        else
        {
            Util.AppLog("account_check", "Event", "Existing");
        }

        // AutoLogin
        if (1 == PlayerPrefs.GetInt("GameCenter", 0))
        {
            GOS_AppHelper.Instance.Init_GPGS_AGC();
            SystemMsg.is_first_game_center_logon_try_ = false;
            Util.AppLog("gamecenter_auto", "Event", "Y");
        }
        else
        {
            Util.AppLog("gamecenter_auto", "Event", "N");
        }

        download_config();
        // Leaves once the request has called back or the deadline has passed, whichever comes first.
        while (Time.realtimeSinceStartup < config_down_time_out_ &&
               false == is_config_down_complete_)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Logs "True" if the config request answered before its deadline, else "False".
        Util.AppLog("account_permission", "Event", is_config_down_complete_.ToString());

        yield return new WaitForSeconds(0.4f);
        IAPPurchase.initialize_iap_purchase();
        LoadGame("in_game");
    }

    private void LoadGame(string _sceneName)
    {
        // Additive loading keeps this scene, and so this object, alive, which lets CheckGotItems
        // keep running after the game scene loads.
        if (false == JsonDataMgr.inst_.game_.is_ad_clear)
        {
            StartCoroutine(CheckGotItems());
        }

        SceneManager.LoadScene(_sceneName, LoadSceneMode.Additive);
    }

    private IEnumerator CheckGotItems()
    {
        // Example: helper ready at 4.95 s, then the 0.1 s wait ends at 5.05 s, past the 5 s
        // deadline, so no-ads is not granted even if items exist.
        float time_out = Time.realtimeSinceStartup + NET_TIME_OUT;
        while (Time.realtimeSinceStartup < time_out &&
               false == GOS_AppHelper.Instance.IsInitialized())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        if (Time.realtimeSinceStartup < time_out &&
            0 < GOS_AppHelper.Instance.Got_NonConsumItemList.Count)
        {
            Def.on_no_ads_purcashe_success();
        }
    }

    private void initialize_ads()
    {
        Debug.Log("Initalize Ads...");

        // AppLovin mediation starts before the AdMob formats; each AdMob call takes an Android
        // unit and an iOS unit, and the banner is a smart banner at the bottom.
        AppLovin.Initialize();

        GOS_AppHelper.Instance.Init_AdMobRewardAds("YOUR_ANDROID_REWARDED_AD_UNIT_ID", "YOUR_IOS_REWARDED_AD_UNIT_ID");
        GOS_AppHelper.Instance.Init_AdMobInterstitialAds("YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID", "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID");
        GOS_AppHelper.Instance.Init_AdMobBannerAds("YOUR_ANDROID_BANNER_AD_UNIT_ID", "YOUR_IOS_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
    }
}
