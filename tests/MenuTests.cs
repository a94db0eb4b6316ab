/*
 * Drives the menus of the game scene through Play: startup, the main menu buttons, the category
 * screen, statistics, settings, the how-to-play pages, the feedback form and persistence across a
 * restart. Leaderboards, achievements and store links are checked as lines in Play.Log.
 * Persistence is checked either through SaveLoad.LoadUserData or by building a second Play on the
 * first one's folder, which reloads the scene from the same save data. The feedback fact points
 * the process's HTTP proxy at a local port and starts FeedbackServer there to receive the letter.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Music counts as on while the main camera's AudioSource is playing.
        /// </summary>
        static bool Music => Camera.main.GetComponent<AudioSource>().isPlaying;

        static bool On(Play play, string toggle) => play.Find(toggle).GetComponent<Toggle>().isOn;

        static string Sprite(Play play, string name) => play.Find(name).GetComponent<Image>().sprite.name;

        [Fact]
        public void StartUp_LightsEveryLed_SignsIn_OpensMainMenuWithVersionAndMusic()
        {
            using var play = new Play();
            Screen_loading loading = play.Manager.canvases[(int)GameScreen.Loading].GetComponent<Screen_loading>();
            // After the first frame, all four loading LEDs use the lit sprite, sign-in has
            // succeeded and the main menu is open with music playing.
            Assert.All(new[] { loading.led0, loading.led1, loading.led2, loading.led3 }, led => Assert.Equal("led_on", led.sprite.name));
            Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
            Assert.Contains("Mobile ads started for filler-app (stand-in)", play.Log);
            Assert.Equal(GameScreen.MainMenu, play.Manager.currentScreen);
            Assert.Equal(Application.version, play.Text("textVersion"));
            Assert.True(Music);
            Assert.True(play.Find("Multiplayer").GetComponent<Button>().interactable);
        }

        /// <summary>
        /// Each vs button sets the game's start parameter before opening the category menu, and
        /// back from every other screen returns to the main menu.
        /// </summary>
        [Fact]
        public void MainMenu_OpensCategoryWithStartParam_OtherScreens_PlayGamesUi_Store_AndTogglesMusic()
        {
            using var play = new Play();
            foreach (var (button, param) in new[] { ("vsAI", EStartParamMode.PlayerVsAI), ("vsPlayer", EStartParamMode.PlayerVsPlayer) })
            {
                play.Click(button);
                Assert.Equal((GameScreen.CategoryMenu, param), (play.Manager.currentScreen, play.Game.currentParam));
                play.Click("back");
            }
            foreach (var (button, screen) in new[] { ("Settings", GameScreen.SettingsMenu), ("Stats", GameScreen.StatMenu), ("HowToPlay", GameScreen.HowPlay), ("Multiplayer", GameScreen.Multiplayer) })
            {
                play.Click(button);
                Assert.Equal(screen, play.Manager.currentScreen);
                play.Click("back");
                Assert.Equal(GameScreen.MainMenu, play.Manager.currentScreen);
            }
            play.Click("Leaderboards");
            play.Click("Achievements");
            play.Click("RateUs");
            // These three buttons only write log lines, so the last three lines show the clicks in
            // order.
            Assert.Equal(new[] { "Leaderboards (stand-in): no scores yet", "Achievements (stand-in): none unlocked", "OpenURL: market://details?id=com.vellezo.filler" }, play.Log.TakeLast(3));

            play.Click("Music");
            Assert.False(Music);
            // The music choice is saved at the click, not on leaving the menu.
            Assert.False(SaveLoad.LoadUserData().gameMusicStart);
            play.Click("Music");
            Assert.True(Music);
            Assert.True(SaveLoad.LoadUserData().gameMusicStart);
        }

        [Fact]
        public void Category_SavesAndRestoresToggles_StartsModesOnChosenSize_EscapeGoesBack()
        {
            using var play = new Play();
            play.Click("vsAI");
            play.Click("Toggle_size_big");
            play.Click("Toggle_hard");
            play.Click("ShadowStrike");
            // The big size gives a 38 by 20 board, and the game screen opens at once.
            Assert.Equal((GameScreen.GameScreen, EGameMode.ShadowStrike, 38, 20), (play.Manager.currentScreen, play.Game.currentMode, play.Game.sizeCols, play.Game.sizeRows));
            // Size and level are saved as indexes: big and hard are both 2.
            Assert.Equal((2, 2), (SaveLoad.LoadUserData().sel_size, SaveLoad.LoadUserData().sel_level));
            play.Click("back");
            play.Click("vsAI");
            play.Click("Rush");
            // Rush replaces the chosen size with its own 19 by 10 board and its own start
            // parameter.
            Assert.Equal((EGameMode.Rush, EStartParamMode.RushStartState, 19, 10), (play.Game.currentMode, play.Game.currentParam, play.Game.sizeCols, play.Game.sizeRows));
            play.Click("back");
            play.Click("vsAI");
            // Escape on the category screen acts like back.
            play.Key(KeyCode.Escape);
            Assert.Equal(GameScreen.MainMenu, play.Manager.currentScreen);

            // A second Play on the same folder is a restart that reloads the saved toggles.
            using var again = new Play(play.Folder);
            again.Click("vsAI");
            Assert.Equal(new[] { false, false, true, false, false, true }, new[] { "Toggle_size_mini", "Toggle_size_standart", "Toggle_size_big", "Toggle_easy", "Toggle_normal", "Toggle_hard" }.Select(t => On(again, t)));
        }

        /// <summary>
        /// Statistics are computed from the user's games each time the screen opens, so games added
        /// in memory appear on the next open.
        /// </summary>
        [Fact]
        public void Stats_ShowTotalsCirclesAndRushRecords_RefreshedOnOpen()
        {
            using var play = new Play();
            play.Click("Stats");
            Assert.StartsWith("Classic\nTotal games: 0", play.Text("resultText"));
            play.Click("back");

            // Games of the default start parameter, PlayerVsAI.
            GameResult Result(EGameOver_state result, int score, int seconds, EGameMode mode, int distance = 0, float speed = 0) =>
                new GameResult(play.Game) { result = result, score = score, duration = TimeSpan.FromSeconds(seconds), mode = mode, rush_distance = distance, rush_maxSpeed = speed };
            // Added straight to the in-memory user data, without saving.
            play.User.Games.AddRange(new[]
            {
                Result(EGameOver_state.WIN, 600, 30, EGameMode.ClassicGame),
                Result(EGameOver_state.FAIL, 400, 20, EGameMode.ClassicGame),
                Result(EGameOver_state.FAIL, 7, 40, EGameMode.Rush, 12, 2.2f),
                Result(EGameOver_state.FAIL, 5, 10, EGameMode.Rush, 15, 1.83f),
            });
            play.Click("Stats");
            string eol = Environment.NewLine;
            // Totals cover all four games: 30+20+40+10 = 100 s and 600+400+7+5 = 1012 points; only
            // the heading ends in a bare line feed, the other lines in Environment.NewLine.
            Assert.Equal("Classic\nTotal games: 4" + eol + "Total time: 100 sec" + eol + "Total score: 1012" + eol, play.Text("resultText"));
            // Rush records are maxima over the two Rush games: distance 15, score 7, speed 2.20
            // and the longer duration, 40 s.
            Assert.Equal("RUSH\nMax distance: 15" + eol + "Max score: 7" + eol + "Max speed: 2.20 m/s" + eol + "Max survive time: 40.00 sec" + eol, play.Text("resultText2"));
            var circles = new[] { "wins", "destroyAI", "fails", "score" }.Select(n => (play.Text(n + "Value"), play.Text(n + "Label"), play.Find(n + "Circle").GetComponent<Image>().fillAmount));
            // One win in four gives 25% for wins and for destroyed AI, three fails give 75%, and
            // the score circle fills to 1012 / 10000 = 0.1012, shown as 10%.
            Assert.Equal(new[] { ("25%", "WINS", 0.25f), ("25%", "Destroy AI", 0.25f), ("75%", "Fails", 0.75f), ("10%", "Score", 0.1012f) }, circles);
        }

        [Fact]
        public void Settings_ChosenStyleAndSpritesRedrawPreviewsAndNextGameCells_BackSaves()
        {
            using var play = new Play();
            play.Click("Settings");
            play.Click("styleLogo");
            play.Click("cellBg2");
            play.Click("player1Sprite3");
            play.Click("player2Sprite0");
            // With the logo style, preview1 shows player 1's sprite, preview2 the background and
            // preview3 player 2's sprite.
            Assert.Equal(new[] { "player1Sprite3", "cellBg2", "player2Sprite0" }, new[] { "preview1", "preview2", "preview3" }.Select(p => Sprite(play, p)));
            play.Click("back");
            UserDataStore saved = SaveLoad.LoadUserData();
            // The choices are saved on back: style 2, background 2, player 1 sprite 3, player 2
            // sprite 0.
            Assert.Equal((2, 2, 3, 0), (saved.sel_cell_style, saved.sel_cell_bg, saved.sel_cell_p1, saved.sel_cell_p2));

            play.StartGame("Classic");
            // The next game's cells follow them: on the mini board y0-x0 is player 1's start,
            // y9-x9 player 2's and y0-x1 a free cell.
            Assert.Equal(new[] { "player1Sprite3", "cellBg2", "player2Sprite0" }, new[] { "cell-y0-x0", "cell-y0-x1", "cell-y9-x9" }.Select(c => Sprite(play, c)));
        }

        [Fact]
        public void HowToPlay_PageButtonsShowPageAndMoveSelector_BackReturns()
        {
            using var play = new Play();
            play.Click("HowToPlay");
            foreach (int page in new[] { 3, 2, 1 })
            {
                play.Click("page" + page);
                Assert.Equal("howToPlay" + page, Sprite(play, "pageImage"));
                // The selector moves to the clicked page button's height.
                Assert.Equal(play.Find("page" + page).transform.localPosition.y, play.Find("pageSelector").transform.localPosition.y);
            }
            play.Click("back");
            Assert.Equal(GameScreen.MainMenu, play.Manager.currentScreen);
        }

        [Fact]
        public void Feedback_RefusesShortMessage_ReenablesSubmitOnFailure_PostsLetterToServer()
        {
            // Nothing listens on this port until the server starts below, so the first full submit
            // fails.
            int port = Play.FreePort();
            // HttpClient reads the proxy once a process, at the game's first request.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            using var play = new Play();
            Toastr toast = play.Manager.Toastr;
            play.Click("Settings");
            play.Click("feedback");
            FeedbackScript form = play.Find("feedbackForm").GetComponent<FeedbackScript>();
            void Submit(string message)
            {
                form.input.text = message;
                play.Click("submit");
                // Waits on the wall clock, 20 s at most, running short frames, until submit is
                // enabled again or the form has closed.
                for (DateTime end = DateTime.Now.AddSeconds(20); !form.submit.interactable && form.gameObject.activeSelf && DateTime.Now < end; Thread.Sleep(10))
                {
                    play.Frames(1, 0.01f);
                }
            }

            // A short message is refused with a toast and leaves the form open.
            Submit("  too short ");
            Assert.Equal(("Too short message", true), (toast.text.text, toast.panel.activeSelf));
            // 20 frames let the toast close before the next submit.
            play.Frames(20);
            // Long enough, but no server answers, so submit is re-enabled, the form stays open and
            // no toast shows.
            Submit("The AI is too fast for me");
            Assert.True(form.submit.interactable);
            Assert.True(form.gameObject.activeSelf);
            Assert.False(toast.panel.activeSelf);

            var server = new FeedbackServer();
            string letters = Path.Combine(play.Folder, "letters.txt");
            // The server writes each received letter to letters.txt in the save folder.
            server.Start(port, letters);
            try
            {
                form.dropdown.value = 2;
                form.inputEmail.text = "me@mail.example";
                Submit("The AI is too fast for me");
            }
            finally
            {
                // Stopped in finally so that a failed submit doesn't leave the port held.
                server.Stop();
            }
            // A delivered letter closes the form and shows a toast.
            Assert.False(form.gameObject.activeSelf);
            Assert.Equal(("Letter was send!", true), (toast.text.text, toast.panel.activeSelf));
            // The letter carries the source, the dropdown's topic index, the email and the
            // message.
            Assert.EndsWith("Source: filler1\nTopic: 2\nEmail: me@mail.example\nMessage:\nThe AI is too fast for me\n\n", File.ReadAllText(letters));
        }

        [Fact]
        public void SavedData_FinishedGameSettingsAndMusicChoiceSurviveRestart()
        {
            using var play = new Play();
            play.StartGame("Classic");
            // Game_Over is called directly to finish the game as a player 1 win.
            play.Game.Game_Over(1, EGameOver_state.WIN);
            play.Click("Exit");
            play.Click("Settings");
            play.Click("styleNone");
            play.Click("cellBg3");
            play.Click("back");
            play.Click("Music");

            // The restart finds the one saved game, music still off, and the style and background
            // chosen before.
            using var again = new Play(play.Folder);
            Assert.Equal((EGameOver_state.WIN, EGameMode.ClassicGame), (again.User.Games.Single().result, again.User.Games.Single().mode));
            Assert.False(Music);
            Assert.False(again.User.gameMusicStart);
            again.Click("Settings");
            Assert.True(On(again, "styleNone"));
            // With no style, preview1 shows the background sprite instead of player 1's.
            Assert.Equal("cellBg3", Sprite(again, "preview1"));
            again.Click("back");
            again.StartGame("Classic");
            // Player 1's start cell also takes the background sprite when no style is chosen.
            Assert.Equal("cellBg3", Sprite(again, "cell-y0-x0"));
        }
    }
}
