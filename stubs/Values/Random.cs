// Stand-in for UnityEngine.Random: a seedable pseudo-random source (seed 0 until InitState).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        // Restarts the sequence: the same seed gives the same numbers.
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A number in [0, 1], both ends included.
        public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

        // A number in [min, max], both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // An integer in [min, max): the upper end is excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min >= max) return min == max ? min : max + 1 + generator.Next(0, min - max);
            return generator.Next(min, max);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * Math.PI, radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        // A rotation drawn uniformly from all rotations.
        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = generator.NextDouble(), u2 = generator.NextDouble() * 2.0 * Math.PI, u3 = generator.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
