/*
 * Runs the game screen of a color-filling board game: it starts rounds, routes player input into
 * the GameBoard component, reacts to the board's events and shows the results. Start subscribes to
 * the board's game-over, move, cell-click and player-change events, and it schedules a
 * once-a-second clock refresh and an AI poll every 0.12 s. The PAUSE flag is the shared gate:
 * while it is true, Update, PlaysAI and PlayerPickColor do nothing. Game_Start clears PAUSE at its
 * end, while the multiplayer start paths leave it set until MP_StartGame. Every unpaused frame
 * adds to a round timer and a per-move timer, and a move that runs 15 s passes the turn. Game_Over
 * records a GameResult for the single-player and Rush start modes, saves user data, reports
 * leaderboards and shows an interstitial ad on every third game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.GoogleMultiplayer;

/// <summary>
/// Which side's turn indicator is lit; None hides both (see SetQueryIndicator).
/// </summary>
public enum EIndicatorPos {
    None,
    Left,
    Right
};




public class Screen_Game : MonoBehaviour {
    
	/// <summary>
	/// Active compares this value with Manager's current screen.
	/// </summary>
	private GameScreen thisScreen = GameScreen.GameScreen;

    [Header("Header panel")]
    public GameObject textTime;
    public GameObject textProgress;

    [Header("Audio clips")]
    public AudioClip audioGameWin;
    public AudioClip audioGameFail;
    public AudioClip audioCellClick;
    public AudioClip audioPlayerPick;
    public AudioClip audioPlayerErrorMove;
    public AudioClip audioAIPick;

    [Header("Filler")]
    public Text player1ScoreText;
    public Text player2ScoreText;
    public GameObject scoreProgressFG;
    public GameObject scoreProgressBG;
    public Speedpmeter speedometer;
    public GameObject rush_info_panel;
    public PlayerPositionIndicator playerPositionIndicator;

    [Header("Windows")]
    public GameObject win_simpleRepeatExit;
    public GameObject win_Rush1;
    public GameObject win_exitMultiplayerConfirm;


    [Header("Other el")]
    public GameObject btnBack;
    public GameObject playerLeftIndicator;
    public GameObject playerRightIndicator;
    public GameObject topShadow;
    public GameObject rushSidesImg;
    public GameObject playerPickPanel;
    public GameObject playerPickPanel_Rush;
    public GameResult gameResult;
    public Emojis emojisPanel;

    private GameBoard board;
    public EStartParamMode currentParam;
    private AudioControl audioControl;

    /// <summary>
    /// Set only in Game_Over: player 1's board score, plus the falling-cell score in the Rush start
    /// mode.
    /// </summary>
    public int score;

    public EGameMode currentMode;
    [HideInInspector]
    public int rush_distance;
    [HideInInspector]
    private int fallingDownScore;
    [HideInInspector]
    public float rush_max_speed;

    /// <summary>
    /// Starts true, so timers, AI polling and picks stay idle until a round is started.
    /// </summary>
    public bool PAUSE = true;

    private bool init;

    private AudioControl audio;
    /// <summary>
    /// Accumulates unpaused frame time for the clock and the Rush time leaderboard.
    /// </summary>
    private TimeSpan roundDuration = TimeSpan.Zero;
    /// <summary>
    /// Reset on each accepted move or timeout; compared against maxPlayerMoveTime every frame.
    /// </summary>
    private TimeSpan playerMoveDuration = TimeSpan.Zero;
    private TimeSpan maxPlayerMoveTime = TimeSpan.FromSeconds(15.0D);
    /// <summary>
    /// Earliest moment the next Rush pick is accepted. The default DateTime value lets the first
    /// pick through.
    /// </summary>
    private DateTime rushPickedBlockTime;
    /// <summary>
    /// Incremented on every Game_Over and never reset, so ads follow the lifetime game count.
    /// </summary>
    private int gamesCountForAdsShow;

    /// <summary>
    /// Index i maps to color i: keys 1–9, then 0. Update reads only the first six entries.
    /// </summary>
    KeyCode[] NumericKey = new KeyCode[] {
            KeyCode.Alpha1,
            KeyCode.Alpha2,
            KeyCode.Alpha3,
            KeyCode.Alpha4,
            KeyCode.Alpha5,
            KeyCode.Alpha6,
            KeyCode.Alpha7,
            KeyCode.Alpha8,
            KeyCode.Alpha9,
            KeyCode.Alpha0
        };
    KeyCode[] NumpadKey = new KeyCode[] {
            KeyCode.Keypad1,
            KeyCode.Keypad2,
            KeyCode.Keypad3,
            KeyCode.Keypad4,
            KeyCode.Keypad5,
            KeyCode.Keypad6,
            KeyCode.Keypad7,
            KeyCode.Keypad8,
            KeyCode.Keypad9,
            KeyCode.Keypad0
        };


    /// <summary>
    /// Counts accepted moves by non-AI players; ShadowStrike reveals on every third one.
    /// </summary>
    public int playerMoveCount { get; set; }
    public int moveCountInAllGame { get; set; }
    /// <summary>
    /// Reads from board, which is assigned only in Start, so reading it earlier dereferences null.
    /// </summary>
    public int currentPlayerId { get => board.currentPlayer.id; }
    public bool currentPlayerIsFirst { get => currentPlayerId == 1; }
    public bool Active { get { return Manager.instance.currentScreen == thisScreen; } }
    private Manager manager { get => Manager.instance; }
    private LevelStore level { get => Manager.instance.globalStore.level; }

    [HideInInspector]
    public TimeSpan RoundDuration { get => roundDuration; }

    public int sizeCols { get => board.boxColumnCount; }
    public int sizeRows { get => board.boxRowCount; }
    public int sizeColorsCount { get => board.Colors.Count(); }

    /// <summary>
    /// Wires board events to this screen's handlers. Because board is fetched here, any call that
    /// reaches into board must come after Start.
    /// </summary>
    private void Start() {
        InitComponents();

        // Both timers run even while paused. PlaysAI checks PAUSE itself, and the clock just
        // repaints the last roundDuration.
        InvokeRepeating("UpdateEverySecond",0, 1);
        InvokeRepeating("PlaysAI", 0, 0.12f);

        audioControl = GetComponent<AudioControl>();
        audio = GetComponent<AudioControl>();
        board = GetComponent<GameBoard>();
        board.OnGameOver += BoardGameOver;
        board.OnPlayerMadeMove += OnPlayerMadeMove;
        board.OnCellClick += OnCellClick;
        board.OnPlayerCahnged += OnPlayerChange;
    }

    IEnumerator AI_corutine() {
        // The AI move is delayed to the end of the frame. The move counter rises in
        // OnPlayerMadeMove once the AI has played.
        yield return new WaitForEndOfFrame();
        board.PlayAI(board.currentPlayer.id);
    }

    /// <summary>
    /// Each poll while an AI player is to move starts a coroutine that plays its move at the end of
    /// the frame.
    /// </summary>
    void PlaysAI() {
        if (PAUSE)
            return;
        if (board.IsAIMove()) {
            StartCoroutine( AI_corutine() );
        }
    }


    /// <summary>
    /// In single-player, Back returns to the main menu directly; in multiplayer it only opens the
    /// exit confirmation window. Emoji clicks are forwarded to RaceManager only in multiplayer and
    /// are otherwise ignored.
    /// </summary>
    private void InitComponents() {
        btnBack.GetComponent<Button>().onClick.AddListener(() => {
            if (!this.IsMultiplayer)
            {
                BtnFunc_ToMainMenu();
            }
            else
            {
                Show_ExitConfirm();
            }
        });
        emojisPanel.OnEmojiClick += (int index) => {
            if (IsMultiplayer)
                RaceManager.Instance.Report_PushEmoji(index);
        };
    }

    // Update is called once per frame
    void Update() {

        if (!PAUSE) {
            // The frame delta is added to both timers. The timeout bar is then redrawn before the
            // 15 s limit is checked.
            TimeSpan frameTime = TimeSpan.FromSeconds(Time.deltaTime);
            roundDuration += frameTime;
            playerMoveDuration += frameTime;

            UpdateTimeoutProgress();

            // OnTimeOut zeroes playerMoveDuration, so the timeout fires once per 15 s of an
            // unanswered turn.
            if (CheckTimeout()) {
                OnTimeOut();
            }
        }

        if (!init) {
            init = true;
        }

        if (!PAUSE && currentMode == EGameMode.Rush) {
            // Only colors 0–5 have keys: row or keypad 1–6. For example, pressing 3 calls
            // PlayerPickColor(2).
            for (int color_num = 0; color_num < 6; color_num++) {

                bool numericActive = Input.GetKeyDown(NumericKey[color_num]);
                bool numpadActive = Input.GetKeyDown(NumpadKey[color_num]);

                if (numericActive || numpadActive) {
                    PlayerPickColor(color_num);
                }
            }

            // Moves the Rush board down every unpaused frame, and triggers a drop step when it
            // passes the threshold.
            FallingUpdate();
        }

        if (!PAUSE && currentMode == EGameMode.ShadowStrike) {
            board.UpdateShadowStrike();
        }
    }

    private void UpdateEverySecond()
    {
        // Custom TimeSpan format. For example, 75 s shows as "01:15".
        textTime.GetComponent<Text>().text = roundDuration.ToString(@"mm\:ss");
    }

    bool CheckTimeout() {
        if (playerMoveDuration >= maxPlayerMoveTime)
            return true;
        return false;
    }

    /// <summary>
    /// Single-player round start. It resets counters and the Rush stats and forces MP_myPlayerId to
    /// 1, so the local player is the first, left-side player. It then sets mode UI, refills the
    /// board, hides windows, zeroes the clock and unpauses only at the end.
    /// </summary>
    public void Game_Start() {
        playerMoveCount = 0;
        moveCountInAllGame = 0;
        rush_distance = 0;
        rush_max_speed = 0;
        // A fresh result object per round; Game_Over adds it to the user's game list.
        gameResult = new GameResult(this);

        MP_myPlayerId = 1;

        PAUSE = true;
        SetModeUIElements(currentMode);
        bool rush = (currentMode == EGameMode.Rush);
        board.SetPanelState(rush);

        FillBoard(currentParam);
        Hide_GameoverWin();
        Hide_ExitConfirm();

        roundDuration = TimeSpan.Zero;
        textTime.GetComponent<Text>().text = "0";

        if(currentMode == EGameMode.ShadowStrike) {
            // Sets the board's shadowStrike_showing moment 1.5 s ahead, the same value
            // OnPlayerMadeMove sets after every third human move.
            board.shadowStrike_showing = System.DateTime.Now.AddSeconds(1.5);
        }
        // Called in every mode with 1.0; Game_Over calls it with 0.6, and only in ShadowStrike.
        board.ShadowStrike_FlashLight(1.0f);


        // Deselects any UI element, so no button keeps keyboard or controller focus into the
        // round.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

        Update_ScoreProgess();
        // Outside Rush, the position indicator points at the first player's first cell.
        if (!rush) {
            Vector3 firstCell = board.GetPlayerFirstCellVector(board.players.First().id);
            playerPositionIndicator?.Show(firstCell);
        }

        // Sets the turn indicator and pick panel for whoever starts.
        OnPlayerChange( board.currentPlayer );


        // Builds the multiplayer start-position message from the board's start bytes. Columns and
        // rows are cast to byte, so sizes above 255 wrap.
        MessageGameBoardStartPos pack = 
            new MessageGameBoardStartPos() {
                boardpos_raw = MP_GetStartPos(),
                cols = (byte)this.sizeCols,
                rows = (byte)this.sizeRows,
                players_count = 2
            };

        int packSize = SocketMessages.ObjectToByteArray(pack).Length;

        // Unpausing last keeps Update and the AI poll off the board until setup is complete.
        PAUSE = false;
    }
    
    


    /// <summary>
    /// Shared entry for human picks from number keys, cell clicks and remote moves. Picks are
    /// dropped while paused or while an AI is to move.
    /// </summary>
    public void PlayerPickColor(int pick, bool isMultiplayerEnemyPicked = false) {
        //disable manual pick while AI
        if (PAUSE || board.IsAIMove()) {
            return;
        }

        if (currentMode == EGameMode.Rush) {
            // Rush throttle: after a pick at time t, further picks are dropped, not queued, until
            // t + 300 ms.
            if (rushPickedBlockTime < System.DateTime.Now) {
                rushPickedBlockTime = System.DateTime.Now.AddMilliseconds(300.0D);
                board.PlayerPickColor(pick);
            }
        }
        else {
            // In multiplayer, local input is ignored on the opponent's turn. Remote moves pass
            // isMultiplayerEnemyPicked = true to skip this check.
            if ( !isMultiplayerEnemyPicked && IsMultiplayer && board.currentPlayer.id != MP_myPlayerId) {
                //in multiplayer wait only another player
                return;
            }

            board.PlayerPickColor(pick);
        }
    }

    /// <summary>
    /// Passes the turn by toggling to the next player with the current player's color, then
    /// restarts the move timer. In multiplayer it also tells the opponent.
    /// </summary>
    private void OnTimeOut() {
        board.ToggleNextPlayer( board.currentPlayer.color);
        playerMoveDuration = TimeSpan.Zero;

        if (IsMultiplayer) {
            RaceManager.Instance.Report_MoveTimeout();
        }
    }

    /// <summary>
    /// Applies a timeout reported by the opponent, with the same effect as OnTimeOut but without
    /// reporting back.
    /// </summary>
    public void AnotherPlayerTimeout() {
        board.ToggleNextPlayer(board.currentPlayer.color);
        playerMoveDuration = TimeSpan.Zero;
    }

    /// <summary>
    /// Player 1 is shown on the left. The pick panel is visible only on MP_myPlayerId's turn
    /// outside Rush; in single-player that id is 1, so it hides during player 2's turns.
    /// </summary>
    private void OnPlayerChange( FillerEngine.Player player ) {
        SetQueryIndicator((player.id == 1)? EIndicatorPos.Left : EIndicatorPos.Right);
        playerPickPanel.SetActive(player.id == MP_myPlayerId && currentMode != EGameMode.Rush);
    }


    /// <summary>
    /// Pauses first. For PlayerVsAI and RandomPos, the outcome is taken from player 1's view: WIN
    /// only when player 1 won, STANDOFF is kept, and anything else becomes FAIL. For example,
    /// player_id 2 with WIN records FAIL, and LEAVE also records FAIL.
    /// </summary>
    public void Game_Over( int player_id, EGameOver_state completeType = EGameOver_state.FAIL ) {
        PAUSE = true;

        if (currentParam == EStartParamMode.PlayerVsAI || currentParam == EStartParamMode.RandomPos) {

            bool playerIsWin = (player_id == 1 && completeType == EGameOver_state.WIN);
            EGameOver_state over = EGameOver_state.None;
            if (playerIsWin) {
                over = EGameOver_state.WIN;
            } else {
                if (completeType == EGameOver_state.STANDOFF)
                    over = EGameOver_state.STANDOFF;
                else
                    over = EGameOver_state.FAIL;
            }
            score = board.PlayerScore(1);
            gameResult.FixateGameOver(this, over);

            var gdata = manager.globalStore.userData;
            gdata.Games.Add(gameResult);
            SaveLoad.SaveUserData();

        } else if( currentParam == EStartParamMode.RushStartState ) {
            int playerScore = board.PlayerScore(1);
            bool fail = (playerScore < 1);
            if (!fail) {
                rush_distance += board.GetRushLast();
            }
            score = playerScore + board.FallingCellScore(1);
            gameResult.FixateGameOver(this, completeType);
            var gdata = manager.globalStore.userData;
            gdata.Games.Add(gameResult);
            SaveLoad.SaveUserData();
        }
        // Refreshes the statistics screen from the store that was just updated.
        manager.canvas_Stat.GetComponent<Screen_stat>().UpdateStatFromStore();

        if (IsMultiplayer) {
            var instance = RaceManager.Instance;
            if (instance != null)
                instance.CleanUp();
        }

        if(currentMode == EGameMode.ShadowStrike) {
            board.ShadowStrike_FlashLight(0.6f);
        }

        // Must follow the score assignment above, because the Rush window text reads score.
        Show_GameoverWin(player_id, completeType);

        GPS_ReportLeaderboard(completeType);
        this.gamesCountForAdsShow ++;

        // With the counter at 3, 6, 9 and so on, an interstitial ad is shown.
        if(this.gamesCountForAdsShow % 3 == 0) {
            manager.Admob.InterstitialAd.Show();
        }
    }


    /// <summary>
    /// Speed is 1.1 × last / 3, floored at 1.1. For example, last = 6 gives 2.2, while last = 2
    /// gives 0.73, which is raised to 1.1. The speedometer gets the speed capped at 10 and scaled
    /// to 0–1 (2.2 → 0.22), but rush_max_speed keeps the uncapped value.
    /// </summary>
    public void FallingUpdate() {
        float speedFactor = 1.1f;

        int last = board.GetRushLast();
        float speed = (last < 1)? speedFactor: (speedFactor * ((last)/ 3.0f));
        if (speed < speedFactor)
            speed = speedFactor;

        if (rush_max_speed < speed)
            rush_max_speed = speed;

        float mySpeedMax = 10.0f;
        float speedCurr = (speed > mySpeedMax) ? mySpeedMax : speed;

        speedometer.SetValueSmooth( speedCurr / mySpeedMax);

        // The threshold test uses localPosition and scale, while the step below moves the world
        // position by a fixed vector times speed each frame.
        if( board.boardObject.transform.localPosition.y < (126 - (board.cellRect.height * board.boardObject.transform.localScale.x * 0.8f) ) ) {
            board.SetPanelState(true);
            FallingDown();
        }
        else {
            board.boardObject.transform.position += new Vector3(0, -1.0f, -0.5515183f) * speed;
        }
    }
    /// <summary>
    /// One drop step: it counts distance, caches the falling score and refreshes the panel.
    /// Game_Over(1) with its default FAIL state follows when player 1's score falls below 1.
    /// </summary>
    public void FallingDown() {
        board.FallingDown();
        rush_distance++;
        fallingDownScore = board.FallingCellScore(1);

        Update_RushInfoPanel();
        bool fail = ( board.PlayerScore(1) < 1);
        if( fail ) {
            Game_Over(1);
        }
    }

    /// <summary>
    /// Ignored in Rush, where picks come from the number keys.
    /// </summary>
    private void OnCellClick(GameObject cell ) {
        if (currentMode == EGameMode.Rush) return;
        
		// Converts the clicked cell to its color index and sends it through the same checks as
		// other picks.
		int color_num = board.ColorByGameObjectCell( cell );
        PlayerPickColor(color_num);
    }

    /// <summary>
    /// Runs after the board processes a pick. On OK it plays a sound, refreshes the mode's score
    /// UI, moves the indicator to the other side, counts moves, resets the move timer and reports
    /// the move in multiplayer. A rejected pick plays only the error sound, and the move timer
    /// keeps running.
    /// </summary>
    private void OnPlayerMadeMove( FillerEngine.Player player, FillerEngine.EPlayerPickActionResult result, int picked_color ) {
        if (result == FillerEngine.EPlayerPickActionResult.OK) {
            audio.PlayClip( board.PlayerIsAI(player) ? audioAIPick : audioPlayerPick);

            if(currentMode == EGameMode.Rush) {
                Update_RushInfoPanel();
            }
            else {
                Update_ScoreProgess();
            }
            
            SetQueryIndicator( player.id ==1 ? EIndicatorPos.Right : EIndicatorPos.Left);

            if (!board.PlayerIsAI(player.id))
                playerMoveCount++;
            moveCountInAllGame++;

            // ShadowStrike reveals after the 3rd, 6th, 9th and so on human move; AI moves don't
            // count.
            if (currentMode == EGameMode.ShadowStrike && !board.PlayerIsAI(player.id) && (playerMoveCount % 3) == 0) {

                board.shadowStrike_showing = System.DateTime.Now.AddSeconds(1.5);
            }
            this.playerMoveDuration = TimeSpan.Zero;

            //notify enemy
            if (IsMultiplayer) {
                RaceManager.Instance.Report_PlayerMove(player.id, picked_color);
            }
        }
        else {
            audio.PlayClip(audioPlayerErrorMove);
        }
    }

    /// <summary>
    /// Refreshes scores before ending. The board passes the state first, and Game_Over takes the
    /// player id first.
    /// </summary>
    private void BoardGameOver( EGameOver_state state, int playerId) {
        PAUSE = true;
        Update_ScoreProgess();
        Game_Over(playerId, state);
    }

    public void SetPlayersIds(List<string> playersIds) {
        board.playersId = playersIds;
    }


    /// <summary>
    /// Pauses before switching screens so timers and the AI stop. In multiplayer it reports the
    /// exit with this player's id.
    /// </summary>
    public void BtnFunc_ToMainMenu() {
        PAUSE = true;
        Manager.instance.SetScreen(GameScreen.MainMenu);

        if( IsMultiplayer ) {
            RaceManager.Instance.Report_PlayerExit(MP_myPlayerId);
        }
    }

    /// <summary>
    /// Single-player refills the board and restarts locally. Multiplayer shows a toast and requests
    /// a new quick game with the same variant.
    /// </summary>
    public void BtnFunc_Repeat() {
        if (!IsMultiplayer) {
            FillBoard(currentParam);
            Game_Start();
        }
        else {
            manager.Toastr.Show("Search opponents", 1.5f);
            RaceManager.CreateQuickGame( RaceManager.GameVariant);
        }
    }

    /// <summary>
    /// True in single-player and for multiplayer player 1; false only for a multiplayer player
    /// other than 1.
    /// </summary>
    public bool IsMyPlayerSideLeft {
        get {
            if (IsMultiplayer && MP_myPlayerId != 1)
                return false;

            return true;
        }
    }



    /// <summary>
    /// Skipped in debug builds and when the user is not authenticated. It always reports the total
    /// user score. A ClassicGame win against the AI also reports AI wins. Rush reports distance,
    /// round time in milliseconds and max speed × 100 (2.2 → 220). Callback results are ignored.
    /// </summary>
    public void GPS_ReportLeaderboard(EGameOver_state completeType) {

        if (Debug.isDebugBuild)
            return;

        UserDataStore user = manager.globalStore.userData;

        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated) {
            Social.ReportScore(user.Score, "LEADERBOARD_ID_COMMON", success => {
            });
            if (currentMode == EGameMode.ClassicGame) {

                if (completeType == EGameOver_state.WIN) {

                    if (currentParam == EStartParamMode.PlayerVsAI) {
                        Social.ReportScore(user.WinnedAI, "LEADERBOARD_ID_WIN_AI", success => {
                        });
                    }
                }
            }
            else if (currentMode == EGameMode.Rush) {
                Social.ReportScore(rush_distance, "LEADERBOARD_ID_RUSH_MAX_DISTANCE", success => {
                });
                Social.ReportScore((long)this.roundDuration.TotalMilliseconds, "LEADERBOARD_ID_RUSH_FASTEST_TIME", success => { });
                Social.ReportScore((long)(this.rush_max_speed * 100), "LEADERBOARD_ID_RUSH_MAX_SPEED", success => { });
            }
        }
    }

    public bool IsMultiplayer { get; set; }

    public int MP_myPlayerId { get; set; }


    
    /// <summary>
    /// Shared reset for both multiplayer starts. Unlike Game_Start, it neither fills the board nor
    /// resets rush_distance or rush_max_speed, and it leaves PAUSE set.
    /// </summary>
    public void _InitGameSession_Before() {
        playerMoveCount = 0;
        moveCountInAllGame = 0;

        
        gameResult = new GameResult(this);
        

        PAUSE = true;
        SetModeUIElements(currentMode);
        bool rush = (currentMode == EGameMode.Rush);
        board.SetPanelState(rush);

        Hide_GameoverWin();
        Hide_ExitConfirm();

        roundDuration = TimeSpan.Zero;
        textTime.GetComponent<Text>().text = "0";
    }

    /// <summary>
    /// Finishes multiplayer setup after the board is filled. In multiplayer the indicator points at
    /// this player's own first cell. It ends paused, and MP_StartGame unpauses.
    /// </summary>
    public void _InitGameSession_After() {
        if (currentMode == EGameMode.ShadowStrike) {
            board.shadowStrike_showing = System.DateTime.Now.AddSeconds(1.5);
        }
        board.ShadowStrike_FlashLight(1.0f);


        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

        Update_ScoreProgess();

        Vector3 firstCell;
        if (!IsMultiplayer) {
            firstCell = board.GetPlayerFirstCellVector(board.players.First().id);
        } else {
            firstCell = board.GetPlayerFirstCellVector(MP_myPlayerId);
        }

        playerPositionIndicator?.Show(firstCell);

        PAUSE = true;
    }


    /// <summary>
    /// The host is player 1 and generates the board locally from currentParam.
    /// </summary>
    public void Game_Start_Muliplayer_Host() {
        MP_myPlayerId = 1;
        _InitGameSession_Before();
        FillBoard(currentParam);
        _InitGameSession_After();
    }


    /// <summary>
    /// The client takes its mode from the message, forces PlayerVsPlayer, and rebuilds the board
    /// from the host's bytes instead of filling it.
    /// </summary>
    public void Game_Start_Muliplayer_Client(MessageGameBoardStartPos message, int myPlayerId) {
        currentParam = EStartParamMode.PlayerVsPlayer;
        currentMode = (EGameMode)message.mode;

        MP_myPlayerId = myPlayerId;

        _InitGameSession_Before();
        
        MP_AssignBoardPosFromBytes(message.boardpos_raw, message.players_count);

        _InitGameSession_After();
    }

    public byte[] MP_GetStartPos() {
        return board.GetBoardStartParam();
    }

    public void MP_AssignBoardPosFromBytes(byte[] boardpos_rawarray, int players_count) {
        board.AssignBoardFromBytes(boardpos_rawarray, players_count);
    }

    /// <summary>
    /// Switches to this screen, then takes the player id from RaceManager (replacing the id set at
    /// host or client start) before unpausing.
    /// </summary>
    public void MP_StartGame() {
        manager.SetScreen(GameScreen.GameScreen);
        MP_myPlayerId = RaceManager.Instance.GetMyParticipianId();

        PAUSE = false;
    }
    
    /// <summary>
    /// Refills at the board's current size; SetBoardSize must be called first to change it.
    /// </summary>
    private void FillBoard(EStartParamMode param) {
        board.SetBoardStart(param, board.boxColumnCount, board.boxRowCount, null);
    }

    /// <summary>
    /// Only stores the size; it takes effect on the next FillBoard.
    /// </summary>
    public void SetBoardSize(int cols = 10, int rows = 10) {
        board.boxColumnCount = cols;
        board.boxRowCount = rows;
    }

    /// <summary>
    /// Windows are shown by moving them to the local origin, not by activating them. The Rush and
    /// non-Rush result windows differ in text and target window.
    /// </summary>
    private void Show_GameoverWin(int player_id, EGameOver_state completeType ) {
        GameObject customWindow;

        if (currentMode == EGameMode.Rush) {
            Update_winInfoText_Rush();
            customWindow = win_Rush1;
        }
        else {
            Update_winInfoText_simple(player_id, completeType);
            customWindow = win_simpleRepeatExit;
        }
        rush_info_panel.SetActive(false);
        playerPickPanel_Rush.SetActive(false);
        customWindow.transform.localPosition = Vector3.zero;
    }


    /// <summary>
    /// Hides by moving windows down: three times their height for the simple window and nine times
    /// for the Rush window.
    /// </summary>
    private void Hide_GameoverWin() {
        var aliveStateWindow = win_simpleRepeatExit;
        aliveStateWindow.transform.localPosition = Vector3.down * (aliveStateWindow.GetComponent<RectTransform>().rect.height * 3);

        var aliveStateWindow2 = win_Rush1;
        aliveStateWindow2.transform.localPosition = Vector3.down * (aliveStateWindow2.GetComponent<RectTransform>().rect.height * 3 * 3);
    }

    /// <summary>
    /// Takes the first entry of board.PlayersScore() as the winner and compares the first and last
    /// values for a standoff, so it depends on that result's order. For example, {1: 40, 2: 40}
    /// shows "STANDOFF!". LEAVE is always shown in the win color.
    /// </summary>
    private void Update_winInfoText_simple(int player_id, EGameOver_state completeType) {
        var label = win_simpleRepeatExit;

        Text titleText  = ExtensionMethods.Childs(label).First(s=>s.name == "textTitle").GetComponent<Text>();
        Text descText  = ExtensionMethods.Childs(label).First(s=>s.name == "textDesc").GetComponent<Text>();

        var playerScore = board.PlayersScore();
        var playerWin = playerScore.First().Key;
        var playerAI = board.PlayerIsAI( playerWin );

        SetQueryIndicator(playerWin == 1 ? EIndicatorPos.Left : EIndicatorPos.Right);

        Color colorWin = new Color32(28, 255, 47, 255);
        Color colorFail = new Color32(255, 94, 64, 255);
        var standoff = playerScore.First().Value == playerScore.Last().Value;
        if (completeType == EGameOver_state.LEAVE) {
            descText.text = "The enemy ran away";
            descText.color = colorWin;
        } else 
        if (!standoff) {
            string who = (playerAI) ? "AI" : "Player";
            string txt = String.Format("{0} {1} is WIN", who, playerWin);
            txt += String.Format("\n{0}!", playerScore.First().Value);
            descText.text = txt;

            if (IsMultiplayer) {
                // The text color and win sound follow whether the winner is this client's player;
                // in single-player the winner must be player 1.
                descText.color = (playerWin == MP_myPlayerId) ? colorWin : colorFail;
                if (playerWin == MP_myPlayerId) {
                    audio.PlayClip(audioGameWin);
                }
            }
            else {
                descText.color = (playerWin == 1) ? colorWin : colorFail;
                if (playerWin == MP_myPlayerId) {
                    audio.PlayClip(audioGameWin);
                }
            }

        }
        else {
            string txt = "STANDOFF!";
            descText.text = txt;
        }
    }

    /// <summary>
    /// Reads score, rush_distance and rush_max_speed as Game_Over left them. For example, a max
    /// speed of 1.1 prints "1.10".
    /// </summary>
    private void Update_winInfoText_Rush() {
        var label = win_Rush1;
        Text titleText = ExtensionMethods.Childs(label).First(s => s.name == "textTitle").GetComponent<Text>();
        Text descText = ExtensionMethods.Childs(label).First(s => s.name == "textDesc").GetComponent<Text>();

        bool fail = board.PlayerScore(1) < 1;

        Color colorWin = new Color32(28, 255, 47, 255);
        Color colorFail = new Color32(255, 94, 64, 255);
        descText.color = fail ? colorFail : colorWin;

        string txt = string.Empty;
        txt += String.Format("Score = {0}\n", score);
        txt += String.Format("Distance = {0}\n", rush_distance);
        txt += String.Format("Max speed= {0} m/s", rush_max_speed.ToString("0.00"));

        descText.text = txt;
    }

    /// <summary>
    /// Fills the two score labels in ascending player-id order. Numbers are dropped when player 2
    /// is an AI, for example "Player: 12" and "A.I.: 9". Multiplayer human names come from the
    /// racers list at index id − 1.
    /// </summary>
    private void Update_ScoreProgess() {
        Rect boardRect = scoreProgressBG.GetComponent<RectTransform>().rect;
        var playerScore = board.PlayersScore().OrderBy(s => s.Key);
        Text[] ts = { player1ScoreText, player2ScoreText };

        int totalScore = playerScore.Sum(s=>s.Value);
        
        
        bool showNumbers = !board.PlayerIsAI(2);
        int t_i = 0;
        foreach (var pl in playerScore) {
            string who = (board.PlayerIsAI(pl.Key)) ? "A.I." : "Player";
            string number = showNumbers ? $" {pl.Key}" : string.Empty;
            if (IsMultiplayer && !board.PlayerIsAI(pl.Key)) {
                who = RaceManager.Instance.GetRacers().ToArray()[pl.Key - 1].DisplayName;
            }

            ts[t_i].text = $"{who}{number}: {pl.Value}";
            t_i++;
        }
    }

    /// <summary>
    /// Live Rush stats: distance is drops plus the current rush count, and score is the cached
    /// falling score plus player 1's board score.
    /// </summary>
    private void Update_RushInfoPanel() {
        var panel = rush_info_panel;
        var panelChilds = ExtensionMethods.Childs(panel);

        Text distanceText = panelChilds.FirstOrDefault(s => s.name == "ValueDistance").GetComponent<Text>();
        Text scoreText = panelChilds.FirstOrDefault(s => s.name == "ValueScore").GetComponent<Text>();

        distanceText.text = $"{rush_distance + board.GetRushLast()}";
        scoreText.text = $"{fallingDownScore + board.PlayerScore(1)}";
    }

    public Color RandomColor() {
        return new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
    }

    /// <summary>
    /// Does nothing in Rush, so the indicators stay as SetModeUIElements left them.
    /// </summary>
    public void SetQueryIndicator( EIndicatorPos pos = EIndicatorPos.None) {
        if (currentMode == EGameMode.Rush)
            return;
        playerLeftIndicator.SetActive(pos == EIndicatorPos.Left);
        playerRightIndicator.SetActive(pos == EIndicatorPos.Right);
    }

    /// <summary>
    /// Toggles Rush-only elements on and non-Rush elements off, or the reverse. Outside Rush, it
    /// starts with the left-side indicator.
    /// </summary>
    public void SetModeUIElements( EGameMode mode ) {
        emojisPanel.Hide();

        topShadow.SetActive(mode == EGameMode.Rush);
        rushSidesImg.SetActive(mode == EGameMode.Rush);
        speedometer.gameObject.SetActive(mode == EGameMode.Rush);
        rush_info_panel.SetActive(mode == EGameMode.Rush);

        player1ScoreText.gameObject.SetActive(mode != EGameMode.Rush);
        player2ScoreText.gameObject.SetActive(mode != EGameMode.Rush);
        scoreProgressBG.SetActive(mode != EGameMode.Rush);
        playerPickPanel.SetActive(mode != EGameMode.Rush);
        playerPickPanel_Rush.SetActive(mode == EGameMode.Rush);

        if (currentMode == EGameMode.Rush) {
            SetQueryIndicator(EIndicatorPos.None);
        }
        else {
            SetQueryIndicator(EIndicatorPos.Left);
        }
    }

    /// <summary>
    /// Only stores the sprites and style on the board; it does not redraw cells.
    /// </summary>
    public void SetCellStyle( EBoxIcon icon_style , Sprite bg , Sprite player , Sprite ai ) {
        board.icon_player = player;
        board.icon_AI = ai;
        board.icon_cellBG = bg;
        board.icon_style = icon_style;
    }

    /// <summary>
    /// Fraction left is v = 1 − elapsed / limit; for example, 6 s of 15 gives 0.6. The bar gets
    /// width 0.6W and x = (−W + 0.6W) / 2 = −0.2W, keeping its left edge fixed.
    /// </summary>
    private void UpdateTimeoutProgress() {
        if (currentMode == EGameMode.Rush)
            return;

        Rect boardRect = scoreProgressBG.GetComponent<RectTransform>().rect;

        float v = ((float)playerMoveDuration.TotalMilliseconds / (float)maxPlayerMoveTime.TotalMilliseconds)*-1 + 1;
        float progressWidth = boardRect.width * v;
        scoreProgressFG.transform.localPosition = new Vector3((-boardRect.width + progressWidth) / 2, 0);
        scoreProgressFG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progressWidth);
    }

    /// <summary>
    /// Shows the multiplayer exit confirmation by moving it to the origin; Hide_ExitConfirm moves
    /// it down by three times its height.
    /// </summary>
    public void Show_ExitConfirm() {
        var aliveStateWindow = win_exitMultiplayerConfirm;
        aliveStateWindow.transform.localPosition = Vector3.zero;
    }


    public void Hide_ExitConfirm() {
        var aliveStateWindow = win_exitMultiplayerConfirm;
        aliveStateWindow.transform.localPosition = Vector3.down * (aliveStateWindow.GetComponent<RectTransform>().rect.height * 3);
    }
}
