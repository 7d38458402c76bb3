/// <summary>
/// Four kinds of kill: jump, dive, slash and fever.
/// </summary>
public enum KillType
{
    Jump,
    Dive,
    Slash,
    Fever
}
