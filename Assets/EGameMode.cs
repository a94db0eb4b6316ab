/// <summary>
/// Game modes, in the order of the category menu's mode buttons.
/// </summary>
public enum EGameMode
{
    ClassicGame,
    ShadowStrike,
    Rush,
    Conquer,
    Surprize
}
