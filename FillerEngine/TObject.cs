/*
 * Shared helpers: row-major index and point conversion, random sampling, null checks, cyclic list
 * stepping, deep cloning through BinaryFormatter, and a base class whose Clone makes a shallow
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using FillerEngine;
using System.Collections;
using System.Linq;

namespace FillerEngine
{
    public static class Tools
    {
        /// <summary>
        /// Row-major split, e.g. index 45 with 38 columns gives y = 1, x = 7.
        /// </summary>
        public static TPointInt ArrayIndex2Matrix(int index, int cols, int rows = 0)
        {
            var y = index / cols;
            var x = index - y * cols;
            return new TPointInt(x, y);
        }
        public static TPointInt A2M(int index, int cols, int rows = 0) => ArrayIndex2Matrix(index, cols, rows);

        /// <summary>
        /// Inverse of ArrayIndex2Matrix: (7, 1) with 38 columns gives 45.
        /// </summary>
        public static int Matrix2ArrayIndex(int x, int y, int cols, int rows = 0)
        {
            return y * cols + x;
        }
        public static int M2A(int x, int y, int cols, int rows = 0) => Matrix2ArrayIndex(x, y, cols, rows);
        public static int M2A(TPointInt point, int cols, int rows = 0) => M2A(point.x, point.y, cols, rows);

        public static IEnumerable<T> TakeRandomRange<T>(IEnumerable<T> items, int count)
        {
            var rnd = new Random();
            // ToList fixes the random order once, so enumerating the result again gives the same
            // items.
            return items.OrderBy(s => rnd.Next()).Take(count).ToList();
        }
    }

    public static class Extensions2
    {
        public static bool IsNull(this object obj) => obj == null;

        public static T Next<T>(this IList<T> source, T current)
        {
            // An item that is not in the list gives index 0 and returns the first element.
            var index = source.IndexOf(current) + 1;
            if (index > source.Count - 1) index = 0;
            return source[index];
        }

        public static T DeepClone<T>(this T a)
        {
            // Throws for non-serializable types.
            if (!typeof(T).IsSerializable && !typeof(ISerializable).IsAssignableFrom(typeof(T))) throw new InvalidOperationException("A serializable Type is required");
            using (var stream = new MemoryStream())
            {
                // The serialize and read-back round trip copies the whole object graph;
                // NonSerialized fields come back with default values.
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, a);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// New list holding the same element references.
        /// </summary>
        public static List<T> Clone<T>(this IEnumerable<T> list) => new List<T>(list);
        public static bool IsNotNull(this object obj) => !(obj == null);
    }

    [Serializable]
    public class TObject<T>
    {
        /// <summary>
        /// Shallow copy; BoxMatrix and Filler override it with DeepClone.
        /// </summary>
        public virtual T Clone() => (T)this.MemberwiseClone();
    }
}
