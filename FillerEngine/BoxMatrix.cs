using System;
using System.Collections.Generic;
using System.Linq;

namespace FillerEngine
{
    [Serializable]
    public class BoxMatrix : TObject<BoxMatrix>
    {
        /// <summary>
        /// Cells are kept in row-major order (index = y * cols + x), and AroundCells and SetPlayer
        /// index this list by that formula. Anything that reorders it must sort it back.
        /// </summary>
        public List<Box> cells = new List<Box>();
        public int cols { get; set; }
        public int rows { get; set; }
        public void Add(Box box) => cells.Add(box);
        public BoxMatrix Clear()
        {
            cells.Clear();
            return this;
        }        
        public BoxMatrix FillRandom(int max_id = 6) => FillRandom(Enumerable.Range(0, max_id).ToArray());

        public BoxMatrix FillRandom(int[] items)
        {
            Clear();
            // A new Random is created on each call.
            var rnd = new Random();
            for (int i = 0; i < cols * rows; i++)
            {
                int rand_value = items[rnd.Next(items.Count())];
                // A2M turns the flat index into a point, e.g. i = 40 with cols = 38 gives (2, 1),
                // so cells are added in row-major order.
                var box = new Box(Tools.A2M(i,cols,rows), rand_value);
                Add(box);
            }
            return this;
        }
        public BoxMatrix SetSize(int cols,int rows)
        {
            this.cols = cols;
            this.rows = rows;
            // This only shrinks the list. When the size grows, the list stays shorter than cols *
            // rows until FillRandom refills it.
            if (cells.Count > cols * rows) cells = cells.GetRange(0, cols * rows);
            return this;
        }

        /// <summary>
        /// Runs the flood on a clone and returns a binary map: cells the player would own after
        /// picking color_id get 1, all others get 0 with no owner. The returned map is not a
        /// playable board.
        /// </summary>
        public BoxMatrix AfterWave(int player_id, int color_id)
        {
            
            var old_pl_cells = PlayerCells(player_id);
            // пустой список, в который будут складываться ноды, где клеточки закрашены выбранным цветом и удовлетворяющие условию
            List<Box> satisFid = new List<Box>();
            //пустой список для хранения клетокб прихоодящихся около закрашенных (список, который будет постоянно очищаться для поиска нужных клетокб)
            List<Box> pl_aroundCells = new List<Box>();
            // Caps the flood at 32766 layers so the loop always ends.
            int stoper = 0;

            // Клонируем фантомное поле сражения со всеми нашими изменениями по выиграшу клетокб, но wave(m_plClr(сами состоянением поля фантом не изменятся)  
            var phantome = this.Clone();
            do {
                stoper++;
                // обокначаем список сети для получения новых клеток с выбраным цветом
                pl_aroundCells.Clear();
                // Each pass takes the neighbours of owned cells that have color_id. Captured cells
                // are set to -1 and given the owner, so they never match again and the next pass
                // grows from them.
                pl_aroundCells = phantome._wave(player_id, color_id);
                
                // Если список не пустой значит слои еще остаются, мы можем продолжать проверку. помещаем их в список "подходящих"
                if ( pl_aroundCells.Count > 0)
                {
                    // складываем с списке подходящих клетокб
                    satisFid.AddRange(pl_aroundCells);
                    // изменяем "выделяем" их цветом -1
                    pl_aroundCells.ForEach(s => { s.value = -1; if (s.player.IsNull() ) s.player = new BoxPlayer(); s.player.id = player_id; });
                }
            } while (pl_aroundCells.Count > 0 && stoper<32766);// выход из цикла, когда список пустой т.е. мы не можем больше найти клетки
            // Cells the player already owned also count as selected, so they end up as 1 too.
            satisFid.AddRange(old_pl_cells);

            var changedField = phantome.SelectPositions(satisFid);
            changedField.ForEach(s => s.value = 1);
            var toZeroCells = phantome.UnSelectPositions(satisFid);
            toZeroCells.ToList().ForEach(s => { s.player = null;  s.value = 0; });
            return phantome;
        }
        /// <summary>
        /// Проверяет соответствие закрашеных клеток переданному id цвета.
        /// Если эти клетки, закрашеные игроком сверяются, то они перекрашиваются.
        /// </summary>
        /// <param name="player_id">id - player</param>
        /// <param name="color_id">id - color</param>
        public BoxMatrix PickColor(int player_id, int color_id)
        {
            // The flood runs on copies, so this board changes only through PickBoxes.
            var phan = this.Clone();
            var res = phan.AfterWave(player_id, color_id).BinaryChecked();
            PickBoxes(player_id, color_id, res);
            return this;
        }

        public BoxMatrix PickBoxes(int player_id, int color_id, List<Box> boxes)
        {
            var select_pos = SelectPositions(boxes);
            select_pos.ForEach(s => { s.value = color_id; if (s.player.IsNull()) s.player = new BoxPlayer(); s.player.id = player_id; });
            // Every owned cell is repainted, so the player's whole territory keeps one color.
            cells.Where(s => !s.player.IsNull() && s.player.id == player_id).ToList().ForEach(s => s.value = color_id);
            return this;
        }

