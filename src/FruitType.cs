/// <summary>
/// Fruit kinds, with None as the first and default value.
/// </summary>
public enum FruitType
{
    None,
    Apple,
    Pineapple
}
