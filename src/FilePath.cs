/*
 * Lists resource paths and sprite names for animations, particles, icons, sounds, controller
 * buttons, backgrounds, auras and popup titles. Each array holds six entries, one per character
 * index, and in every array entries 4 and 5 repeat entry 0. Folder paths such as the backgrounds
 * are given to Resources.Load, so they are relative to a Resources folder and carry no file
 * extension.
 */
using UnityEngine;

public class FilePath
{
    /// <summary>
    /// Characters 1 to 3 have their own animation; the others use the normal one.
    /// </summary>
    public static readonly string[] PLAYER_ANIMATIONS = new string[] {	"Animations/Player Normal",
        "Animations/Player New Year",
        "Animations/Player OJ",
        "Animations/Player VD",
        "Animations/Player Normal",
        "Animations/Player Normal" };

    /// <summary>
    /// Apple and pineapple variants come in matching sets of five: normal, wing, helmet, spike, and
    /// wing with spike.
    /// </summary>
    public const string APPLE_NORMAL_ANIMATION = "Animations/Apple Normal";
    public const string APPLE_WING_ANIMATION = "Animations/Apple Wing";
    public const string APPLE_HELMET_ANIMATION = "Animations/Apple Helmet";
    public const string APPLE_SPIKE_ANIMATION = "Animations/Apple Spike";
    public const string APPLE_WING_SPIKE_ANIMATION = "Animations/Apple Wing Spike";

    public const string PINEAPPLE_NORMAL_ANIMATION = "Animations/Pineapple Normal";
    public const string PINEAPPLE_WING_ANIMATION = "Animations/Pineapple Wing";
    public const string PINEAPPLE_HELMET_ANIMATION = "Animations/Pineapple Helmet";
    public const string PINEAPPLE_SPIKE_ANIMATION = "Animations/Pineapple Spike";
    public const string PINEAPPLE_WING_SPIKE_ANIMATION = "Animations/Pineapple Wing Spike";

    public const string APPLE_JUICE_ANIMATION = "Animations/Apple Juice";
    public const string PINEAPPLE_JUICE_ANIMATION = "Animations/Pineapple Juice";

    /// <summary>
    /// Only indexes 2 and 3 use their own particle sprite.
    /// </summary>
    public static readonly string[] FEVER_PARTICLE_SPRITES = new string[] { "Particle/ppap_particle", "Particle/ppap_particle", "Particle/PPAP_Particle02", "Particle/PPAP_particle03", "Particle/ppap_particle", "Particle/ppap_particle" };

    /// <summary>
    /// These are bare sprite names that CharacterIcon passes straight to Resources.Load. The _02
    /// name is the button's normal and highlighted image, and the _01 name its pressed and disabled
    /// image. The selected character's button is disabled, so it shows the _01 image.
    /// </summary>
    public static readonly string[] CHARACTER_ICON_NON_SELECT_SPRITE = new string[] { "UI_CharaList_Pico01_02", "UI_CharaList_Pico02_02", "UI_CharaList_Pico03_02", "UI_CharaList_Pico04_02", "UI_CharaList_Pico01_02", "UI_CharaList_Pico01_02" };
    public static readonly string[] CHARACTER_ICON_SELECT_SPRITE = new string[] { "UI_CharaList_Pico01_01", "UI_CharaList_Pico02_01", "UI_CharaList_Pico03_01", "UI_CharaList_Pico04_01", "UI_CharaList_Pico01_01", "UI_CharaList_Pico01_01" };
    /// <summary>
    /// Both lock names are identical, so a hidden slot looks the same whether idle, pressed or
    /// disabled.
    /// </summary>
    public const string CHARACTER_ICON_LOCK_ENABLE_SPRITE = "UI_CharaList_Lock";
    public const string CHARACTER_ICON_LOCK_DISABLE_SPRITE = "UI_CharaList_Lock";

    public const string NORMAL_BGM = "Sound/BGM/bgm_001";
    public const string FEVER_BGM = "Sound/BGM/bgm_002";
    public const string CUT_IN_BGM = "Sound/BGM/bgm_003";
    public const string TITLE_BGM = "Sound/BGM/bgm_004";

    public const string ATTACK_SE = "Sound/SE/se_001";
    public const string LANDING_SE = "Sound/SE/se_002";
    public const string DIVE_FAILURE_SE = "Sound/SE/se_003";
    public const string DIVE_ATTACK_SE = "Sound/SE/se_004";
    public const string JUMP_ATTACK_SE = "Sound/SE/se_005";
    public const string JUMP_SE = "Sound/SE/se_006";
    public const string DEAD_SE = "Sound/SE/se_007";
    public const string HELMET_JUMP_SE = "Sound/SE/se_008";
    public const string RESULT_NEW_RECORD_SE = "Sound/SE/se_010";
    public const string FEVER_HURRY_UP_SE = "Sound/SE/se_011";
    public const string SIDE_ATTACK_SE = "Sound/SE/se_012";
    public const string COIN_ROLL = "Sound/SE/se_013";

