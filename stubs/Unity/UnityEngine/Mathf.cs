// Stand-in for UnityEngine (a whole engine, not rebuilt): Mathf, plain math.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
    }
}
