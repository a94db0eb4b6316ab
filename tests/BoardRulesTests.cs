using System.Linq;
using Assets.GoogleMultiplayer;
using FillerEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The board rules that multiplayer and the start of every game rest on.
    /// </summary>
    public class BoardRulesTests
    {
        [Fact]
        public void BoardBytes_RebuildTheSameBoardAndModeOnAnotherScene()
        {
            MessageGameBoardStartPos message;
            using (var host = new Play())
            {
                host.StartGame("Classic", "Toggle_size_standart");
                message = new MessageGameBoardStartPos { boardpos_raw = host.Game.MP_GetStartPos(), cols = 19, rows = 10, players_count = 2, mode = (int)EGameMode.ShadowStrike };
            }
            using var client = new Play();
            client.Game.Game_Start_Muliplayer_Client(message, 2);
            Assert.Equal(message.boardpos_raw, client.Cells);
            Assert.Equal((EGameMode.ShadowStrike, 2, 1), (client.Game.currentMode, client.Game.MP_myPlayerId, client.Game.currentPlayerId));
            var cells = client.Board.boardObject.Childs().Where(c => c.GetComponent<MonoBox>() != null);
            Assert.Equal(message.boardpos_raw.Skip(2).Select(b => client.Board.Colors[b % 8]), cells.Select(c => c.GetComponent<UnityEngine.UI.Image>().color));
        }

        [Fact]
        public void BoardBytes_RefuseBadDataWithAnErrorAndKeepTheBoard()
        {
            using var play = new Play();
            play.StartGame("Classic");
            byte[] good = play.Cells;
            byte[] With(int index, byte value)
            {
                byte[] bad = (byte[])good.Clone();
                bad[index] = value;
                return bad;
            }
            int free = System.Array.FindIndex(good, 2, b => b < 8), enemy = System.Array.FindIndex(good, 2, b => b / 8 == 2);
            var cases = new[]
            {
                (new byte[] { 10 }, "Board data is too short"),
                (good.Append((byte)0).ToArray(), "Board data does not match board size"),
                (With(free, 6), "Board data has an unknown color"),
                (With(free, 3 * 8 + 1), "Board data has an unknown player"),
                (With(enemy, (byte)(good[enemy] % 8)), "Board data has a player without cells"),
            };
            foreach (var (bytes, error) in cases)
            {
                play.Board.AssignBoardFromBytes(bytes, 2);
                Assert.Equal("Error: " + error, play.Log.Last());
                Assert.Equal(good, play.Cells);
            }
        }

        [Fact]
        public void RandomStart_PlayersOnOneColourAreGivenDifferentColours()
        {
            using var play = new Play();
            var start = new BoardStartParam
            {
                sizeCols = 10,
                sizeRows = 10,
                players = new[] { new BoardStartParam__player { positions = new[] { new TPointInt(2, 3) } }, new BoardStartParam__player { positions = new[] { new TPointInt(7, 5) }, AI = true } },
            };
            play.Board.SetBoardStart(start, new byte[100]);
            Assert.NotEqual(play.Colour(1), play.Colour(2));
        }
    }
}
