using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// The example's scene, started on its own save folder (or a given one, for a restart), run
    /// frame by frame with a fixed time step; taps go through the example host as a player's do.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly List<string> Log = new List<string>();
        public readonly string Folder;
        readonly bool ownFolder;
        public readonly Manager Manager;

        public Play(string folder = null)
        {
            ownFolder = folder == null;
            Folder = folder ?? Directory.CreateTempSubdirectory("filler-test").FullName;
            Application.persistentDataPath = Folder;
            PlayGamesPlatform.Reset();
            Application.logMessageReceived += Log.Add;
            Manager = Scene.Build();
            Frames(1);
        }

        public Screen_Game Game => Manager.game;
        public GameBoard Board => Manager.canvas_Game.GetComponent<GameBoard>();
        public UserDataStore User => Manager.globalStore.userData;

        /// <summary>Columns, rows, then a byte a cell: player id * 8 + colour.</summary>
        public byte[] Cells => Board.GetBoardStartParam();

        public void Frames(int count, float deltaTime = 0.13f)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.RunFrame(deltaTime);
            }
        }

        public GameObject Find(string name) => Program.Find(name);

        public void Click(string name) => Program.Click(Find(name));

        public string Text(string name) => Find(name).GetComponent<Text>().text;

        public void Key(KeyCode key)
        {
            Input.Press(key);
            Frames(1);
        }

        /// <summary>From the main menu: vs AI, a size, a mode button.</summary>
        public void StartGame(string mode, string size = "Toggle_size_mini")
        {
            Click("vsAI");
            Click(size);
            Click(mode);
        }

        public int Colour(int player) => Cells.Skip(2).First(b => b / 8 == player) % 8;

        public int Owned(int player) => Cells.Skip(2).Count(b => b / 8 == player);

        /// <summary>A colour neither player holds: a pick the rules allow.</summary>
        public int FreeColour() => Enumerable.Range(0, 6).First(c => c != Colour(1) && c != Colour(2));

        public int Count(string line) => Log.Count(l => l == line);

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log.Add;
            if (ownFolder)
            {
                Directory.Delete(Folder, true);
            }
        }
    }
}
