/*
 * Maps game enums to assets under a Resources folder and loads them with Resources.Load on every
 * call, with no caching in this class. Enemy controllers are chosen by fruit and then by enemy
 * type, and juice controllers by fruit alone. BGM, sound effects and voices are each chosen by
 * their own enum. Any enum value without a case, and any path with no asset of the requested type,
 * yields null, so callers need to handle a null result.
 */
using UnityEngine;

public class ResourceUtils
{

    /// <summary>
    /// A two-level lookup: the outer switch picks the fruit and the inner one the enemy variant, so
    /// Pineapple with Helmet loads Animations/Pineapple Helmet.
    /// </summary>
    public static RuntimeAnimatorController GetEnemyAnimationController(FruitType fruitType, EnemyType enemyType)
    {
        switch (fruitType)
        {
            case FruitType.Apple:
                switch (enemyType)
                {
                    case EnemyType.Normal:
                        // Paths are relative to a Resources folder and carry no extension; the
                        // asset must be a RuntimeAnimatorController, or Load returns null.
                        return Resources.Load<RuntimeAnimatorController>("Animations/Apple Normal");
                    case EnemyType.Wing:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Apple Wing");
                    case EnemyType.Helmet:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Apple Helmet");
                    case EnemyType.Spike:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Apple Spike");
                    case EnemyType.WingSpike:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Apple Wing Spike");
                }
                // An enemy type with no case under Apple lands here and falls through to the null
                // return below, without trying the other fruit.
                break;
            case FruitType.Pineapple:
                switch (enemyType)
                {
                    case EnemyType.Normal:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Normal");
                    case EnemyType.Wing:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Wing");
                    case EnemyType.Helmet:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Helmet");
                    case EnemyType.Spike:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Spike");
                    case EnemyType.WingSpike:
                        return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Wing Spike");
                }
                break;
        }

        // Reached for any fruit other than Apple or Pineapple, and for unmatched enemy types.
        return null;
    }

    /// <summary>
    /// Uses the same path scheme as the enemy lookup: the fruit name followed by Juice.
    /// </summary>
    public static RuntimeAnimatorController GetJuiceAnimationController(FruitType fruitType)
    {
        switch (fruitType)
        {
            case FruitType.Apple:
                return Resources.Load<RuntimeAnimatorController>("Animations/Apple Juice");
            case FruitType.Pineapple:
                return Resources.Load<RuntimeAnimatorController>("Animations/Pineapple Juice");
        }

        // Any fruit besides Apple and Pineapple returns null.
        return null;
    }

    #region Music & SE & VOICE

    /// <summary>
    /// Each BGMType maps to one numbered clip; for example, Fever loads Sound/BGM/bgm_002.
    /// </summary>
    public static AudioClip GetBGM(BGMType type)
    {
        switch(type)
        {
            case BGMType.Normal:
                return Resources.Load<AudioClip>("Sound/BGM/bgm_001");
            case BGMType.Fever:
                return Resources.Load<AudioClip>("Sound/BGM/bgm_002");
            case BGMType.CutIn:
                return Resources.Load<AudioClip>("Sound/BGM/bgm_003");
            case BGMType.Title:
                return Resources.Load<AudioClip>("Sound/BGM/bgm_004");
        }
        // Reached by any BGMType without a case, so callers playing the result should check for
        // null.
        return null;
    }

    /// <summary>
    /// Each SEType maps to one clip in Sound/SE through an explicit case; for example, SideAttack
    /// loads se_012. A new SEType value returns null until a case is added here.
    /// </summary>
    public static AudioClip GetSE(SEType type)
    {
        switch (type)
        {
            case SEType.Attack:
                return Resources.Load<AudioClip>("Sound/SE/se_001");
            case SEType.Landing:
                return Resources.Load<AudioClip>("Sound/SE/se_002");
            case SEType.DiveFailure:
                return Resources.Load<AudioClip>("Sound/SE/se_003");
            case SEType.DiveAttack:
                return Resources.Load<AudioClip>("Sound/SE/se_004");
            case SEType.JumpAttack:
                return Resources.Load<AudioClip>("Sound/SE/se_005");
            case SEType.Jump:
                return Resources.Load<AudioClip>("Sound/SE/se_006");
            case SEType.Dead:
                return Resources.Load<AudioClip>("Sound/SE/se_007");
            case SEType.HelmetJump:
                return Resources.Load<AudioClip>("Sound/SE/se_008");
            case SEType.ResultNewRecord:
                return Resources.Load<AudioClip>("Sound/SE/se_010");
            case SEType.FeverHurryUp:
                return Resources.Load<AudioClip>("Sound/SE/se_011");
            case SEType.SideAttack:
                return Resources.Load<AudioClip>("Sound/SE/se_012");
            case SEType.CoinRoll:
                return Resources.Load<AudioClip>("Sound/SE/se_013");
        }
        return null;
    }

    /// <summary>
    /// Clip names in Sound/VOICE do not follow the enum names, so this case list is the only record
    /// of which clip each VoiceType plays; for example, Dead loads Ouch_01.
    /// </summary>
    public static AudioClip GetVoice(VoiceType type)
    {
        switch (type)
        {
            case VoiceType.Splash:
                return Resources.Load<AudioClip>("Sound/VOICE/PPAP_01");
            case VoiceType.Character1:
                return Resources.Load<AudioClip>("Sound/VOICE/Uh_02");
            case VoiceType.Character2:
                return Resources.Load<AudioClip>("Sound/VOICE/Bomb");
            case VoiceType.Character3:
                return Resources.Load<AudioClip>("Sound/VOICE/Kaboom");
            case VoiceType.Character4:
                return Resources.Load<AudioClip>("Sound/VOICE/Koneko");
            case VoiceType.Character5:
                return Resources.Load<AudioClip>("Sound/VOICE/Shinney");
            case VoiceType.Character6:
                return Resources.Load<AudioClip>("Sound/VOICE/Suchi");
            case VoiceType.HomeStart:
                return Resources.Load<AudioClip>("Sound/VOICE/IhaveaPen");
            case VoiceType.Dead:
                return Resources.Load<AudioClip>("Sound/VOICE/Ouch_01");
            case VoiceType.Pineapple:
                return Resources.Load<AudioClip>("Sound/VOICE/PinapplePen");
            case VoiceType.Apple:
                return Resources.Load<AudioClip>("Sound/VOICE/ApplePen_01");
            case VoiceType.PPAP:
                return Resources.Load<AudioClip>("Sound/VOICE/PenPinappleApplePen_01");
            case VoiceType.NewRecord:
                return Resources.Load<AudioClip>("Sound/VOICE/Ididit_02");
            case VoiceType.Resut:
                return Resources.Load<AudioClip>("Sound/VOICE/Yeah_02");
        }
        return null;
    }
    #endregion
}
