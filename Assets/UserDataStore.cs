using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Serialized player history and preferences; the statistics are computed from Games each time they
/// are read.
/// </summary>
[Serializable]
public class UserDataStore
{
    #region исторические данные
    //исторические данные (для статистики)
    public List<GameResult> Games { get; set; }

    /// <summary>
    /// Общее количество мачей
    /// </summary>
    public int PlayedGames { get { return Games.Count(); } }

    /// <summary>
    /// Количество сыгранных мачей с исходом поражения
    /// </summary>
    public int GameFails { get { return Games.Where(s => s.result == EGameOver_state.FAIL).Count(); } }

    /// <summary>
    /// Количество сыгранных мачей с исходом победы
    /// </summary>
    public int GameWins { get { return Games.Where(s => s.result == EGameOver_state.WIN).Count(); } }

    /// <summary>
    /// Количество сыгранных мачей с исходом ничья
    /// </summary>
    public int GameStandoff { get { return Games.Where(s => s.result == EGameOver_state.STANDOFF).Count(); } }

    /// <summary>
    /// Суммарный подсчет очков со всех игр
    /// </summary>
    public int Score { get { return Games.Sum(s => s.score); } }

    /// <summary>
    /// Общая сыгранное время
    /// </summary>
    public int TotalDuration { get { return (int)Games.Sum(s => s.duration.TotalSeconds); } }

    /// <summary>
    /// Количество побед одиночешного режима
    /// </summary>
    public int WinnedAI { get { return Games.Where(s => s.result == EGameOver_state.WIN && s.startParam == EStartParamMode.PlayerVsAI).Count(); } }

    /// <summary>
    /// Максимальное количество очков в режиме rush
    /// </summary>
    public int RushMaxScore { get { return Games.Where(s => s.mode == EGameMode.Rush).Max(s => s.score); } }


    /// <summary>
    /// Максимальная дальность в режиме rush
    /// </summary>
    public int RushMaxDistance { get { return Games.Where(s => s.mode == EGameMode.Rush).Max(s => s.rush_distance); } }

    /// <summary>
    /// максимальная скорость движения в режиме rush
    /// </summary>
    public float RushMaxSpeed { get { return Games.Where(s => s.mode == EGameMode.Rush).Max(s => s.rush_maxSpeed); } }

    /// <summary>
    /// Максимальное время выживания в режиме rush
    /// </summary>
    public double RushMaxSurviveTime { get { return Games.Where(s => s.mode == EGameMode.Rush).Max(s => s.duration.TotalSeconds); } }

    #endregion

    #region Настройки

    /// <summary>
    /// Выбранный одиночный размер поля
    /// </summary>
    public int sel_size { get; set; }

    /// <summary>
    /// Выбранный одиночный уровень сложности
    /// </summary>
    public int sel_level { get; set; }

    /// <summary>
    /// Выбранный многопользольский размер поля
    /// </summary>
    public int mp_sel_size { get; set; }

    /// <summary>
    /// Выбранный многопользовательский режим
    /// </summary>
    public int mp_sel_mode { get; set; }


    #region cell patern
    public int sel_cell_bg { get; set; }

    /// <summary>
    /// Defaults 1, 1 and 2 give distinct sprites for the two players and the Number style.
    /// </summary>
    public int sel_cell_style { get; set; } = 1;
    public int sel_cell_p1 { get; set; } = 1;
    public int sel_cell_p2 { get; set; } = 2;
    #endregion


    #region Музыка и наборы мелодий
    public bool gameMusicStart { get; set; } = true;

    #endregion

    #endregion
}
