/// <summary>
/// What a wave lists: the fruit, then the enemy type, in the order of EnemyType.
/// </summary>
public enum DetailEnemyType
{
    AppleNormal,
    AppleWing,
    AppleHelmet,
    AppleSpike,
    AppleWingSpike,
    PineappleNormal,
    PineappleWing,
    PineappleHelmet,
    PineappleSpike,
    PineappleWingSpike
}
