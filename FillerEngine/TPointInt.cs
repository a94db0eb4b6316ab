using System;

namespace FillerEngine
{
    /// <summary>
    /// A cell position; two points with the same x and y are equal.
    /// </summary>
    [Serializable]
    public class TPointInt : TObject<TPointInt>
    {
        public int x { get; set; }
        public int y { get; set; }

        public TPointInt(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public TPointInt Shift(TPointInt shift)
        {
            x += shift.x;
            y += shift.y;
            return this;
        }

        public static TPointInt operator +(TPointInt a, TPointInt b) => new TPointInt(a.x + b.x, a.y + b.y);

        public override bool Equals(object obj) => obj is TPointInt p && p.x == x && p.y == y;
        public override int GetHashCode() => HashCode.Combine(x, y);
    }
}
