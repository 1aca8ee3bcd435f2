/*
 * Holds shared constants: a protect duration, per-platform analytics keys, and the unit
 * identifiers for banner, interstitial and reward-video ads.
 */
using UnityEngine;

public static class GameDefines  {

    public const float ProtectTime = 3.0f;

    public const string FlurryKeyIOS = "YOUR_FLURRY_IOS_KEY";
    public const string FlurryKeyAndroid = "YOUR_FLURRY_ANDROID_KEY";
    public const string ADMOB_BANNER = "YOUR_ADMOB_BANNER_UNIT_ID";
    public const string ADMOB_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string ADMOB_REWARD_VIDEO = "YOUR_ADMOB_REWARD_VIDEO_UNIT_ID";

}
