/// <summary>
/// Who plays a board and where it starts.
/// </summary>
public enum EStartParamMode
{
    PlayerVsAI,
    PlayerVsPlayer,
    /// <summary>
    /// Two players and no AI.
    /// </summary>
    singleplayer,
    AIvsAI,
    RandomPos,
    RushStartState
}
