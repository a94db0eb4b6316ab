// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>From min to max - 1.</summary>
        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
