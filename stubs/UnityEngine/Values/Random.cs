// Stands in for the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
    /// <summary>
    /// Unity's random numbers from one System.Random, so that a run seeded with InitState repeats.
    /// Until InitState is called the seed is 0.
    /// </summary>
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>A number from min up to but not including max; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return generator.Next(min, max);
            if (min > max) return min - generator.Next(0, min - max);
            return min;
        }
    }
}
