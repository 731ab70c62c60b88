// Stand-in for the Unity engine: Random (xorshift128, seedable). Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        public static float Range(float min, float max)
        {
            float t = value;
            return min * (1f - t) + max * t;
        }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            long span = (long)max - min;
            long r = Next() % Math.Abs(span);
            return (int)(span > 0 ? min + r : min - r);
        }
    }
}
