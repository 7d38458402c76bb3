/*
 * Holds shared tuning values and identifiers. Six-entry arrays are indexed by character index,
 * matching TOTAL_CHARACTERS_COUNT. DISPLAY_CHARACTERS_COUNT limits how many of those characters
 * the list shows as selectable.
 */
using UnityEngine;

public class Constants {
    /// <summary>
    /// Price and coin bonus factor per character index. Index 0 costs nothing and has a factor of
    /// 1.
    /// </summary>
    public static readonly int[] CHARACTER_PRICES = new int[] { 0, 1000, 3000, 6000, 12000, 24000 };
    public static readonly float[] CHARACTER_COIN_BONUS = new float[] { 1f, 1.25f, 1.5f, 1.75f, 2f, 2.5f };

    /// <summary>
    /// These are static but neither const nor readonly, so any code may reassign them at run time.
    /// </summary>
    public static float NORMAL_JUMP = 17f;
    public static float HIGH_JUMP = 24f;
    public static float LOW_JUMP = 10f;
    public static float TRAMPLING_JUMP = 11.5f;
    public static float ENEMY_SPEED = 5.7f;
    public static float GRAVITY_SCALE = 4.7f;
    public static float SPAWN_SPEED = 0.5f;
    public static float DIVING_SPEED = 0.75f;
    public static float FEVER_HURRY_UP_TIME = 13f;
    public static float FEVER_END_TIME = 15f;
    /// <summary>
    /// When true, ContinueView continues without charging coins.
    /// </summary>
    public static bool INFINITY_RETRY = false;

    public const int MAX_GAUGE_COUNT = 30;
    public const int PPAP_ADD_COUNT = 2;
    public const int NEXT_BG_COUNT = 100;
    public const int REWARD_COIN = 500;

    /// <summary>
    /// Pixels per world unit, used by BasePosition and CameraAspect to convert their pixel values
    /// to units.
    /// </summary>
    public const float PIXEL_PER_UNIT = 100f;
    public const float BASE_WIDHT = 1280f;
    public const float BASE_HEIGHT = 2272f;
    public const float CONTROLLER_HEIGHT = 700f;

    public const float DEFAULT_BGM_VOLUME = 0.75f;
    public const float FEVER_BGM_VOLUME = 1f;
    /// <summary>
    /// Volume passed when playing sound effects such as the coin roll.
    /// </summary>
    public const float DEFAULT_VOLUME = 1f;

    public const int DISPLAY_CHARACTERS_COUNT = 4;
    public const int TOTAL_CHARACTERS_COUNT = 6;

    public const float BG_SCROLL_SPEED = 1f;
    public const int BG_SPRITE_COUNT = 2;
    /// <summary>
    /// Seconds between flips of the background during fever hurry-up.
    /// </summary>
    public const float HURRY_UP_BG_CHANGE_SPEED = 0.2f;

    public const string STORE_URL = "https://play.google.com/store/apps/details?id=com.miveno.ppap";

    public const string FAN_BANNER_PLACEMENT_ID = "YOUR_FAN_BANNER_PLACEMENT_ID";
    public const string FAN_RECTANGLE_PLACEMENT_ID = "YOUR_FAN_RECTANGLE_PLACEMENT_ID";

    public const string IMOBILE_FULL_SCREEN_PID = "YOUR_IMOBILE_PID";
    public const string IMOBILE_FULL_SCREEN_MID = "YOUR_IMOBILE_MID";
    public const string IMOBILE_FULL_SCREEN_SID = "YOUR_IMOBILE_SID";

    public const string ADMOB_BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public const string ADMOB_INTERSTITIAL_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string ADMOB_RECTANGLE_UNIT_ID = "YOUR_ADMOB_RECTANGLE_UNIT_ID";

    public const string ADX_BANNER_UNIT_ID = "unexpected_platform";
    public const string ADX_RECTANGLE_UNIT_ID = "unexpected_platform";
    public const string ADX_INTERSTITIAL_UNIT_ID = "unexpected_platform";

    public static readonly string[] PLAYER_TYPE_RANKING_IDS = new string[] { "YOUR_RANKING_ID_1", "YOUR_RANKING_ID_2", "YOUR_RANKING_ID_3", "YOUR_RANKING_ID_4" };
}
