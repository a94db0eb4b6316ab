/// <summary>
/// How a game ended.
/// </summary>
public enum EGameOver_state
{
    None,
    WIN,
    FAIL,
    STANDOFF,
    LEAVE
}