    public const string SPLASH_VOICE = "Sound/VOICE/PPAP_01";
    public const string CHARACTER_1_VOICE = "Sound/VOICE/Uh_02";
    public const string CHARACTER_2_VOICE = "Sound/VOICE/Bomb";
    public const string CHARACTER_3_VOICE = "Sound/VOICE/Kaboom";
    public const string CHARACTER_4_VOICE = "Sound/VOICE/Koneko";
    public const string CHARACTER_5_VOICE = "Sound/VOICE/Shinney";
    public const string CHARACTER_6_VOICE = "Sound/VOICE/Suchi";
    public const string HOME_START_VOICE = "Sound/VOICE/IhaveaPen";
    public const string DEAD_VOICE = "Sound/VOICE/Ouch_01";
    public const string PINEAPPLE_VOICE = "Sound/VOICE/PinapplePen";
    public const string APPLE_VOICE = "Sound/VOICE/ApplePen_01";
    public const string PPAP_VOICE = "Sound/VOICE/PenPinappleApplePen_01";
    public const string NEW_RECORD_VOICE = "Sound/VOICE/Ididit_02";
    public const string RESULT_VOICE = "Sound/VOICE/Yeah_02";

    /// <summary>
    /// Controller sprites come in pairs: each _02 name is the pressed image of the matching _01
    /// name.
    /// </summary>
    public const string CONTROLLER_DEFAULT_BUTTON = "Controller_Button_01";
    public const string CONTROLLER_DEFAULT_BUTTON_PRESSED = "Controller_Button_02";
    public const string CONTROLLER_JUMP_BUTTON = "Controller_Button_Jump_01";
    public const string CONTROLLER_JUMP_BUTTON_PRESSED = "Controller_Button_Jump_02";
    public const string CONTROLLER_DIVE_BUTTON = "Controller_Button_dive_01";
    public const string CONTROLLER_DIVE_BUTTON_PRESSED = "Controller_Button_dive_02";
    public const string CONTROLLER_SLASH_BUTTON = "Controller_Button_pen_01";
    public const string CONTROLLER_SLASH_BUTTON_PRESSED = "Controller_Button_pen_02";

    /// <summary>
    /// Indexed by character. BackgroundView loads only the first four entries of each array into
    /// its sprite arrays.
    /// </summary>
    public static readonly string[] BACKGROUND_NORMALS = new string[] { "Background/BackGround_Normal_01",
        "Background/BackGround_Normal_02",
        "Background/BackGround_Normal_03",
        "Background/BackGround_Normal_04",
        "Background/BackGround_Normal_01",
        "Background/BackGround_Normal_01" };
    public static readonly string[] BACKGROUND_FEVERS = new string[] { "Background/BackGround_Fever_01",
        "Background/BackGround_Fever_02",
        "Background/BackGround_Fever_03",
        "Background/BackGround_Fever_04",
        "Background/BackGround_Fever_01",
        "Background/BackGround_Fever_01" };
    /// <summary>
    /// Same path as the literal that BackgroundView loads for its next sprite.
    /// </summary>
    public const string BACKGROUND_NEXT = "Background/BackGround_Next";

    /// <summary>
    /// These are format strings for string.Format with a frame number padded to two digits, so
    /// frame 3 with index 2 gives "Aura/PlayerPico03_aura_03". Only characters 2 and 3 have a
    /// format; the other entries are empty strings.
    /// </summary>
    public static readonly string[] AURA_SPRITE_FORMAT_PATHS = new string[] {	string.Empty,
        string.Empty,
        "Aura/PlayerPico03_aura_{0:D2}",
        "Aura/PlayerPico04_aura_{0:D2}",
        string.Empty,
        string.Empty };
    /// <summary>
    /// As with auras, only characters 2 and 3 have a targeting animation and sprite.
    /// </summary>
    public static readonly string[] TARGETING_OBJECT_ANIMATIONS = new string[] { string.Empty, string.Empty, "Animations/Targeting OJ", "Animations/Targeting VD", string.Empty, string.Empty };
    public static readonly string[] TARGETING_OBJECT_SPRITES = new string[] { string.Empty, string.Empty, "Target_OJ_1", "Target_VD_1", string.Empty, string.Empty };

    /// <summary>
    /// Popup title sprite names in Japanese and English pairs, for the not-enough-coins, reward and
    /// ad-error popups.
    /// </summary>
    public const string POPUP_TITLE_NOT_ENOUGH_JP = "UI_AdTitle02_jp";
    public const string POPUP_TITLE_NOT_ENOUGH_EN = "UI_AdTitle02_en";
    public const string POPUP_TITLE_REWARD_JP = "UI_AdTitle01_jp";
    public const string POPUP_TITLE_REWARD_EN = "UI_AdTitle01_en";
    public const string POPUP_TITLE_ERROR_JP = "UI_AdError_jp";
    public const string POPUP_TITLE_ERROR_EN = "UI_AdError_en";
}
