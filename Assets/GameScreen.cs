/// <summary>
/// The screens of the game; Manager holds one canvas for each, in this order.
/// </summary>
public enum GameScreen
{
    Loading,
    MainMenu,
    CategoryMenu,
    GameScreen,
    SettingsMenu,
    StatMenu,
    HowPlay,
    Multiplayer,
    ResultScreen
}
