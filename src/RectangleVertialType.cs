/// <summary>
/// Names a vertical placement, either at the top or centred.
/// </summary>
public enum RectangleVertialType
{
    Top,
    Center
}
