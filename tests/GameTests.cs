/*
 * Plays the game scene through Play, one xUnit fact per mode, by clicking named objects, pressing
 * keys and running fixed 0.13 s frames. Board state comes from Play.Cells: after two size bytes,
 * each cell is player id * 8 + colour, so a byte below 8 is a free cell. PlayToEnd and
 * PickAndAnswer drive player 1 against the AI, and AI moves are counted by their pick-sound lines
 * in Play.Log. Finished games are checked on screen text and again in the save data read back
 * through SaveLoad.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// The tests count a window as visible only when it sits exactly at its parent's origin;
        /// after Repeat the result window is expected away from it.
        /// </summary>
        static bool Shown(GameObject window) => window.transform.localPosition.Equals(Vector3.zero);

        /// <summary>Player 1 picks any allowed colour on its turns until the result window shows.</summary>
        static void PlayToEnd(Play play)
        {
            // The 3000-frame cap, 390 s of game time at 0.13 s a frame, turns a game that never
            // ends into the failing assertion below instead of a hang; on the AI's turns only
            // frames run.
            for (int i = 0; i < 3000 && !Shown(play.Game.win_simpleRepeatExit); i++)
            {
                if (play.Game.currentPlayerId == 1)
                {
                    play.Click("pick" + play.FreeColour());
                }
                play.Frames(1);
            }
            Assert.True(Shown(play.Game.win_simpleRepeatExit));
        }

        /// <summary>A pick of an allowed colour by player 1, then the frame in which the AI answers.</summary>
        static void PickAndAnswer(Play play)
        {
            // The AI pick-sound count is taken before the click, so the check after one frame sees
            // exactly one new AI move.
            int pick = play.FreeColour(), aiMoves = play.Count("Sound: audioAIPick");
            play.Click("pick" + pick);
            // The click acts at once, without a frame: player 1 already holds the picked colour
            // and the turn is with player 2.
            Assert.Equal((pick, 2), (play.Colour(1), play.Game.currentPlayerId));
            play.Frames(1);
            // One frame is enough for the AI to answer, log one pick sound and hand the turn back.
            Assert.Equal((aiMoves + 1, 1), (play.Count("Sound: audioAIPick"), play.Game.currentPlayerId));
        }

        [Fact]
        public void Classic_RefusesOwnAndEnemyColour_PlaysAgainstAI_TimesOut_EndsSavedAndRepeats()
        {
            using var play = new Play();
            play.StartGame("Classic");
            byte[] start = play.Cells;
            play.Click("pick" + play.Colour(1));
            play.Click("pick" + play.Colour(2));
            // Picking one's own colour or the enemy's each logs one error sound, and neither
            // changes a cell or the turn.
            Assert.Equal(2, play.Count("Sound: audioPlayerErrorMove"));
            Assert.Equal(start, play.Cells);
            Assert.Equal(1, play.Game.currentPlayerId);

            PickAndAnswer(play);
            // Score labels are built from the owned cell counts, and only the left indicator is
            // lit while player 1 is to move.
            Assert.Equal(($"Player: {play.Owned(1)}", $"A.I.: {play.Owned(2)}"), (play.Text("player1Score"), play.Text("player2Score")));
            Assert.Equal((true, false), (play.Game.playerLeftIndicator.activeSelf, play.Game.playerRightIndicator.activeSelf));
            // Skip(2) drops the size bytes, so the index is the first free cell of that colour on
            // the 10-column mini board; index 37 becomes cell-y3-x7.
            int tapped = play.FreeColour(), cell = play.Cells.Skip(2).ToList().IndexOf((byte)tapped);
            play.Click($"cell-y{cell / 10}-x{cell % 10}");
            Assert.Equal(tapped, play.Colour(1));
            play.Frames(1);
            Assert.Equal(2, play.Count("Sound: audioAIPick"));

            // 13 s without a move leave 2 s of 15 on the bar; past 15 s the turn passes to the AI.
            byte[] Mine() => play.Cells.Select(b => b / 8 == 1 ? b : (byte)0).ToArray();
            // Mine zeroes every byte not owned by player 1, so the comparison after the timeout
            // sees only player 1's territory.
            byte[] mine = Mine();
            play.Frames(100);
            Assert.Equal(2, play.Count("Sound: audioAIPick"));
            Assert.InRange(play.Find("scoreProgressFG").GetComponent<RectTransform>().rect.width, 75, 85);
            // 100 frames gave the 13 s above; 20 more bring the wait to 15.6 s, past the 15 s
            // limit.
            play.Frames(20);
            Assert.Equal((3, 1), (play.Count("Sound: audioAIPick"), play.Game.currentPlayerId));
            // The timed-out turn moved for the AI only: player 1's cells are unchanged and the
            // turn is back with player 1.
            Assert.Equal(mine, Mine());

            // Three games are played back to back, and only the end of the third logs the
            // interstitial ad line.
            for (int game = 1; game <= 3; game++)
            {
                PlayToEnd(play);
                int me = play.Owned(1), ai = play.Owned(2);
                // With 60 cells to 40, the expected text is "Player 1 is WIN\n60!"; equal counts
                // give "STANDOFF!".
                Assert.Equal(me == ai ? "STANDOFF!" : me > ai ? $"Player 1 is WIN\n{me}!" : $"AI 2 is WIN\n{ai}!", play.Text("textDesc"));
                var games = SaveLoad.LoadUserData().Games;
                var result = me == ai ? EGameOver_state.STANDOFF : me > ai ? EGameOver_state.WIN : EGameOver_state.FAIL;
                // Each finished game appends one record to the saved games, scored with player 1's
                // owned count.
                Assert.Equal((game, result, me, EGameMode.ClassicGame), (games.Count, games.Last().result, games.Last().score, games.Last().mode));
                Assert.Equal(game == 3 ? 1 : 0, play.Count("Interstitial ad shown (stand-in)"));
                if (game < 3)
                {
                    play.Click("Repeat");
                    Assert.False(Shown(play.Game.win_simpleRepeatExit));
                    // Repeat hides the result window and restarts with one cell a side and player
                    // 1 to move.
                    Assert.Equal((1, 1, 1), (play.Owned(1), play.Owned(2), play.Game.currentPlayerId));
                }
            }
            play.Click("Exit");
            play.Click("Leaderboards");
            Assert.StartsWith($"Leaderboards (stand-in): LEADERBOARD_ID_COMMON: {play.User.Score}", play.Log.Last());
        }

        /// <summary>
        /// After the opening show, free cells shrink away while owned cells stay full size, and
        /// every third move brings them all back.
        /// </summary>
        [Fact]
        public void ShadowStrike_HidesFreeCellsAfterTheShowAndShowsThemAfterEveryThirdMove()
        {
            using var play = new Play();
            play.StartGame("ShadowStrike");
            // Reads the x scale of each board child that carries a MonoBox, in child order, which
            // the check below pairs with cell order.
            float[] Scales() => play.Board.boardObject.Childs().Where(c => c.GetComponent<MonoBox>() != null).Select(c => c.transform.localScale.x).ToArray();
            play.Frames(3);
            Assert.All(Scales(), s => Assert.Equal(1, s));

            // Moving the show start one second into the past ends the show phase without waiting
            // for it.
            play.Board.shadowStrike_showing = DateTime.Now.AddSeconds(-1);
            for (int move = 1; move <= 3; move++)
            {
                play.Frames(60);
                bool[] owned = play.Cells.Skip(2).Select(b => b >= 8).ToArray();
                // A byte of 8 or more is owned by one of the players and must stay at scale 1; a
                // free cell must be under 0.05.
                Assert.All(Scales().Select((s, i) => owned[i] ? s == 1 : s < 0.05f), Assert.True);
                PickAndAnswer(play);
            }
            play.Frames(30);
            Assert.All(Scales(), s => Assert.Equal(1, s));
        }

        /// <summary>
        /// Rush uses a 19 by 10 board whatever size was chosen, takes colours from number keys,
        /// slides the board and drops its first column until player 1 holds nothing.
        /// </summary>
        [Fact]
        public void Rush_KeysPickAtMostEvery300ms_BoardSlidesAndDrops_EndsWithRushResult()
        {
            using var play = new Play();
            play.StartGame("Rush");
            Assert.Equal((19, 10, 1), (play.Game.sizeCols, play.Game.sizeRows, play.Owned(1)));
            Assert.True(play.Game.playerPickPanel_Rush.activeSelf && !play.Game.playerPickPanel.activeSelf);
            // Two colours that differ from the held one and from each other; with colour 2 held,
            // first is 0 and second is 3.
            int first = play.Colour(1) == 0 ? 1 : 0, second = play.Colour(1) == 2 || first == 2 ? 3 : 2;
            play.Key(KeyCode.Alpha1 + first);
            Assert.Equal(first, play.Colour(1));
            // A second key within 300 ms of the last accepted one is ignored.
            play.Key(KeyCode.Alpha1 + second);
            Assert.Equal(first, play.Colour(1));
            // The pause passes on the wall clock rather than in frames before the keypad key is
            // accepted.
            Thread.Sleep(350);
            play.Key(KeyCode.Keypad1 + second);
            Assert.Equal(second, play.Colour(1));

            // The furthest column, 0 to 18, holding an owned cell, or 0 when none is held.
            int MaxX() => play.Cells.Skip(2).Select((b, i) => b >= 8 ? i % 19 : 0).Max();
            // One 1.1 step per three columns reached, never below 1.1: column 6 gives 2.2, column
            // 2 gives 1.1.
            float maxSpeed = Math.Max(1.1f, 1.1f * (MaxX() / 3.0f));
            play.Frames(1);
            // The speedometer shows a tenth of that speed.
            Assert.Equal(maxSpeed / 10, play.Game.speedometer.value, 0.001f);
            float y = play.Board.boardObject.transform.localPosition.y;
            int drops = 0, fallen = 0;
            for (int i = 0; i < 3000 && !Shown(play.Game.win_Rush1); i++)
            {
                // Owned cells in column 0 are counted before the frame, because a drop removes
                // that column and they count as fallen.
                int leaving = play.Cells.Skip(2).Where((b, c) => b >= 8 && c % 19 == 0).Count();
                play.Frames(1);
                // A drop shows as rush_distance rising by exactly one; on every other frame the
                // board must have moved further down.
                bool dropped = play.Game.rush_distance == drops + 1;
                Assert.True(dropped || play.Board.boardObject.transform.localPosition.y < y);
                y = play.Board.boardObject.transform.localPosition.y;
                if (dropped)
                {
                    drops++;
                    fallen += leaving;
                    if (!Shown(play.Game.win_Rush1))
                    {
                        // Distance shows drops plus the furthest column reached, and score shows
                        // fallen plus still-owned cells.
                        Assert.Equal(($"{drops + MaxX()}", $"{fallen + play.Owned(1)}"), (play.Text("ValueDistance"), play.Text("ValueScore")));
                    }
                }
            }
            Assert.True(Shown(play.Game.win_Rush1));
            // The run ends only when player 1 owns no cell, so every owned cell has fallen by
            // then.
            Assert.Equal(0, play.Owned(1));
            Assert.Equal($"Score = {fallen}\nDistance = {drops}\nMax speed= {maxSpeed:0.00} m/s", play.Game.win_Rush1.Childs().Single(c => c.name == "textDesc").GetComponent<Text>().text);
            GameResult saved = SaveLoad.LoadUserData().Games.Single();
            Assert.Equal((EGameMode.Rush, fallen, drops), (saved.mode, saved.score, saved.rush_distance));
        }

        /// <summary>
        /// Over eight starts, the two starting cells must vary and not always be the opposite
        /// corners 0 and 99.
        /// </summary>
        [Fact]
        public void Conquer_StartsEachPlayerOnOneRandomCell_AIAnswers()
        {
            using var play = new Play();
            var starts = new System.Collections.Generic.HashSet<(int, int)>();
            for (int game = 0; game < 8; game++)
            {
                play.StartGame("Conquer");
                var cells = play.Cells.Skip(2).ToList();
                Assert.Equal((1, 1), (play.Owned(1), play.Owned(2)));
                starts.Add((cells.FindIndex(b => b / 8 == 1), cells.FindIndex(b => b / 8 == 2)));
                play.Click("back");
            }
            Assert.True(starts.Count > 1 && starts.Any(s => s != (0, 99)));
            play.StartGame("Conquer");
            PickAndAnswer(play);
        }

        [Fact]
        public void Conquer_FinishedGameIsSavedToStatistics()
        {
            using var play = new Play();
            play.StartGame("Conquer");
            PlayToEnd(play);
            Assert.Equal(EGameMode.Conquer, SaveLoad.LoadUserData().Games.Single().mode);
        }

        [Fact]
        public void Surprize_PlaysAsClassic()
        {
            using var play = new Play();
            play.StartGame("Surprize");
            Assert.Equal((EGameMode.Surprize, EStartParamMode.PlayerVsAI), (play.Game.currentMode, play.Game.currentParam));
            // Index 2 is the first cell and 101 the hundredth, so player 1 starts top left and
            // player 2 bottom right on the mini board.
            Assert.Equal((1, 2), (play.Cells[2] / 8, play.Cells[101] / 8));
            PickAndAnswer(play);
        }

        /// <summary>
        /// The emoji panel is 110 wide folded and 600 open; a tapped emoji puts a toast on the left
        /// side and folds the panel.
        /// </summary>
        [Fact]
        public void Emojis_TapShowsToastOnPlayersSideAndFolds_PanelButtonUnfolds_ToastGoesAway()
        {
            using var play = new Play();
            play.StartGame("Classic");
            float Width() => play.Game.emojisPanel.GetComponent<RectTransform>().rect.width;
            GameObject left = play.Find("emojisLeft");
            Assert.Equal(110, Width());
            play.Click("emojiPanel");
            Assert.Equal(600, Width());
            play.Click("emoji2");
            Assert.Equal("emoji2", left.Childs().Single().GetComponent<SpriteRenderer>().sprite.name);
            Assert.Empty(play.Find("emojisRight").Childs());
            Assert.Equal(110, Width());
            play.Click("emojiPanel");
            Assert.Equal(600, Width());
            // 14 frames of 0.1 s, 1.4 s, still show the toast; two more, 1.6 s in all, remove it.
            play.Frames(14, 0.1f);
            Assert.Single(left.Childs());
            play.Frames(2, 0.1f);
            Assert.Empty(left.Childs());
        }
    }
}
