// Stand-in for the ad and social-link service, which is not rebuilt: each call prints what was
// asked and shows nothing.
using UnityEngine;

public static class AdInitializer
{
    public static void ShowGameCompleteScreenAdd() => Debug.Log("Ad asked: game complete screen");
    public static void ShowStartButtonPressAdd() => Debug.Log("Ad asked: start button press");
    public static void MoreAppsButtonPress() => Debug.Log("Link asked: more apps");
    public static void RateUsButtonPress() => Debug.Log("Link asked: rate us");
    public static void ShowCBMoreApps() => Debug.Log("Ad asked: more apps");
    public static void FBButtonClick() => Debug.Log("Link asked: Facebook");
    public static void TwitterButtonClick() => Debug.Log("Link asked: Twitter");
    public static void GPlusButtonClick() => Debug.Log("Link asked: Google+");
}
