// Stand-in for the publisher's policy pages of the app helper SDK: opens plain pages.
using UnityEngine;

public static class TORREREN_Policy
{
    public static void open_privacy()
    {
        Debug.Log("[Policy] privacy page");
        Application.OpenURL("https://example.com/privacy");
    }

    public static void open_eula()
    {
        Debug.Log("[Policy] terms page");
        Application.OpenURL("https://example.com/eula");
    }
}
