/*
 * Stateless int helpers whose bounds are inclusive, so maxIndex is the last valid index, one less
 * than a count.
 */
namespace TORVAVIO
{
    /// <summary>
    /// Index steps within 0..maxIndex, wrapping around (Loop) or stopping at the ends (Clamp).
    /// </summary>
    public static class IndexUtils
    {
        public static bool IsInside(int value, int min, int maxInclusive)
        {
            return value >= min && value <= maxInclusive;
        }

        public static int IncrementLoop(int index, int maxIndex)
        {
            // With maxIndex 3, index 2 gives 3 and index 3 gives 0, and anything above maxIndex
            // also gives 0.
            return index >= maxIndex ? 0 : index + 1;
        }

        public static int DecrementLoop(int index, int maxIndex)
        {
            // Any index at or below 0, negatives included, wraps to maxIndex.
            return index <= 0 ? maxIndex : index - 1;
        }

        public static int IncrementClamp(int index, int maxIndex)
        {
            return index >= maxIndex ? maxIndex : index + 1;
        }

        public static int DecrementClamp(int index, int maxIndex)
        {
            return index <= 0 ? 0 : index - 1;
        }
    }
}
