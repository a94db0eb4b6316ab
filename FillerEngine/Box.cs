/*
 * One board cell: its grid position, a color or marker value, and the owning player, which stays
 * null while the cell is unowned.
 */
using System;

namespace FillerEngine
{
    [Serializable]
    public class Box : TObject<Box>
    {
        public TPointInt point { get; set; }
        public int value { get; set; } = 0;

        public BoxPlayer player { get; set; } = null;

        public Box(TPointInt point, int value)
        {
            this.point = point;
            this.value = value;
        }

        public Box(int x, int y, int color_id)
        {
            this.point = new TPointInt(x, y);
            this.value = color_id;
        }
    }
}
