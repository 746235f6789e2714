/*
 * Reads tuning values from SayKit.gameConfig and clamps each one into a fixed range before
 * returning it. Each getter is independent and reads the config again on every call. For example,
 * a roller_type of 0 becomes 1 and a roller_type of 7 becomes 4.
 */
using UnityEngine;

public static class SayKitConfigAccess
{
    public static int GetRateUsAfterLevel()
    {
        return Mathf.Clamp(SayKit.gameConfig.rate_us_after_level, 0, 100);
    }

    public static float GetSkipWallButtonAppearDelay()
    {
        return Mathf.Clamp(SayKit.gameConfig.skip_wall_button_appear_delay, 0f, 100f);
    }

    public static int GetRollerType()
    {
        return Mathf.Clamp(SayKit.gameConfig.roller_type, 1, 4);
    }

    public static int GetChanceForThirdWall()
    {
        return Mathf.Clamp(SayKit.gameConfig.chance_for_third_wall, 0, 100);
    }

    public static int GetChanceForFourthWall()
    {
        return Mathf.Clamp(SayKit.gameConfig.chance_for_fourth_wall, 0, 100);
    }

    public static int GetSoundEnabled()
    {
        // Treated as a flag: negative values give 0 and anything above 1 gives 1, so a value of 5
        // yields 1.
        return Mathf.Clamp(SayKit.gameConfig.sound_enabled, 0, 1);
    }

    public static int GetShowNoAdsGameoverInterstitialCounter()
    {
        return Mathf.Clamp(SayKit.gameConfig.no_ads_gameover_appear_int_count, 0, 100);
    }

    public static int GetShowNoAdsGameoverCounter()
    {
        return Mathf.Clamp(SayKit.gameConfig.no_ads_gameover_appear_min_gameover_count, 0, 100);
    }

    public static int GetInterstitial_show_min_level()
    {
        // The floor of 1 means a configured 0 or negative value still yields level 1.
        return Mathf.Clamp(SayKit.gameConfig.interstitial_show_min_level, 1, 100);
    }

    public static float GetAndroidRatePopupCloseDelay()
    {
        return Mathf.Clamp(SayKit.gameConfig.android_rate_popup_close_delay, 0.0f, 10.0f);
    }

    public static int GetMaxLevelHeightForBeginners()
    {
        // Both height limits share the 4 to 12 range, so 20 yields 12 and 2 yields 4.
        return Mathf.Clamp(SayKit.gameConfig.max_level_height_for_beginners, 4, 12);
    }

    public static int GetMaxLevelHeight()
    {
        return Mathf.Clamp(SayKit.gameConfig.max_level_height, 4, 12);
    }

    public static int GetBeginnerLevelThreshold()
    {
        return Mathf.Clamp(SayKit.gameConfig.beginner_level_threshold, 5, 50);
    }
}
