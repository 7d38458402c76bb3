/// <summary>
/// The five enemy kinds, in the order DetailEnemyType repeats for each fruit.
/// </summary>
public enum EnemyType
{
    Normal,
    Wing,
    Helmet,
    Spike,
    WingSpike
}
