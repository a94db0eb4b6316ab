/*
 * Records one finished game: the constructor takes the mode and the start parameter, and
 * FixateGameOver later copies the outcome, score, duration and rush figures from the same game
 * screen.
 */
using System;

/// <summary>
/// One finished game, kept in UserDataStore.Games for the statistics.
/// </summary>
[Serializable]
public class GameResult
{
    public EGameOver_state result;
    public int score;
    public TimeSpan duration;
    public EStartParamMode startParam;
    public EGameMode mode;
    public int rush_distance;
    public float rush_maxSpeed;

    public GameResult(Screen_Game game)
    {
        startParam = game.currentParam;
        mode = game.currentMode;
    }

    public void FixateGameOver(Screen_Game game, EGameOver_state state)
    {
        result = state;
        score = game.score;
        duration = game.RoundDuration;
        rush_distance = game.rush_distance;
        rush_maxSpeed = game.rush_max_speed;
    }
}
