// Stand-in for UnityEngine's Random (Unity engine, not available here): pseudo-random numbers with Unity's ranges.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        // 0..1, both ends included.
        public static float value => (float)(_random.Next() / (double)(int.MaxValue - 1));

        // min included, max excluded (min when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? _random.Next(min, max) : max + 1 + _random.Next(min - max);
        }

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
