// Stand-ins for the Firebase, Facebook, Google Mobile Ads, AppLovin and AppsFlyer SDKs: only the
// members the game calls; events are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string name;
        public readonly object value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
    }
}

namespace Facebook.Unity
{
    // The game only names this namespace; the Facebook calls go through the app helper.
    internal static class Marker { }
}

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void Initialize()
        {
            Debug.Log("[AppLovin] initialized");
        }
    }
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] " + eventName + string.Concat(eventValues.Select((kv) => " " + kv.Key + "=" + kv.Value)));
    }
}
