/*
 * Seeded random numbers for shuffling. The same seed gives the same numbers, so the same deal;
 * Instance is the shared generator, seeded from the clock until Reinitialise is called.
 */
using System;

namespace SolitaireEngine
{
    public class Rand
    {
        public static Rand Instance = new Rand();

        private Random random;

        public Rand()
        {
            Reinitialise(Environment.TickCount);
        }

        public void Reinitialise(int seed)
        {
            random = new Random(seed);
        }

        /// <summary>
        /// A non-negative int.
        /// </summary>
        public int Next()
        {
            return random.Next();
        }

        /// <summary>
        /// At least 0 and below 1.
        /// </summary>
        public double NextDouble()
        {
            return random.NextDouble();
        }
    }
}
