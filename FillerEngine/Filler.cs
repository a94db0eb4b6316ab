/*
 * Runs a two-player territory-coloring game on a BoxMatrix board. The constructor fills the board
 * with random colors, and CellStartPositionNormalize pulls the players' starting colors and
 * surroundings apart. PlayerPickColor checks a chosen color before flooding matching neighbors
 * into the player's area. ToggleNextPlayer records the pick and passes the turn, and CheckWin
 * judges the scores from PlayersScore. FallingDown shifts every cell one column left and wraps
 * leaving cells to the right edge with fresh colors. Player ids in players must match the
 * BoxPlayer ids on owned boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FillerEngine
{
    [Serializable]
    public class Filler : TObject<Filler>
    {
        public const int default_cells_cols = 38;
        public const int default_cells_rows = 20;
        /// <summary>
        /// Replaced by the constructor with 0 to max_color_id - 1, so the default only holds before
        /// construction.
        /// </summary>
        public int[] colors_list = new int[] { 0, 1, 2, 3, 4, 5 };
        public List<Player> players = new List<Player>();

        private BoxMatrix cells = new BoxMatrix();
        public Player currentPlayer { get; set; }
        public BoxMatrix Cells => cells;
        /// <summary>
        /// Collects deep copies of cells pushed off the left edge by FallingDown; entries are never
        /// removed here.
        /// </summary>
        public List<Box> FallingDownCells { get; set; }
        public enum EWinCheckState {None = 0, Win, Standoff}

        /// <summary>
        /// Excluded from serialization, so a Filler produced by DeepClone comes back with this
        /// field null.
        /// </summary>
        [NonSerialized]
        private Random random = new Random();
        private int max_color_id { get; set; }

            /// <summary>
            /// Sizes the board first and then fills it with cols * rows random cells, each colored
            /// 0 to max_color_id - 1.
            /// </summary>
            public Filler(int cols = default_cells_cols, int rows = default_cells_rows, int max_color_id = 6)
        {
            this.max_color_id = max_color_id;
            colors_list = Enumerable.Range(0, max_color_id).ToArray();
            cells.Clear().SetSize(cols, rows).FillRandom(max_color_id);
            FallingDownCells = new List<Box>();

        }

        /// <summary>
        /// The player's current color is read from its first owned cell, so First throws if the
        /// player owns no cell. A color already held by any cell of another player is refused.
        /// Otherwise BoxMatrix.PickColor floods it in.
        /// </summary>
        public EPlayerPickActionResult PlayerPickColor(int player_id, int color_id)
        {
            var p0 = cells.cells.First(s => !s.player.IsNull() && s.player.id == player_id).value;
            if (p0 == color_id) return EPlayerPickActionResult.IS_YOUR_CURRENT_COLOR;
            bool enemy_player_found_has_color = cells.cells.Any(s => !s.player.IsNull() && s.player.id != player_id && s.value == color_id);
            if (enemy_player_found_has_color) return EPlayerPickActionResult.IS_ENEMY_COLOR;
            cells.PickColor(player_id, color_id);
            return EPlayerPickActionResult.OK;
        }

        /// <summary>
        /// Same checks as PlayerPickColor, but the caller supplies the boxes to claim instead of
        /// having them found by a flood.
        /// </summary>
        public EPlayerPickActionResult PlayerPickBoxes(int player_id, int color_id, List<Box> boxes)
        {
            var p0 = cells.cells.First(s => !s.player.IsNull() && s.player.id == player_id).value;
            if (p0 == color_id) return EPlayerPickActionResult.IS_YOUR_CURRENT_COLOR;
            bool enemy_player_found_has_color = cells.cells.Any(s => !s.player.IsNull() && s.player.id != player_id && s.value == color_id);
            if (enemy_player_found_has_color) return EPlayerPickActionResult.IS_ENEMY_COLOR;
            cells.PickBoxes(player_id, color_id, boxes);
            return EPlayerPickActionResult.OK;
        }

        public int[] GetFreeColors(int currentColor)
        {            
            var playersColorsArray = players.Select(s => s.color).ToArray();
            var exceptCurrentColor = playersColorsArray.Where(s => s != currentColor).ToArray();
            // Because exceptCurrentColor is a subset of playersColorsArray, every player's color
            // is removed, currentColor included; with colors 0 to 5 and players on 1 and 4 the
            // result is {0, 2, 3, 5}.
            return colors_list.Except(exceptCurrentColor.Concat(playersColorsArray)).ToArray();
        }
        /// <summary>
        /// currentPlayer must already be set; after the last player the turn wraps to the first.
        /// </summary>
        public void ToggleNextPlayer(int picked_color_id)
        {
            currentPlayer.color = picked_color_id;
            currentPlayer = players.Next(currentPlayer);
        }
        public List<Player> EnemiesById(int self_id) => players.Where(s => s.id != self_id).ToList();
        public List<Player> EnemiesByColor(int self_color) => players.Where(s => s.color != self_color).ToList();
        public int[] EnemiesColors(int self_color) => EnemiesByColor(self_color).Select(s => s.color).ToArray();
        public void Assign(BoxMatrix cells)
        {
            this.cells = cells;
        }

        /// <summary>
        /// Throws unless exactly two players exist.
        /// </summary>
        public Filler CellStartPositionNormalize()
        {
            var rnd_colors = Enumerable.Range(0, max_color_id).ToArray();

            if (players.Count != 2) throw new Exception("Problemm! Players Must be 2!");

            // With equal colors the second player gets another random color, and its owned cells
            // are repainted to match.
            if (players[0].color == players[1].color)
            {
                var other_colors = rnd_colors.Where(s => s != players.First().color ).ToArray();
                var new_color = other_colors[random.Next(other_colors.Count())];
                players.Last().color = new_color;
                // The second player's cells are given its new color so they and the player stay in
                // step.
                cells.PlayerCells(players.Last().id).ForEach(s => s.value = new_color);
            }

                // A player whose neighbors already show its own color or an enemy's has the
                // neighbors of its first owned cell that are not a free color repainted with
                // random free colors.
                foreach (var player in players)
            {
                var binaryChecked = cells.BinaryPlayerCells(player.id).BinaryChecked();
                var playerPositions = binaryChecked.Select(box => box.point).ToArray();
                var aroundBoxes = cells.AroundCells(playerPositions);
                var aroundColors = aroundBoxes.Select(s => s.value).ToArray();

                var enemies = EnemiesById(player.id);
                if (aroundColors.Contains(player.color) || enemies.Any( s =>  aroundColors.Contains(s.color)))
                {
                    var cell = cells.cells.First(s => s.player.IsNotNull() && s.player.id == player.id);
                    var freeColors = GetFreeColors(player.color);
                    var frombox = cells.AroundCells(cell.point, box=> !freeColors.Contains(box.value) );
                    foreach(var box in frombox) box.value = freeColors[random.Next(freeColors.Count())];
                }
            }
            return this;
        }
        /// <summary>
        /// Reads the top two entries of PlayersScore, so at least two players are needed.
        /// </summary>
        public CheckWin__state CheckWin()
        {
            var playersScore = PlayersScore();
            bool not_check_standoff = false;

            foreach(var player in players)
            {
                // Any player still touching an unowned cell means moves remain, and that rules out
                // the no-moves standoff.
                var aroundFreeCells = cells.PlayerAroundCells(player.id, s => s.player.IsNull()).Count;
                if (aroundFreeCells > 0)
                {
                    not_check_standoff = true;
                    break;
                }
            }
                // Integer half of the board, e.g. 38 * 20 = 760 cells gives 380.
                var half = cells.cells.Count / 2;
                var check_standoff = playersScore.ElementAt(0).Value == playersScore.ElementAt(1).Value;            

                // Проверка на ничью
                if ((!not_check_standoff && check_standoff)
                        || (check_standoff && playersScore.ElementAt(0).Value >= half))
                {                    
                    return new CheckWin__state() { state = EWinCheckState.Standoff };
                }
                else
                // Проверка на победу
                if (playersScore.First().Value > half)
                {
                // Only a strict majority wins: 381 of 760 does, 380 does not.
                return new CheckWin__state() {player = playersScore.First().Key, state = EWinCheckState.Win };
            }
            // Ходы еще остались
            return new CheckWin__state() { state = EWinCheckState.None };
        }
        public class CheckWin__state
        {
            public EWinCheckState state { get; set; }
            public Player player { get; set; }
        }


        /// <summary>
        /// Sorted by owned-cell count, highest first; the stable sort keeps list order between tied
        /// players.
        /// </summary>
        public List<KeyValuePair<Player,int>> PlayersScore()
        {
            var rank = new List<KeyValuePair<Player,int>>();
            foreach (var player in this.players)
                rank.Add(new KeyValuePair<Player, int>(player, cells.PlayerScore(player.id) ));
            rank = rank.OrderByDescending(s => s.Value).ToList();
            return rank;
        }

        
        /// <summary>
        /// Move all cells to the left. Cells leaving the board wrap around with a new random color
        /// </summary>
        public void FallingDown()
        {
            Random rnd = new Random();
            var mover = new TPointInt(-1, 0);
            cells.cells.ForEach(s => s.point = s.point + mover);            
            // After the shift only cells that were in column 0 are off the board, now at x = -1.
            var bad = this.Cells.cells.Where(s => NotInBoard(s.point)).ToList();
            var good = bad.Clone();
            // Deep copies are stored before the color, owner and position below are overwritten.
            FallingDownCells.AddRange(bad.DeepClone());
            good.ForEach(s =>
            {
                // Gives 0 to colors_list.Count - 1, one of the board's colors.
                s.value = rnd.Next(0, colors_list.Count());
                s.player = null;
                // Wraps the column, e.g. with 38 columns, x = -1 becomes 37.
                s.point = MoverNewPoint(s.point);
            });
            // good holds the same Box objects as bad, so the list ends up with every box sorted
            // back into row-major order, which index lookups through Tools.M2A rely on.
            Cells.cells = Cells.cells.Except(bad).Concat(good).OrderBy(s=> Tools.M2A(s.point,cells.cols,0)).ToList();
            
        }

        public bool NotInBoard(TPointInt p) => p.x < 0 || p.x > cells.cols - 1 || p.y < 0 || p.y > cells.rows - 1;
        /// <summary>
        /// Each axis wraps separately: below 0 goes to the last index, past the last index goes to
        /// 0.
        /// </summary>
        public TPointInt MoverNewPoint(TPointInt p)
        {
            if (p.x < 0) p.x = cells.cols - 1; else if (p.x > cells.cols - 1) p.x = 0;
            if (p.y < 0) p.y = cells.rows - 1; else if (p.y > cells.rows - 1) p.y = 0;
            return p;
        }

        public override Filler Clone() => this.DeepClone();
    }
}
