/*
 * Runs two copies of the example host as separate dotnet processes that meet through the same room
 * port, each with its own data folder and player name. Copy writes commands to a copy's standard
 * input and collects its output lines on a reader thread, and Show and ShowUntil pick one printed
 * screen out of those lines. The test pairs the copies through quick game, then checks that the
 * board, a move, an emoji and a departure reach the other copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A running copy of the example host: commands go to its standard input, its lines are read
    /// as they come.
    /// </summary>
    sealed class Copy : IDisposable
    {
        readonly Process process;
        /// <summary>
        /// Filled by the output reader thread and read by Show; every access holds the lock on this
        /// list, which is also the monitor Show waits on.
        /// </summary>
        readonly List<string> lines = new List<string>();
        public readonly string Name;
        /// <summary>
        /// One temp folder per copy, passed as FILLER_DATA so the two copies' saves stay apart;
        /// Dispose deletes it.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("filler-mp").FullName;

        public Copy(string name, int port)
        {
            Name = name;
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(Path.GetDirectoryName(typeof(Scene).Assembly.Location), "Example.dll"));
            info.Environment["PLAYGAMES_ROOM_PORT"] = port.ToString();
            info.Environment["PLAYGAMES_PLAYER"] = name;
            info.Environment["FILLER_DATA"] = folder;
            process = new Process { StartInfo = info };
            process.OutputDataReceived += (sender, e) =>
            {
                lock (lines)
                {
                    // The null that ends the stream is not stored, but the pulse still wakes a
                    // waiting Show so it can notice the exit.
                    if (e.Data != null) lines.Add(e.Data);
                    Monitor.PulseAll(lines);
                }
            };
            process.Start();
            process.BeginOutputReadLine();
        }

        public void Send(string command) => process.StandardInput.WriteLine(command);

        /// <summary>The shown screen's lines, as "show" prints them (an unknown command marks the end).</summary>
        public List<string> Show()
        {
            int from;
            // Lines already read are skipped, so an earlier screen can't answer this call.
            lock (lines) from = lines.Count;
            Send("show");
            Send("end");
            DateTime end = DateTime.Now.AddSeconds(20);
            lock (lines)
            {
                int start, stop;
                // Waits for a header line starting "== " and then a later "Commands:" line; the
                // screen is the header and the lines before Commands.
                while ((start = lines.FindIndex(from, l => l.StartsWith("== "))) < 0 || (stop = lines.FindIndex(start, l => l.StartsWith("Commands:"))) < 0)
                {
                    Assert.True(DateTime.Now < end && !process.HasExited, Name + " did not show its screen");
                    // Wait releases the lock until a new line pulses or 200 ms pass, and then the
                    // search runs again.
                    Monitor.Wait(lines, 200);
                }
                return lines.GetRange(start, stop - start);
            }
        }

        /// <summary>Shows the screen until it passes the check (20 s at most).</summary>
        public List<string> ShowUntil(Func<List<string>, bool> check)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); ; Thread.Sleep(100))
            {
                List<string> screen = Show();
                if (check(screen)) return screen;
                // After 20 s a failed check fails the test, with the last screen in the message.
                Assert.True(DateTime.Now < end, Name + " never showed it:\n" + string.Join("\n", screen));
            }
        }

        public void Dispose()
        {
            try
            {
                Send("quit");
                // If quit doesn't end the copy within 3 s, it is killed together with its child
                // processes.
                if (!process.WaitForExit(3000)) process.Kill(true);
            }
            catch (Exception e) when (e is IOException || e is InvalidOperationException)
            {
                // Already gone.
            }
            process.Dispose();
            Directory.Delete(folder, true);
        }
    }

    public class MultiplayerTests
    {
        /// <summary>
        /// A board row is two spaces, then space-separated cells, each either a colour digit
        /// followed by '.', '1' or '2' for its owner, or "--".
        /// </summary>
        static readonly Regex Row = new Regex(@"^  (\d[.12]|--)( (\d[.12]|--))+$");

        static List<string> Board(List<string> screen) => screen.Where(l => Row.IsMatch(l)).ToList();

        /// <summary>
        /// Returns the colour digit of the first cell the player owns; for "41", colour 4 owned by
        /// player 1, it returns 4.
        /// </summary>
        static int Colour(List<string> screen, int player) => Board(screen).SelectMany(r => r.Trim().Split(' ')).First(c => c[1] == (char)('0' + player))[0] - '0';

        [Fact]
        public void TwoCopies_PairUp_ShareBoardMovesAndEmojis_LeavingShowsEnemyRanAway()
        {
            int port = Play.FreePort();
            using var alice = new Copy("Alice", port);
            using var bob = new Copy("Bob", port);
            foreach (Copy copy in new[] { alice, bob })
            {
                copy.Send("click Multiplayer");
                copy.Send("click quickGame");
            }
            List<string> a = alice.ShowUntil(s => s[0] == "== GameScreen ==");
            List<string> b = bob.ShowUntil(s => s[0] == "== GameScreen ==");
            // The two copies share one 10 by 10 board of 100 cells.
            Assert.Equal(100, Board(a).Sum(r => r.Trim().Split(' ').Length));
            Assert.Equal(Board(a), Board(b));

            // The copy that waited is player 1, named first on both, and moves first.
            bool aliceFirst = a.Contains("  player1Score: Alice 1: 1");
            Assert.Contains(aliceFirst ? "  player2Score: Bob 2: 1" : "  player1Score: Bob 1: 1", b);
            (Copy first, Copy second) = aliceFirst ? (alice, bob) : (bob, alice);
            // The pick avoids both players' colours, so the rules allow it.
            int pick = Enumerable.Range(0, 6).First(c => c != Colour(a, 1) && c != Colour(a, 2));
            first.Send("click pick" + pick);
            List<string> moved = first.ShowUntil(s => Colour(s, 1) == pick);
            // The other copy must show the same board once the move arrives.
            second.ShowUntil(s => Board(s).SequenceEqual(Board(moved)));

            second.Send("click emoji2");
            first.ShowUntil(s => s.Contains("  emojiToast: emoji2"));

            second.Send("click back");
            second.Send("click Leave");
            // When the second copy leaves, the first shows the runaway text and the leaver is back
            // on the main menu.
            first.ShowUntil(s => s.Contains("  textDesc: The enemy ran away"));
            Assert.Equal("== MainMenu ==", second.Show()[0]);
        }
    }
}
