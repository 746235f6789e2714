/*
 * Serializable set of default tuning values that SayKitConfigAccess reads through
 * SayKit.gameConfig and then clamps. Every numeric default already lies inside its accessor's
 * range, such as max_level_height 12 at the top of 4 to 12. The two string fields hold JSON text.
 */
using System;

[Serializable]
public class SayKitGameConfig
{
    public int none = -1;
    public int rate_us_after_level = 2;
	public float skip_wall_button_appear_delay = 20f;
	public int roller_type = 1;
	public int chance_for_third_wall = 40;
    public int chance_for_fourth_wall = 10;
    public int sound_enabled = 1;
    public string levels_from_launchcer = "{\"houses\":[{\"level\":1,\"walls\":[\"Walls/4x4/1\",\"Walls/4x5/12\",\"Walls/4x4/filled/1\",\"Walls/4x5/filled/2\"]}]}";
    public string banned_walls = "{\"banned_walls\":[]}";
    public int no_ads_gameover_appear_int_count = 3;
    public int no_ads_gameover_appear_min_gameover_count = 3;
    public int interstitial_show_min_level = 3;
    public float android_rate_popup_close_delay = 2f;
    public int max_level_height_for_beginners = 9;
    public int max_level_height = 12;
    public int beginner_level_threshold = 15;
}
