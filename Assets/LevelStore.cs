/*
 * Starts a game by writing the mode into the game screen component and then calling Game_Start.
 */
using System;
using UnityEngine;

public class LevelStore
{
    public DateTime date;
    public LevelStore()
    {
    }

    public void SetupGame(EGameMode mode)
    {
        Screen_Game game = Manager.instance.canvas_Game.GetComponent<Screen_Game>();
        game.currentMode = mode;
        game.Game_Start();
    }
}
