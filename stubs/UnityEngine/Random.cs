// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // min inclusive, max exclusive (min when they are equal).
        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (rng)
                return minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive)
                    : minInclusive > maxExclusive ? rng.Next(maxExclusive + 1, minInclusive + 1) : minInclusive;
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t;
            lock (rng) t = rng.Next(0x1000001) / (float)0x1000000;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
