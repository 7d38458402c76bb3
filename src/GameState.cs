/// <summary>
/// Twelve game states, with None as the default value zero.
/// </summary>
public enum GameState
{
    None,
    Home,
    GamePrepare,
    Game,
    Dead,
    FeverCutIn,
    Fever,
    Continue,
    Restart,
    Result,
    Reset,
    Retry
}
