/// <summary>
/// Names each of the fourteen voice clips the game can play.
/// </summary>
public enum VoiceType
{
    Splash,
    Character1,
    Character2,
    Character3,
    Character4,
    Character5,
    Character6,
    HomeStart,
    Dead,
    Pineapple,
    Apple,
    PPAP,
    NewRecord,
    Resut
}
