/// <summary>
/// Names each of the twelve sound effects the game can play.
/// </summary>
public enum SEType
{
    Attack,
    Landing,
    DiveFailure,
    DiveAttack,
    JumpAttack,
    Jump,
    Dead,
    HelmetJump,
    ResultNewRecord,
    FeverHurryUp,
    SideAttack,
    CoinRoll
}
