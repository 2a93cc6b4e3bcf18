// Stand-in for the publisher's app helper SDK (ads, analytics, pushes, sign-in, links, HTTP).
// Nothing leaves the machine but NetRequestUrl's request: rewarded ads complete at once,
// interstitials and the banner are only recorded, sign-in succeeds, consent is given, and the rest
// is printed. GAME_SERVER_URL (e.g. "http://127.0.0.1:54321") sends every request to that base with
// the original path and query; GAME_NICKNAME names the signed-in player ("Player" by default).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Firebase.Analytics;
using GoogleMobileAds.Api;

public class GOS_AppHelper
{
    public static GOS_AppHelper Instance { get; } = new GOS_AppHelper();

    private static readonly HttpClient http_ = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    private bool initialized_;

    public int inter_ads_shown;
    public bool banner_visible;

    public bool isVideoAdsAble { get { return true; } }
    public bool isViewInterAdsAble { get { return true; } }
    public bool isBannerLoaded { get; private set; }
    public bool isShowMoreGame { get { return false; } }
    public bool isLoginGPGS_AGC { get; private set; }

    public string GOS_Nickname { get { return Environment.GetEnvironmentVariable("GAME_NICKNAME") ?? "Player"; } }
    public string TORREREN_Nickname { get { return GOS_Nickname; } }
    public string TORREREN_UserID { get { return SystemInfo.deviceUniqueIdentifier; } }
    public List<string> Got_NonConsumItemList { get { return Billing.paid_products; } }

    public void InitHelper(string _key, Action _done)
    {
        Debug.Log("[AppHelper] init " + _key);
        initialized_ = true;
        _done?.Invoke();
    }

    public bool IsInitialized() { return initialized_; }

    public void AppsFlyer_SendInfo(string _dev_key, string _app_id, string _package)
    {
        Debug.Log("[AppsFlyer] info " + _dev_key + " " + _app_id + " " + _package);
    }

    public void FB_Init() { Debug.Log("[FB] init"); }

    public void FA_Init(int _open_cnt, Action _done)
    {
        Debug.Log("[FA] init open_cnt=" + _open_cnt);
        _done?.Invoke();
    }

    public void FA_LogEvent(string _event, Parameter[] _ps)
    {
        Debug.Log("[FA] " + _event + string.Concat(_ps.Select((p) => " " + p.name + "=" + Convert.ToString(p.value, CultureInfo.InvariantCulture))));
    }

    public void FB_LogEvent(string _event, Dictionary<string, object> _ps)
    {
        Debug.Log("[FB] " + _event + string.Concat(_ps.Select((kv) => " " + kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
    }

    public bool IsAgree_PolicyGOS() { return true; }

    public void Init_LocalPushUse() { Debug.Log("[Push] local pushes on"); }

    public void LocalPushSend(long _after_sec, int _id, string _msg, string _title)
    {
        Debug.Log("[Push] #" + _id + " in " + _after_sec + " s (at " + DateTime.Now.AddSeconds(_after_sec).ToString("yyyy-MM-dd HH:mm:ss") + "): " + _title + " / " + _msg);
    }

    public void LocalPushCalcelAll() { Debug.Log("[Push] all cancelled"); }

    public void Init_AdMobRewardAds(string _aos_id, string _ios_id) { Debug.Log("[Ads] rewarded ready"); }

    public void Init_AdMobInterstitialAds(string _aos_id, string _ios_id) { Debug.Log("[Ads] interstitial ready"); }

    public void Init_AdMobBannerAds(string _aos_id, string _ios_id, AdSize _size, AdPosition _position)
    {
        isBannerLoaded = true;
        Debug.Log("[Ads] banner loaded at " + _position);
    }

    public void ShowRewardedAds(Action<bool> _done)
    {
        Debug.Log("[Ads] rewarded ad shown: completed");
        _done?.Invoke(true);
    }

    public void ShowInterAds()
    {
        inter_ads_shown++;
        Debug.Log("[Ads] interstitial shown (" + inter_ads_shown + ")");
    }

    public void SetVisibleBannerAds(bool _visible)
    {
        banner_visible = _visible;
        Debug.Log("[Ads] banner " + (_visible ? "shown" : "hidden"));
    }

    public void Close_MoreGame() { Debug.Log("[AppHelper] more games closed"); }

    public void Init_GPGS_AGC(Action<bool> _done = null)
    {
        isLoginGPGS_AGC = true;
        Debug.Log("[SignIn] signed in as " + GOS_Nickname);
        _done?.Invoke(true);
    }

    public void GPGS_AGC_GetUserNickName(Action<string> _done) { _done?.Invoke(GOS_Nickname); }

    public void GPGS_AGC_UnlockAchievement(string _id, float _percent) { Debug.Log("[SignIn] achievement " + _id + " " + _percent + "%"); }

    public void GPGS_AGC_SendLeaderboardScore(long _score, string _id) { Debug.Log("[SignIn] leaderboard " + _id + " score " + _score); }

    public void GPGS_AGC_ShowAchievementUI() { Debug.Log("[SignIn] achievements page"); }

    public void GPGS_AGC_ShowLeaderboardUI(string _id) { Debug.Log("[SignIn] leaderboard page " + _id); }

    public void TORREREN_MailCS(string _title, string _user_id, string _version)
    {
        Debug.Log("[Mail] \"" + _title + "\" user " + _user_id + " version " + _version);
    }

    public void HomeButtonClick_AOS(bool _quit)
    {
        Debug.Log("[AppHelper] quit");
        Application.Quit();
    }

    public void NetRequestRetry(bool _retry) { }

    // Blocks until the answer (5 s at most), then calls back before returning.
    public void NetRequestUrl(string _url, Dictionary<string, object> _fields, Action<bool, object> _callback)
    {
        string url = _url;
        object data = null;
        try
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (!string.IsNullOrEmpty(server))
                url = server.TrimEnd('/') + new Uri(_url).PathAndQuery;
            HttpRequestMessage request = new HttpRequestMessage(_fields == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (_fields != null)
                request.Content = new FormUrlEncodedContent(_fields.Select((kv) =>
                    new KeyValuePair<string, string>(kv.Key, Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            using (HttpResponseMessage response = http_.Send(request))
            {
                string body = new System.IO.StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                Debug.Log("[Net] " + request.Method + " " + url + " -> " + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                    data = MiniJSON.Json.Deserialize(body);
            }
        }
        catch (Exception e)
        {
            Debug.Log("[Net] " + url + " failed: " + e.Message);
        }
        _callback?.Invoke(data != null, data);
    }
}