        /// <summary>
        /// First() throws when the player owns no cell. Colors held by enemies and the player's own
        /// color are left out.
        /// </summary>
        public int[] GetFreeAroundPlayerColors(int player_id, int[] enemyColors)
        {
            // Выбираем все клетки с заданым id игрока
            var playerCells = cells.Where(s => s.player != null && s.player.id == player_id).ToList();
            // Помещаем все соседние с ними клетки
            var pl_aroundCells = AroundCells(playerCells.Select(s=>s.point).ToArray(), s => !enemyColors.Contains(s.value));

            // Получем уникальные значения цвета, окружающих клеток
            // выбираем значение .... исключаем значения цвета проигрышной клетки
            var freeColors = pl_aroundCells.Select(s => s.value).Except(new int[] { playerCells.First().value }).Distinct();
            // Возвращаем список свободных цветов, окружающих проигрышные клетки
            return freeColors.ToArray();
        }

        private List<Box> _wave(int player_id, int color_id)
        {
            // Выбираем все клетки с заданым id игрока
            var playerCells = cells.Where(s => s.player != null && s.player.id == player_id).ToList();
            // Помещаем все соседние с ними клетки
            var pl_aroundCells = AroundCells(playerCells.Select(s=>s.point).ToArray(), s => s.value == color_id);
            return pl_aroundCells;
        }

        /// <summary>
        /// Возвращает список ячеек вокруг
        /// </summary>
        public List<Box> AroundCells(TPointInt cell, Func<Box, bool> filter = null)
        {
            // Only the four orthogonal neighbours count; diagonals are ignored.
            var shifter = new TPointInt[] { new TPointInt(-1, 0), new TPointInt(0, -1), new TPointInt(1, 0), new TPointInt(0, 1) };

            var boxes = new List<Box>();
            foreach (var shift in shifter)
            {
                var point = cell.Clone().Shift(shift);
                if (InBoxMatrix(point))
                {
                    // This lookup is only correct while cells stays in row-major order.
                    var box = cells[Tools.M2A(point, cols, 0)];
                    if (filter.IsNull() || filter(box))  boxes.Add(box);
                }
            }
            return boxes;
        }
        /// <summary>
        /// Возвращает список ячеек вокруг
        /// </summary>
        public List<Box> AroundCells(TPointInt[] pointes, Func<Box, bool> filter = null)
        {
            List<Box> list = new List<Box>();
            pointes.ToList().ForEach(s => list.AddRange(AroundCells(s, filter)));
            // A cell next to several of the given points is listed once (Distinct compares Box
            // references).
            list = list.Distinct().ToList();
            return list;
        }
        public List<Box> PlayerAroundCells(int player_id, Func<Box, bool> filter =null)
        {
            var points = GetPlayerPositions(player_id);
            return AroundCells(points, filter);
        }


        public TPointInt[] GetPlayerPositions(int player_id)
        {
            return PlayerCells(player_id).Select(box => box.point).ToArray();
        }

        private bool InBoxMatrix(TPointInt point)
        {
            return point.x >= 0 && point.y >= 0 && point.x < cols && point.y < rows;
        }
        public BoxMatrix BinaryPlayerCells(int player_id)
        {
            var playerfield = Clone();
            // Gives 1 for the player's cells and 0 for all others, including cells with no owner.
            playerfield.cells.ForEach(s => s.value = s.player == null ? 0 : s.player.id == player_id ? 1 : 0);
            return playerfield;
        }

        public List<Box> SelectPositions(List<Box> positions)
        {
            var selPointes = positions.Select(s => s.point);
            // Cells are matched by point, not by Box reference, so boxes taken from a cloned
            // matrix can be passed in.
            return cells.Where(s => selPointes.Contains( s.point )).ToList();
        }

        public List<Box> UnSelectPositions(List<Box> positions)
        {
            var selPointes = positions.Select(s => s.point);
            return cells.Where(s => !selPointes.Contains(s.point)).ToList();
        }

        public List<Box> BinaryChecked()
        {
            return cells.Where(s => s.value == 1).ToList();
        }

        public BoxMatrix SetPlayer(TPointInt point, int player_id)
        {
            var box = cells[Tools.M2A(point, cols, 0)];
            // An existing owner object is reused and only its id changes.
            if (box.player == null) box.player = new BoxPlayer { id = player_id }; else box.player.id = player_id;
            return this;
        }

        /// <summary>
        /// Serialization deep copy, so the clone shares no Box or BoxPlayer with this matrix.
        /// </summary>
        public override BoxMatrix Clone() => this.DeepClone();
        public List<Box> PlayerCells(int player_id) => cells.Where(s => s.player != null && s.player.id == player_id).ToList();

        public int PlayerScore(int player_id)
        {
            return PlayerCells(player_id).Count;
        }
    }
}
