/*
 * Builds a grid of UI cell buttons from a Filler game state and keeps them in step with it. Setup
 * runs through the SetBoardStart overloads: a mode, a random pick or a byte array becomes a
 * BoardStartParam, which clears the old cells and AIs, creates a new Filler, places the players,
 * then instantiates one button per Filler cell into the matrix list and syncs its icon. Human
 * moves go through PlayerPickColor and AI moves through PlayAI: each snapshots the cells, applies
 * the move, diffs the snapshot into lastMoveCahngedBoxes, redraws only those cells, then raises
 * OnPlayerMadeMove, which Start wires to the win check. The matrix list holds cells in the order
 * Filler.Cells was iterated at setup, and lookups map a cell's point to that position with
 * Tools.M2A. A board must therefore be set up before any move, score or animation call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using FillerEngine;
using FillerEngine.AI;

public class GameBoard : MonoBehaviour
{
    /// <summary>
    /// Carries the moving player, the pick result and the picked color index. Start subscribes the
    /// win check here, so the check also runs after rejected picks.
    /// </summary>
    public event UnityAction<Player, EPlayerPickActionResult, int> OnPlayerMadeMove;
    /// <summary>
    /// Each cell button created in AddBox forwards its click here with its own GameObject.
    /// </summary>
    public event UnityAction<GameObject> OnCellClick;
    /// <summary>
    /// Carries WIN with the winner's id, or STANDOFF with -1.
    /// </summary>
    public event UnityAction<EGameOver_state, int> OnGameOver;
    /// <summary>
    /// Raised after the turn passes, with the player now to move.
    /// </summary>
    public event UnityAction<Player> OnPlayerCahnged;

    [Header("Prefabs")]
    public GameObject boardObject;
    public GameObject boxCellPrefab;

    [Header("Icons")]
    public Sprite icon_player;
    public Sprite icon_AI;
    public Sprite icon_cellBG;

    [Header("Size")]
    public int boxColumnCount;  // Members: board dimension ==== columns
    public int boxRowCount;     // rows
    private int MaxCount { get { return Math.Max(boxRowCount, boxColumnCount); } }   // Maximum number between rows and columns
    private int MinCount { get { return Math.Min(boxRowCount, boxColumnCount); } }   // Minimum
    Vector2 boxScale;

    /// <summary>
    /// A cell's value is an index into this list. Filler is created with Colors.Count colors, and
    /// the byte encoding expects fewer than 8 colors, so order and size matter.
    /// </summary>
    public List<Color> Colors { get; set; }
    /// <summary>
    /// Kept parallel to Colors, one name per palette entry.
    /// </summary>
    private List<string> ColorsNames { get; set; }

    /// <summary>
    /// Stays null until the first AddBox. Clear empties it but keeps the list.
    /// </summary>
    List<GameObject> matrix = null;
    /// <summary>
    /// Set by SetBoardStart. It turns off the classic win check and selects the cell rotation.
    /// </summary>
    bool _isRushMode = false;
    /// <summary>
    /// Until this time passes, UpdateShadowStrike grows unowned cells back instead of shrinking
    /// them.
    /// </summary>
    public DateTime shadowStrike_showing;

    private float aspectRatio = 1.0f;
    double switchBoxAniTime = 150;

    Filler filler;
    /// <summary>
    /// Snapshot of the cells from before the last successful move. It is replaced only when a move
    /// succeeds.
    /// </summary>
    BoxMatrix prevState;

    [HideInInspector]
    public EBoxIcon icon_style;

    [HideInInspector]
    public Rect cellRect = new Rect();
    /// <summary>
    /// Only the 5-pixel width, height, xMin and yMin are read, giving a margin on each side of the
    /// board.
    /// </summary>
    Rect border = new Rect(5, 5, 5, 5);
    private float minCellSize { get { return Math.Min(cellRect.width, cellRect.height); } }
    /// <summary>
    /// Keeps cells square and caps their side at 145. For a cellRect of 200x160 the side is 145;
    /// for 80x120 it is 80.
    /// </summary>
    private float getCellSize { get { return minCellSize > 145 ? 145 : minCellSize; } }
    private RectTransform boardRect { get { return boardObject.GetComponent<RectTransform>(); } }

    List<int> lastMoveCahngedBoxes = new List<int>();

    public List<string> playersId = new List<string>();

    public Player currentPlayer { get { return filler.currentPlayer; } }
    public List<Player> players { get { return filler.players; } }
    List<AI> AIs = new List<AI>();

    /// <summary>
    /// Builds the six-entry palette. Colors is replaced by the list made from the array, and
    /// ColorsNames follows the same order.
    /// </summary>
    public GameBoard()
    {
        Colors = new List<Color>();
        Color[] colors = new Color[]
        {
            new Color32(255,255,255,255),
            new Color32(124,130,255,255),
            new Color32(255,250,37,255),
            new Color32(0,190,32,255),
            new Color32(255,73,73,255),
            new Color32(214,160,0,255)
        };
        ColorsNames = new List<string>() { "White", "Blue", "Yellow", "Green", "Red", "Orange" };
        Colors = colors.ToList();
    }

    /// <summary>
    /// Hooks the win check onto every move event for the life of the component.
    /// </summary>
    private void Start()
    {
        OnPlayerMadeMove += (
            (Player p, EPlayerPickActionResult s, int pc) =>
            {   //在完成啥啥玩意时检测赢得情况
                CheckWin();
            });
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the index is 0 to Colors.Count-1.
    /// </summary>
    public Color GetRandomColor()
    {
        return Colors[UnityEngine.Random.Range(0, Colors.Count)];
    }

    /// <summary>
    /// Splits the board area, minus the margin on both sides, evenly per column and row. A 610-wide
    /// board with 10 columns gives (610-10)/10 = 60.
    /// </summary>
    public void RecalcBoardSettings()
    {
        cellRect.width = (boardRect.rect.width - border.width * 2) / boxColumnCount;
        cellRect.height = (boardRect.rect.height - border.width * 2) / boxRowCount;
    }

    /// <summary>
    /// Returns the centre of cell (ix, iy) relative to the board, with x growing right and y
    /// growing down from the top-left. The leftover space from capped cells is split evenly, so the
    /// grid stays centred. For a 1000-wide board with 5 columns, the side is capped at 145,
    /// leftSpace is 990-725 = 265, and half-width is (1000-265)/2-5 = 362.5. Column 0 lands at
    /// -362.5+72.5 = -290 and column 4 at 290.
    /// </summary>
    Vector2 PositionByCoord(int ix, int iy)
    {
        Vector2 center = new Vector2(getCellSize / 2, getCellSize / 2 * -1);

        Rect spaceRect = boardRect.rect;
        float leftSpace = (spaceRect.width - border.width * 2) - (getCellSize * boxColumnCount);
        float topSpace = (spaceRect.height - border.height * 2) - (getCellSize * boxRowCount);

        spaceRect.width = (spaceRect.width - leftSpace) / 2 - border.xMin;
        spaceRect.height = (spaceRect.height - topSpace) / 2 - border.yMin;

        float _sz = getCellSize;
        Vector2 result = (new Vector2(ix * _sz - spaceRect.width, spaceRect.height - iy * _sz)) + center;

        return result;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but matrix is emptied at once, so new cells
    /// index from 0.
    /// </summary>
    public void Clear()
    {
        boardObject.Childs().ForEach(s => GameObject.Destroy(s));
        matrix?.Clear();
    }

    public GameObject AddBox(TPointInt point, Color? color = null)
    {
        return AddBox(point.x, point.y, color);
    }

    /// <summary>
    /// The order of AddBox calls sets the matrix indices. SetBoardStart relies on this by adding
    /// cells in Filler order. A null color falls back to a random palette entry.
    /// </summary>
    public GameObject AddBox(int ix, int iy, Color? color = null)
    {
        GameObject prefab = Instantiate(boxCellPrefab, boardObject.transform);
        prefab.transform.localPosition = PositionByCoord(ix, iy);

        RectTransform rt = prefab.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, getCellSize);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, getCellSize);

        Color matchColor = color != null ? (Color)color : GetRandomColor();
        prefab.GetComponent<Image>().color = matchColor;

        prefab.GetComponent<Image>().enabled = true;
        prefab.name = string.Format("cell-y{0}-x{1}", iy, ix);

        Button btn = prefab.GetComponent<Button>();
        btn.onClick.AddListener(() => { OnCellClick?.Invoke(prefab); });

        // The list is created here on first use.
        if (matrix.IsNull())
            matrix = new List<GameObject>();
        matrix.Add(prefab);

        return prefab;
    }

    /// <summary>
    /// The indices refer to filler.Cells.cells. Each is mapped to its UI cell by SyncCell.
    /// </summary>
    public void UpdateBoard(IEnumerable<int> list)
    {
        foreach (int index in list)
        {
            SyncCell(index);
        }
    }
    /// <summary>
    /// Assumes matrix has one entry per Filler cell, as SetBoardStart builds it.
    /// </summary>
    void UpdateBoardFull()
    {
        UpdateBoard(Enumerable.Range(0, matrix.Count)); // full list by indexes
    }
    /// <summary>
    /// Finds the UI cell through the Filler cell's point rather than its list index, then copies
    /// the cell's owner and color to its icon.
    /// </summary>
    void SyncCell(int index)
    {
        Box cell = filler.Cells.cells[index];
        GameObject gocell = matrix[Tools.M2A(cell.point, boxColumnCount, 0)];
        gocell.GetComponent<MonoBox>().SyncCellIcon(cell);
    }

    /// <summary>
    /// Does nothing before the first board is built.
    /// </summary>
    public void SetCellRotation(bool isRushMode = false)
    {
        if (matrix.IsNull()) return;
        foreach (GameObject gocell in matrix)
        {
            MonoBox cell = gocell.GetComponent<MonoBox>();
            cell.SetCellRotation(isRushMode);
        }
    }

    #region init-bord
    /// <summary>
    /// Translates a start mode into player placements. Only RandomPos skips the fixed corners.
    /// </summary>
    public void SetBoardStart(EStartParamMode param, int cols = 10, int rows = 10, byte[] cells_value = null)
    {
        if (param == EStartParamMode.RandomPos)
        {
            // In this branch param is RandomPos, so the flag is set to false.
            _isRushMode = (param == EStartParamMode.RushStartState);
            SetBoardStart__Random(cols, rows, null);
            return;
        }

        // Rush starts its single player at (5,4); the other modes start the first player at the
        // top-left corner.
        TPointInt[] pos_left_top = { new TPointInt(param == EStartParamMode.RushStartState ? 5 : 0, param == EStartParamMode.RushStartState ? 4 : 0) };
        // The second player starts at the opposite corner.
        TPointInt[] pos_right_bottom = { new TPointInt(cols - 1, rows - 1) };

        List<BoardStartParam__player> BStartPlayer = new List<BoardStartParam__player>
        {
            new BoardStartParam__player
            {
                // The first player is an AI only in AIvsAI mode.
                positions = pos_left_top,
                AI = (param == EStartParamMode.AIvsAI)
            }
        };

        // Rush mode has only one player. In the other modes the second player is an AI except in
        // singleplayer mode.
        if (param != EStartParamMode.RushStartState)
        {
            BStartPlayer.Add(new BoardStartParam__player
            {
                positions = pos_right_bottom,
                AI = (param != EStartParamMode.singleplayer)
            });
        }

        BoardStartParam BStart = new BoardStartParam()
        {
            sizeCols = cols,
            sizeRows = rows,
            players = BStartPlayer.ToArray()
        };

        _isRushMode = (param == EStartParamMode.RushStartState);
        SetBoardStart(BStart, cells_value);
    }
    /// <summary>
    /// Takes 2 flat indices from the whole board and converts them to points with the column count.
    /// The first player added is human; every later one is an AI because the list is no longer
    /// empty.
    /// </summary>
    void SetBoardStart__Random(int cols = 10, int rows = 10, byte[] cells_value = null)
    {

        List<int> random_cells = Tools.TakeRandomRange(Enumerable.Range(0, (cols * rows)), 2).ToList();
        List<BoardStartParam__player> players = new List<BoardStartParam__player>();

        random_cells.ForEach(p =>
        {
            players.Add(
                new BoardStartParam__player
                {
                    positions = new TPointInt[] { Tools.A2M(p, cols) },
                    AI = players.Count > 0
                });
        });

        BoardStartParam BStart = new BoardStartParam()
        {
            sizeCols = cols,
            sizeRows = rows,
            players = players.ToArray()
        };
        SetBoardStart(BStart, cells_value);
    }

    /// <summary>
    /// The order matters here. Cell sizes must be recalculated before AddBox reads getCellSize, and
    /// players must be placed before their colors are read.
    /// </summary>
    public void SetBoardStart(BoardStartParam param, byte[] cells_value = null)
    {
        Clear();

        AIs.Clear();

        boxColumnCount = param.sizeCols;
        boxRowCount = param.sizeRows;
        RecalcBoardSettings();

        filler = new Filler(boxColumnCount, boxRowCount, Colors.Count);

        // Overrides cell values by flat index, so the array must not be longer than the cell
        // count.
        if (cells_value != null)
        {
            for (int cc = 0; cc < cells_value.Length; cc++)
            {
                filler.Cells.cells[cc].value = cells_value[cc];
            }
        }

        // Player ids start at 1 and follow the order of param.players. The byte encoding depends
        // on this.
        int playerId = 1;
        foreach (BoardStartParam__player player in param.players)
        {
            foreach (TPointInt pos in player.positions)
            {
                filler.Cells.SetPlayer(pos, playerId);
            }

            // The player's color is read from its first owned cell, so each player needs at least
            // one position or First throws.
            Player PPlayer = new Player()
            {
                id = playerId,
                color = filler.Cells.cells.First(s => (s.player.IsNotNull()) && s.player.id == playerId).value
            };
            filler.players.Add(PPlayer);

            if (player.AI)
            {
                AIs.Add(new AI(filler, playerId));
            }
            playerId++;
        }

        // The first listed player always moves first.
        filler.currentPlayer = filler.players.First();

        // Normalization runs only when there is more than one player.
        if (param.players.Count() > 1)
        {
            filler.CellStartPositionNormalize();
        }

        // Creates the UI cells in Filler order, which makes matrix positions match Filler indices.
        for (int i = 0; i < filler.Cells.cells.Count; i++)
        {
            Box boxCell = filler.Cells.cells[i];

            // The cell value must be a valid palette index.
            Color cellColor = Colors[boxCell.value];
            GameObject cell = AddBox(boxCell.point, cellColor);
            cell.GetComponent<MonoBox>().SetupCellIcon(icon_style, icon_cellBG, icon_player, icon_AI, Colors.ToArray());

            SyncCell(i);
        }
        SetCellRotation(_isRushMode);
    }
    #endregion

    //Action
    #region player action
    public void PlayerPickColor(int pick)   //colors.indexof(pick)
    {
        // The snapshot becomes prevState only if the move is accepted.
        BoxMatrix tempPrevState = filler.Cells.Clone();
        EPlayerPickActionResult result = filler.PlayerPickColor(filler.currentPlayer.id, pick);
        if (result == EPlayerPickActionResult.OK)
        {
            prevState = tempPrevState;
            FixateChangesList(tempPrevState);
            UpdateBoard(lastMoveCahngedBoxes);
            OnPlayerMadeMove?.Invoke(currentPlayer, result, pick);
            // The turn passes only after the event, so handlers and CheckWin see the mover as
            // currentPlayer.
            filler.ToggleNextPlayer(pick);
            OnPlayerCahnged?.Invoke(currentPlayer);
        }
        else if (result == EPlayerPickActionResult.IS_YOUR_CURRENT_COLOR)
        {
            // Rejected picks leave the board unchanged but still raise the event, so the UI can
            // react.
            OnPlayerMadeMove?.Invoke(currentPlayer, result, pick);
        }
        else if (result == EPlayerPickActionResult.IS_ENEMY_COLOR)
        {
            OnPlayerMadeMove?.Invoke(currentPlayer, result, pick);
        }
    }
    /// <summary>
    /// Rebuilds the list of flat indices whose value or owner differ from the snapshot. For
    /// example, a move that captures 3 cells lists those 3 indices, and only they are redrawn.
    /// </summary>
    void FixateChangesList(BoxMatrix tempPrevState)
    {
        lastMoveCahngedBoxes.Clear();
        for (int i = 0; i < tempPrevState.cells.Count; i++)
        {
            Box statebox = filler.Cells.cells[i];
            Box oldstatebox = tempPrevState.cells[i];

            if (statebox.value != oldstatebox.value || statebox.player != oldstatebox.player)
            {
                lastMoveCahngedBoxes.Add(i);
            }
        }
    }

    /// <summary>
    /// Runs the AI for playerNum and mirrors PlayerPickColor's redraw and events. This method does
    /// not toggle the turn itself; it reports currentPlayer as Filler holds it after AIPlayer.Play.
    /// </summary>
    public void PlayAI(int playerNum, Action callback = null)
    {
        DateTime DT_all_start = DateTime.Now;

        // If no AI is registered for this id, an error is logged and the callback is not invoked.
        AI AIPlayer = AIs.FirstOrDefault(s => s.asPLayerId == playerNum);
        if (AIPlayer.IsNull())
        {
            Debug.LogError("Can't find AI");
            return;
        }

        // The mover is captured before Play, so the event reports it even if currentPlayer
        // changes.
        Player movingPlayer = filler.players.First(s => s.id == playerNum);
        BoxMatrix tempPrevState = filler.Cells.Clone();
        AI_play_result AI_play_result = AIPlayer.Play();

        DateTime DT_AImove_ends = DateTime.Now;
        // Stays equal to the AI end time when the move fails, so the update time logs as 0.
        DateTime DT_CellsUpd_ends = DateTime.Now;

        if (AI_play_result.message == EAI_play_result_message.OK)
        {
            prevState = tempPrevState;
            FixateChangesList(tempPrevState);
            UpdateBoard(lastMoveCahngedBoxes);

            DT_CellsUpd_ends = DateTime.Now;

            OnPlayerMadeMove?.Invoke(movingPlayer, EPlayerPickActionResult.OK, AI_play_result.pickedColor);

            OnPlayerCahnged?.Invoke(currentPlayer);
        }
        DateTime DT_all_end = DateTime.Now;

        double AImove_Elapsed_s = (DT_all_end - DT_all_start).TotalSeconds;
        double move_Elapsed_s = (DT_AImove_ends - DT_all_start).TotalSeconds;
        double upd_Elapsed_s = (DT_CellsUpd_ends - DT_AImove_ends).TotalSeconds;
        Debug.LogWarning(AI_play_result.ElapsedTime);
        Debug.LogWarning($"Total: {AImove_Elapsed_s}s, AImove: {move_Elapsed_s}s, UpdatedTime: {upd_Elapsed_s}");


        // Runs whether or not the AI move succeeded.
        callback?.Invoke();
    }
    #endregion

    #region game-over
    /// <summary>
    /// Rush mode has no win check here.
    /// </summary>
    void CheckWin()
    {
        if (!_isRushMode)
        {
            CheckWin_classic();
            return;
        }
    }


    /// <summary>
    /// Any state other than Win or Standoff raises no event, and play continues.
    /// </summary>
    void CheckWin_classic()
    {
        var res = filler.CheckWin();
        Player winPlayer = res.player;
        if (res.state == Filler.EWinCheckState.Win)
        {
            Debug.LogWarning($"GameOver >> WIN >> {res.player.id}");
            OnGameOver?.Invoke(EGameOver_state.WIN, winPlayer.id);
        }
        else if (res.state == Filler.EWinCheckState.Standoff)
        {
            Debug.LogWarning($"GameOver >> STANDOFF !! awesome");
            OnGameOver?.Invoke(EGameOver_state.STANDOFF, -1);
        }
    }
    #endregion game-over


    #region  stats
    public bool IsAIMove()
    {
        return AIs.FirstOrDefault(s => s.asPLayerId == currentPlayer.id).IsNotNull();
    }


    public bool PlayerIsAI(int id)
    {
        return AIs.FirstOrDefault(s => s.asPLayerId == id).IsNotNull();
    }
    public bool PlayerIsAI(Player player)
    {
        return PlayerIsAI(player.id);
    }

    //get score
    public int PlayerScore(int player_id)
    {
        return filler.Cells.PlayerScore(player_id);
    }

    public List<KeyValuePair<int, int>> PlayersScore()
    {
        return filler.PlayersScore().Select(s => new KeyValuePair<int, int>(s.Key.id, s.Value)).ToList();
    }

    /// <summary>
    /// An unknown object gives IndexOf -1, which throws on lookup and is returned as -1. A matrix
    /// index works as a Filler index because both share the same order.
    /// </summary>
    public int ColorByGameObjectCell(GameObject cell)
    {
        int index = matrix.IndexOf(cell);
        try
        {
            return filler.Cells.cells[index].value;
        }
        catch (ArgumentOutOfRangeException)
        {
            return -1;
        }
    }

    /// <summary>
    /// Rush mode tilts, lifts and shrinks the board; otherwise its transform is reset.
    /// </summary>
    public void SetPanelState(bool rush = false)
    {
        if (rush)
        {
            boardObject.transform.localPosition = new Vector3(0, 126, -301);
            boardObject.transform.eulerAngles = new Vector3(30.824f, 0, 90);
            boardObject.transform.localScale = Vector3.one * 0.567f;
        }
        else
        {
            boardObject.transform.localPosition = Vector3.zero;
            boardObject.transform.eulerAngles = Vector3.zero;
            boardObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Falling can move any cell, so every cell is resynced.
    /// </summary>
    public void FallingDown()
    {
        filler.FallingDown();
        UpdateBoardFull();
    }

    /// <summary>
    /// Returns the largest x among player 1's cells, or 0 if it owns none.
    /// </summary>
    public int GetRushLast()
    {
        TPointInt[] pos = filler.Cells.GetPlayerPositions(1);
        return (pos.Count() == 0) ? 0 : pos.Max(s => s.x);
    }

    /// <summary>
    /// Counts the cells in FallingDownCells that the given player owns.
    /// </summary>
    public int FallingCellScore(int player_id = 1)
    {
        return filler.FallingDownCells.Where(s => s.player.IsNotNull() && s.player.id == player_id).Count();
    }

    /// <summary>
    /// Advances one animation step for each cell, judged by its x scale. Once shadowStrike_showing
    /// has passed, unowned cells shrink by 0.94 per call until the scale is at most 0.001; from
    /// 1.0, ten calls give about 0.54. Owned cells, and all cells while showing lasts, grow by 1.34
    /// per call and are snapped to 1. For example, 0.5 becomes 0.67, then 0.898, then 1.
    /// </summary>
    public void UpdateShadowStrike()
    {
        filler.Cells.cells.ForEach(box =>
        {
            int boxIndex = Tools.M2A(box.point, boxColumnCount, 0);
            bool no_change_animation = box.player.IsNotNull();

            float lscale = matrix[boxIndex].transform.localScale.x;
            float visibleSpeed = 1.34f;
            float hiddenSpeed = 0.94f;
            if (!no_change_animation && lscale > 0.001f && DateTime.Now > shadowStrike_showing)
            {
                if (lscale * hiddenSpeed <= 0.0f)
                {
                    matrix[boxIndex].transform.localScale = Vector3.zero;
                }
                else
                {
                    matrix[boxIndex].transform.localScale *= hiddenSpeed;
                }
            }
            else if (no_change_animation || DateTime.Now < shadowStrike_showing)
            {
                if (lscale < 0.99f)
                {
                    if (lscale * visibleSpeed >= 1.0f)
                    {
                        matrix[boxIndex].transform.localScale = Vector3.one;
                    }
                    else
                    {
                        matrix[boxIndex].transform.localScale *= visibleSpeed;
                    }
                }
            }
        });
    }

    /// <summary>
    /// Sets every unowned cell to one scale at once. UpdateShadowStrike then animates the cells
    /// from that scale.
    /// </summary>
    public void ShadowStrike_FlashLight(float value = 1.0f)
    {
        filler.Cells.cells.ForEach(box =>
        {
            int boxIndex = Tools.M2A(box.point, boxColumnCount, 0);
            bool no_change_animation = box.player.IsNotNull();
            if (!no_change_animation)
            {
                matrix[boxIndex].transform.localScale = Vector3.one * value;
            }
        });
    }

    /// <summary>
    /// Returns the local position of the UI cell for the first cell owned by the player.
    /// </summary>
    public Vector3 GetPlayerFirstCellVector(int player_id)
    {
        TPointInt PL = filler.Cells.PlayerCells(player_id).FirstOrDefault().point;
        int boxIndex = Tools.M2A(PL, boxColumnCount, 0);

        if (matrix == null && boxIndex > matrix.Count)
        {
            return Vector3.zero;
        }

        return matrix[boxIndex].transform.localPosition;
    }
    #endregion

    /// <summary>
    /// Encodes the board as columns, rows, then one byte per cell: the color for unowned cells, or
    /// id*8+color for owned ones. For example, player 2 on color 3 gives 19. Sizes must fit in a
    /// byte, and colors must be under 8.
    /// </summary>
    public byte[] GetBoardStartParam()
    {
        var cellpos_combined = filler.Cells.cells.Select(s => s.player == null ? (byte)s.value : (byte)((s.player.id * 8) + s.value)).ToArray();

        return new byte[2] { (byte)boxColumnCount, (byte)boxRowCount }.Concat(cellpos_combined).ToArray();
    }

    /// <summary>
    /// Passes the turn without a move and announces the new current player.
    /// </summary>
    public void ToggleNextPlayer(int picked_color_id)
    {
        filler.ToggleNextPlayer(picked_color_id);
        OnPlayerCahnged?.Invoke(filler.currentPlayer);
    }


    /// <summary>
    /// Decodes the layout made by GetBoardStartParam. Each invalid case logs and returns before the
    /// board is touched. The rebuilt players all have AI false, so no AI is created.
    /// </summary>
    public void AssignBoardFromBytes(byte[] boardpos, int players_count)
    {
        if (boardpos == null || boardpos.Length < 2)
        {
            Debug.LogError("Board data is too short");
            return;
        }

        int colswidth = boardpos[0];
        int rowsheight = boardpos[1];

        // The cell data may be shorter than columns*rows but not longer.
        if (colswidth <= 0 || rowsheight <= 0 || boardpos.Length - 2 > colswidth * rowsheight)
        {
            Debug.LogError("Board data does not match board size");
            return;
        }

        List<BoardStartParam__player> rebuild_players = new List<BoardStartParam__player>(players_count);
        for (int _p = 0; _p < players_count; _p++)
        {
            rebuild_players.Add(new BoardStartParam__player() { positions = new TPointInt[0] });
        }

        List<byte> cell_board = new List<byte>();

        for (int i = 0; i < boardpos.Length - 2; i++)
        {
            byte posval = boardpos[2 + i];
            byte cell_color = posval;

            // Values of 8 or more carry an owner. For 19, target_player is 19/8-1 = 1, the player
            // with id 2, and the color is 19-16 = 3.
            if (cell_color >= 8)
            {
                int target_player = (posval / 8) - 1;
                if (target_player >= rebuild_players.Count)
                {
                    Debug.LogError("Board data has an unknown player");
                    return;
                }

                TPointInt point = Tools.A2M(i, colswidth);
                rebuild_players[target_player].positions = rebuild_players[target_player].positions.Push(point).ToArray();

                cell_color = (byte)(posval - (((target_player + 1) * 8)));
            }
            // The decoded color must be a palette index.
            if (cell_color >= Colors.Count)
            {
                Debug.LogError("Board data has an unknown color");
                return;
            }
            cell_board.Add(cell_color);
        }

        // Every player must own a cell, because SetBoardStart reads each player's color from its
        // first owned cell.
        if (rebuild_players.Any(s => s.positions.Length == 0))
        {
            Debug.LogError("Board data has a player without cells");
            return;
        }

        boxColumnCount = colswidth;
        boxRowCount = rowsheight;


        BoardStartParam BStart = new BoardStartParam()
        {
            sizeCols = colswidth,
            sizeRows = rowsheight,
            players = rebuild_players.ToArray()
        };
        SetBoardStart(BStart, cell_board.ToArray());
    }
}

/// <summary>
/// Sizes default to Filler's defaults. Players are given ids in array order, starting at 1.
/// </summary>
public class BoardStartParam
{
    public int sizeCols { get; set; } = Filler.default_cells_cols;
    public int sizeRows { get; set; } = Filler.default_cells_rows;
    public BoardStartParam__player[] players { get; set; }
}
/// <summary>
/// The cells a player owns at the start, and whether an AI instance is created to move for that
/// player.
/// </summary>
public class BoardStartParam__player
{
    public TPointInt[] positions { get; set; }
    public bool AI { get; set; }
}
